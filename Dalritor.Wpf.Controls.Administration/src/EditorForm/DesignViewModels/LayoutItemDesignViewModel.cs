/*
 * Design-time view model for one item of an editor form layout, edited through a property grid
 * whose categories, captions and custom editor templates come from the attributes on each
 * property. It wraps the supplied editor creators and holds a settings object for the selected
 * editor, re-raising a Label change whenever that object or the expression-label flag changes so
 * the grid redraws the label text. The three GetUsed… methods ask the base class and the editor
 * settings whether a type, property or list view settings is referenced. They combine the editor's
 * display name with each non-empty answer on its own line, or return null when nothing matches.
 * These methods dereference EditorDesignViewModel directly, so it has to be assigned before any of
 * them is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
	public class LayoutItemDesignViewModel : BaseLayoutDesignViewModel
	{
		/// <summary>
		/// Each creator is wrapped in an EditorCreatorViewModel, so editorsList must not be null or
		/// Select throws. The two optional defaults go straight to the base constructor.
		/// </summary>
		public LayoutItemDesignViewModel(List<EditorFormControlDesignCreator> editorsList, string defaultReadOnly = null, string defaultIsVisible = null)
			: base(defaultReadOnly, defaultIsVisible)
		{
			EditorsList = editorsList.Select(e => new EditorCreatorViewModel(e)).ToList();
			AddColonToLabel = true;
			HorizontalAlignment = HorizontalAlignment.Stretch;
			// The maximum bounds are written to the fields, not through the properties, so
			// construction raises no change notification for them; infinity leaves the item
			// unbounded.
			_maxHeight = double.PositiveInfinity;
			_maxWidth = double.PositiveInfinity;
			ElementSpace = 3;
			LabelVerticalAlignment = VerticalAlignment.Center;
		}

		/// <summary>
		/// Browsable(false) keeps this list out of the property grid while it stays bindable.
		/// </summary>
		[Browsable(false)]
		public List<EditorCreatorViewModel> EditorsList { get; }

		#region DisplayOptions
		private bool _addColonToLabel;

		[Category("Отображение")]
		[Description("Задает, отображается ли двоеточие после текстовой метки.\u200B")]
		[DisplayName("Добавлять ли двоеточие к метке")]
		public bool AddColonToLabel
		{
			get => _addColonToLabel;
			set => SetPropertyValue(ref _addColonToLabel, value, nameof(AddColonToLabel));
		}

		private double _elementSpace;

		[Category("Отображение")]
		[Description("Задает отступ между меткой и контролом редактирования.")]
		[DisplayName("Расстояние между элементами")]
		[PropertyGridEditor(TemplateKey = "Double")]
		public double ElementSpace
		{
			get => _elementSpace;
			set => SetPropertyValue(ref _elementSpace, value, nameof(ElementSpace));
		}

		private string _label;

		[Category("Отображение")]
		[Description("Задает статический текст метки.")]
		[DisplayName("Метка")]
		public string Label
		{
			// While UseExpressionLabel is on, the getter shows fixed placeholder text and the
			// stored _label is kept untouched. The stored value shows again once the flag is
			// cleared.
			get
			{
				if (UseExpressionLabel)
				{
					return "Метка вычисляется";
				}
				return _label;
			}
			// The setter always stores into _label, even while the getter is showing the
			// placeholder.
			set => SetPropertyValue(ref _label, value, nameof(Label));
		}

		private HorizontalAlignment _labelHorizontalAlignment;

		[Category("Отображение")]
		[Description("Задает расположение метки по горизонтали относительно контрола")]
		[DisplayName("Расположение метки по горизонтали")]
		public HorizontalAlignment LabelHorizontalAlignment
		{
			get => _labelHorizontalAlignment;
			set => SetPropertyValue(ref _labelHorizontalAlignment, value, nameof(LabelHorizontalAlignment));
		}

		private VerticalAlignment _labelVerticalAlignment;

		[Category("Отображение")]
		[Description("Задает расположение метки по вертикали относительно контрола")]
		[DisplayName("Расположение метки по вертикали")]
		public VerticalAlignment LabelVerticalAlignment
		{
			get => _labelVerticalAlignment;
			set => SetPropertyValue(ref _labelVerticalAlignment, value, nameof(LabelVerticalAlignment));
		}

		private LayoutItemLabelPosition _labelPosition;

		[Category("Отображение")]
		[Description("Задает расположение метки относительно контрола. Доступно два значения - слева и сверху.")]
		[DisplayName("Расположение метки")]
		public LayoutItemLabelPosition LabelPosition
		{
			get => _labelPosition;
			set => SetPropertyValue(ref _labelPosition, value, nameof(LabelPosition));
		}

		private HorizontalAlignment _horizontalAlignment;

		[Category("Отображение")]
		[Description("Задает расположение всего компонента по горизонтали.")]
		[DisplayName("Расположение по горизонтали")]
		public HorizontalAlignment HorizontalAlignment
		{
			get => _horizontalAlignment;
			set => SetPropertyValue(ref _horizontalAlignment, value, nameof(HorizontalAlignment));
		}

		private VerticalAlignment _verticalAlignmenet;

		[Category("Отображение")]
		[Description("Задает расположение всего компонета по вертикали")]
		[DisplayName("Расположение по вертикали")]
		public VerticalAlignment VerticalAlignment
		{
			get => _verticalAlignmenet;
			set => SetPropertyValue(ref _verticalAlignmenet, value, nameof(VerticalAlignment));
		}

		/// <summary>
		/// Set to positive infinity in the constructor, unlike the minimum bounds, which start at
		/// 0.
		/// </summary>
		private double _maxHeight;

		[Category("Отображение")]
		[Description("Задает максимальную высоту компонента")]
		[DisplayName("Максимальная высота")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MaxHeight
		{
			get => _maxHeight;
			set => SetPropertyValue(ref _maxHeight, value, nameof(MaxHeight));
		}

		private double _maxWidth;

		[Category("Отображение")]
		[Description("Задает максимальную ширину компонента")]
		[DisplayName("Максимальная ширина")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MaxWidth
		{
			get => _maxWidth;
			set => SetPropertyValue(ref _maxWidth, value, nameof(MaxWidth));
		}

		private double _minHeight;

		[Category("Отображение")]
		[Description("Задает минимальную высоту компонента")]
		[DisplayName("Минимальная высота")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MinHeight
		{
			get => _minHeight;
			set => SetPropertyValue(ref _minHeight, value, nameof(MinHeight));
		}

		private double _minWidth;

		[Category("Отображение")]
		[Description("Задает минимальную ширину компонента")]
		[DisplayName("Минимальная ширина")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MinWidth
		{
			get => _minWidth;
			set => SetPropertyValue(ref _minWidth, value, nameof(MinWidth));
		}

		private bool _allowHorizontalSizing;

		[Category("Поведение")]
		[Description("Задает, возможно ли изменять ширину компонента, перетащив мышкой одну из его границ.\u200B")]
		[DisplayName("Можно менять ширину")]
		public bool AllowHorizontalSizing
		{
			get => _allowHorizontalSizing;
			set => SetPropertyValue(ref _allowHorizontalSizing, value, nameof(AllowHorizontalSizing));
		}

		private bool _allowVerticalSizing;

		[Category("Поведение")]
		[Description("Задает, возможно ли изменять высоту компонента, перетащив мышкой одну из его границ.\u200B")]
		[DisplayName("Можно менять высоту")]
		public bool AllowVerticalSizing
		{
			get => _allowVerticalSizing;
			set => SetPropertyValue(ref _allowVerticalSizing, value, nameof(AllowVerticalSizing));
		}

		private double _width;

		[Category("Отображение")]
		[Description("Задает абсолютную ширину компонента. Для 'резиновых' интерфейсов должно быть NaN.\u200B")]
		[DisplayName("Ширина")]
		[PropertyGridEditor(TemplateKey = "Double")]
		public double Width
		{
			get => _width;
			set => SetPropertyValue(ref _width, value, nameof(Width));
		}

		private double _height;

		[Category("Отображение")]
		[Description("Задает абсолютную высоту компонента. Для 'резиновых' интерфейсов должно быть NaN.")]
		[DisplayName("Высота")]
		[PropertyGridEditor(TemplateKey = "Double")]
		public double Height
		{
			get => _height;
			set => SetPropertyValue(ref _height, value, nameof(Height));
		}
		/// <summary>
		/// Settings object of the currently chosen editor; the GetUsed… methods delegate to it.
		/// </summary>
		private LayoutItemEditorDesignViewModel _editorDesignViewModel;

		[Category("Поведение")]
		[Description("Позволяет задавать специализированные настройки, доступные для конкретного выбранного компонента")]
		[DisplayName("Настройки редактора")]
		[PropertyGridEditor(TemplateKey = "EditorSettings")]
		public LayoutItemEditorDesignViewModel EditorDesignViewModel
		{
			get => _editorDesignViewModel;
			set
			{
				// The Label refresh handler is moved from the old object to the new one, so only
				// the current settings object can trigger it. Without the unsubscribe, a replaced
				// object would keep raising Label changes. Assigning the same instance again skips
				// both steps, so no duplicate handler is attached.
				if (_editorDesignViewModel != value)
				{
					if (_editorDesignViewModel != null)
					{
						_editorDesignViewModel.PropertyChanged -= EditorDesignViewModelOnPropertyChanged;
					}
					if (value != null)
					{
						value.PropertyChanged += EditorDesignViewModelOnPropertyChanged;
					}
				}
				// Runs whether or not the instance changed; SetPropertyValue decides itself
				// whether to notify.
				SetPropertyValue(ref _editorDesignViewModel, value, nameof(EditorDesignViewModel));
			}
		}

		private UIElement _content;

		/// <summary>
		/// Hidden from the property grid; holds the UI element placed in this layout item.
		/// </summary>
		[Browsable(false)]
		public UIElement Content
		{
			get => _content;
			set => SetPropertyValue(ref _content, value, nameof(Content));
		}

		#endregion

		/// <summary>
		/// The Label getter depends on UseExpressionLabel, so a flag change must also announce
		/// Label, or bindings would keep the old text.
		/// </summary>
		public override void OnUseExpressionLabelChanged()
		{
			OnPropertyChanged("Label");
		}

		/// <summary>
		/// Example: if the base reports "A" and the editor settings report an empty string, the
		/// result is the editor display name, a newline, then "A". If both are null or empty, the
		/// result is null, meaning this item does not use the type.
		/// </summary>
		public override string GetUsedType(EntityType type, EntityType formType, IExpressionParsing expressionParsing, IEntityManager entityManager)
		{
			var editorUsedType = base.GetUsedType(type, formType, expressionParsing, entityManager);
			// The editor settings get the entity manager but not the expression parser, which only
			// the base check receives.
			var edUsedType = EditorDesignViewModel.GetUsedType(type, formType, entityManager);
			if (!String.IsNullOrEmpty(editorUsedType) || !String.IsNullOrEmpty(edUsedType))
			{
				// The editor display name always comes first, so the reader can tell which item
				// the usage lines belong to.
				var result = EditorDesignViewModel.GetDisplayName();
				if (!String.IsNullOrEmpty(editorUsedType))
				{
					result = $"{result}{Environment.NewLine}{editorUsedType}";
				}
				if (!String.IsNullOrEmpty(edUsedType))
				{
					result = $"{result}{Environment.NewLine}{edUsedType}";
				}

				return result;
			}
			return null;
		}

		/// <summary>
		/// Same combining rule as GetUsedType, applied to a single runtime property. Base findings
		/// come before editor findings, each on its own line.
		/// </summary>
		public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IExpressionParsing expressionParsing, IEntityManager entityManager)
		{
			var editorUsedProp = base.GetUsedProperty(property, formType, expressionParsing, entityManager);
			var edUsedProp = EditorDesignViewModel.GetUsedProperty(property, formType, entityManager);
			if (!String.IsNullOrEmpty(editorUsedProp) || !String.IsNullOrEmpty(edUsedProp))
			{

				var result = EditorDesignViewModel.GetDisplayName();
				if (!String.IsNullOrEmpty(editorUsedProp))
				{
					result = $"{result}{Environment.NewLine}{editorUsedProp}";
				}
				if (!String.IsNullOrEmpty(edUsedProp))
				{
					result = $"{result}{Environment.NewLine}{edUsedProp}";
				}

				return result;
			}
			return null;
		}

		/// <summary>
		/// Only the editor settings are consulted here; the base class takes no part in the list
		/// view settings check. A non-empty answer yields the display name followed by that answer
		/// on a new line.
		/// </summary>
		public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
		{
			var edUsedProp = EditorDesignViewModel.GetUsedListViewSettings(listViewSettings);
			if (!String.IsNullOrEmpty(edUsedProp))
			{
				var result = EditorDesignViewModel.GetDisplayName();
				if (!String.IsNullOrEmpty(edUsedProp))
				{
					result = $"{result}{Environment.NewLine}{edUsedProp}";
				}

				return result;
			}
			return null;
		}

		/// <summary>
		/// Any property change on the editor settings, whatever its name, re-raises Label. The
		/// event args are not inspected.
		/// </summary>
		private void EditorDesignViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
		{
			OnPropertyChanged("Label");
		}
	}

	/// <summary>
	/// Base for per-editor settings shown under "Настройки редактора". Each implementation reports
	/// its display name and describes where it references a given type, property or list view
	/// settings; a null or empty string means no reference.
	/// </summary>
	public abstract class LayoutItemEditorDesignViewModel : ViewModelBase
	{
		public abstract string GetUsedType(EntityType type, EntityType formType,
			IEntityManager entityManager);
		public abstract string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IEntityManager entityManager);
		public abstract string GetDisplayName();
		public abstract string GetUsedListViewSettings(ListViewSettings listViewSettings);
	}
}
