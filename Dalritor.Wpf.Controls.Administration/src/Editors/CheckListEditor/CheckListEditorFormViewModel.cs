/*
 * View model for editing an entity type's check list, which is exchanged as a string through
 * Value. Setting Value lists the inherited checks from base types, which cannot be edited,
 * followed by the type's own checks parsed from the string. Reading Value serializes only the own
 * checks. Add, delete and the two expression dialogs act on SelectedItem, whose setter refreshes
 * the commands' enabled state. CheckListItemViewModel wraps each EntityCheckItem and writes edits
 * straight into it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor.Converters;

namespace Dalritor.Wpf.Controls.Editors.CheckListEditor
{
	public class CheckListEditorFormViewModel : ViewModelBase, IMetapropertyValueEditor<string>
	{
		private readonly IExpressionEditorFactory _expressionEditorFactory;
		private readonly IUIApplicationService _uiApplicationService;

		public ObservableCollection<CheckListItemViewModel> ItemsSource { get; } = new ObservableCollection<CheckListItemViewModel>();

		public ObservableCollection<ValueDescription<CheckResultType>> CheckResultTypeItemsSource { get; } = new ObservableCollection<ValueDescription<CheckResultType>>(EnumHelper.GetAllValuesAndDescriptions<CheckResultType>(true));

		private CheckListItemViewModel _selectedItem;
		private readonly IEnumerable<EntityCheckItem> _checkList;

		public CheckListEditorFormViewModel(EntityType entityType, IExpressionEditorFactory expressionEditorFactory, IExpressionConverter expressionConverter, IUIApplicationService uiApplicationService)
		{
			EntityType = entityType;
			_expressionEditorFactory = expressionEditorFactory;
			_uiApplicationService = uiApplicationService;
			// Conditions are shown through a converter bound to the type and to the model's
			// boolean expression type, which matches the return type set in DoEditCondition.
			ConditionExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(entityType), ExpressionType.GetBooleanType(entityType.Model), expressionConverter);
			PatternConverter = new PatternSystemToDisplayConverter(entityType, expressionConverter);
			ChildTypesConverter = new ChildTypesConverter(entityType.GetModel());
			AddCommand = new RelayCommand(DoAdd);
			DeleteCommand = new RelayCommand(DoDelete, CanDelete);
			// Condition and message editing are both disabled for inherited items and when nothing
			// is selected, the same rule as CanDelete.
			EditConditionCommand = new RelayCommand(DoEditCondition, () => SelectedItem != null && !SelectedItem.Inherited);
			EditMessageCommand = new RelayCommand(DoEditMessage, () => SelectedItem != null && !SelectedItem.Inherited);

			// The empty list seeds the Aggregate below, so the check list stays empty when there
			// are no base types to add.
			_checkList = new List<EntityCheckItem>();
			// Collects the medium-importance checks (errors and warnings) from every base type that
			// apply either to all child types or list this type's name in their semicolon-separated
			// child list. The list is lazy, so it is re-evaluated each time Value is set.
			_checkList = entityType.GetBaseTypes(true).Aggregate(_checkList, (current, baseType) => current.Concat(baseType.GetCheckCollection(ValidationRuleImportance.Medium).Where(it => it.UsedForAllChildTypes || (!string.IsNullOrEmpty(it.UsedForChildTypes) && it.UsedForChildTypes.Split(';').Contains(entityType.Name)))));
		}

		public CheckListItemViewModel SelectedItem
		{
			get { return _selectedItem; }
			set
			{
				// The commands' CanExecute depends on the selection, so each one is notified after
				// every change.
				SetPropertyValue(ref _selectedItem, value, nameof(SelectedItem));
				DeleteCommand.OnCanExecuteChanged();
				EditConditionCommand.OnCanExecuteChanged();
				EditMessageCommand.OnCanExecuteChanged();
			}
		}

		public string Value
		{
			// Inherited items are skipped. For example, with two inherited checks and one own
			// check, only the own check is converted to the string.
			get { return EntityCheckCollectionTypeConverter.ConvertTo(ItemsSource.Where(it => !it.Inherited).Select(i => i.EntityCheckItem)); }
			set
			{
				// The list is rebuilt with inherited checks first and the parsed own checks after
				// them.
				ItemsSource.Clear();
				ItemsSource.AddRange(_checkList.Select(i => new CheckListItemViewModel(i, true)));
				ItemsSource.AddRange(EntityCheckCollectionTypeConverter.Parse(EntityType, value).Select(i => new CheckListItemViewModel(i, false)));
			}
		}

		public ExpressionSystemToDisplayConverter ConditionExpressionConverter { get; }
		public PatternSystemToDisplayConverter PatternConverter { get; }
		public ChildTypesConverter ChildTypesConverter { get; }

		public ICommand AddCommand { get; }
		public RelayCommand DeleteCommand { get; }
		public RelayCommand EditConditionCommand { get; }
		public RelayCommand EditMessageCommand { get; }

		private void DoAdd()
		{
			// The caption number counts every row, inherited ones included. With two inherited
			// rows and one own row, the new caption ends in 4. New checks apply to all child types
			// by default.
			var item = new CheckListItemViewModel(new EntityCheckItem { Caption = $"{Resources.EntityValidationConditionsEditor_CheckCaption} {ItemsSource.Count + 1}", EntityType = EntityType, Message = string.Empty, UsedForAllChildTypes = true }, false);
			ItemsSource.Add(item);
			SelectedItem = item;
		}

		private void DoDelete()
		{
			// The condition is checked again here because the method can run without going through
			// the command's CanExecute.
			if (CanDelete())
			{
				ItemsSource.Remove(SelectedItem);
				// Clearing the selection through the property also disables the
				// selection-dependent commands.
				SelectedItem = null;
			}
		}

		private bool CanDelete()
		{
			return SelectedItem != null && !SelectedItem.Inherited;
		}

		private void DoEditCondition()
		{
			// The editor is disposed after the dialog closes. The condition changes only on OK,
			// and a null condition opens the editor as an empty string.
			using (var tool = _expressionEditorFactory.CreateExpressionEditorControl(EntityType, false))
			{
				tool.ReturnType = ExpressionType.GetBooleanType(EntityType.GetModel());
				tool.SetExpression(SelectedItem.Condition ?? string.Empty);

				if (tool.ShowDialog() == DalritorDialogResult.OK)
				{
					SelectedItem.Condition = tool.ExpressionString;
				}
			}
		}

		private void DoEditMessage()
		{
			using (var tool = _expressionEditorFactory.CreateStringExpressionEditorControl(EntityType))
			{
				// A null message opens the editor as an empty string and is replaced only when the
				// dialog returns OK.
				tool.ExpressionString = SelectedItem.Message ?? string.Empty;

				if (tool.ShowDialog() == DalritorDialogResult.OK)
				{
					SelectedItem.Message = tool.ExpressionString;
				}
			}
		}

		#region IMetapropertyValueEditor

		public EntityType EntityType { get; }

		/// <summary>
		/// The editor's Value is loaded from the getter before the dialog opens. The setter is
		/// called only on a true dialog result, so a false or null result leaves the value as it
		/// was.
		/// </summary>
		public void EditValue<T>(Window editorForm, IMetapropertyValueEditor<T> editor, Func<T> valueGetter, Action<T> valueSetter)
		{
			editor.Value = valueGetter();
			if (_uiApplicationService.ShowWpfDialog(editorForm) ?? false)
			{
				valueSetter(editor.Value);
			}
		}

		#endregion IMetapropertyValueEditor
	}

	/// <summary>
	/// Item row for one check. Each editable property writes into the wrapped EntityCheckItem and
	/// raises its change notification.
	/// </summary>
	public class CheckListItemViewModel : ViewModelBase
	{
		public CheckListItemViewModel(EntityCheckItem entityCheckItem, bool inherited)
		{
			if (entityCheckItem == null)
				throw new ArgumentNullException(nameof(entityCheckItem));

			EntityCheckItem = entityCheckItem;
			Inherited = inherited;
		}

		/// <summary>
		/// Properties marked Browsable(false) are hidden from property browsers and are used only
		/// for binding and logic.
		/// </summary>
		[Browsable(false)]
		public bool Inherited { get; set; }

		[Browsable(false)]
		public EntityCheckItem EntityCheckItem { get; }

		[LocalizedDisplayName("EntityCheck_Type")]
		public CheckResultType ResultType
		{
			get { return EntityCheckItem.ResultType; }
			set
			{
				EntityCheckItem.ResultType = value;
				OnPropertyChanged(nameof(ResultType));
			}
		}

		[LocalizedDisplayName("EntityCheck_Condition")]
		public string Condition
		{
			get { return EntityCheckItem.Condition; }
			set
			{
				EntityCheckItem.Condition = value;
				OnPropertyChanged(nameof(Condition));
			}
		}

		[LocalizedDisplayName("EntityCheck_Message")]
		public string Message
		{
			get { return EntityCheckItem.Message; }
			set
			{
				EntityCheckItem.Message = value;
				OnPropertyChanged(nameof(Message));
			}
		}

		[LocalizedDisplayName("EntityCheck_UsedForAllChildTypes")]
		public bool UsedForAllChildTypes
		{
			get { return EntityCheckItem.UsedForAllChildTypes; }
			set
			{
				EntityCheckItem.UsedForAllChildTypes = value;
				OnPropertyChanged(nameof(UsedForAllChildTypes));
				// UseForChildTypesVisibility is derived from this flag, so it is notified as well.
				OnPropertyChanged(nameof(UseForChildTypesVisibility));
			}
		}

		[LocalizedDisplayName("EntityCheck_UsedForChildTypes")]
		public string UsedForChildTypes
		{
			get { return EntityCheckItem.UsedForChildTypes; }
			set
			{
				EntityCheckItem.UsedForChildTypes = value;
				OnPropertyChanged(nameof(UsedForChildTypes));
			}
		}

		/// <summary>
		/// True when the check is limited to the child types listed in UsedForChildTypes.
		/// </summary>
		[Browsable(false)]
		public bool UseForChildTypesVisibility => !UsedForAllChildTypes;

		[Browsable(false)]
		public string Caption => EntityCheckItem.Caption;
	}
}
