/*
 * Design-time view model for a grouping element in the form designer, exposing its layout settings
 * to the property grid. It covers orientation, view style, header, collapse flags, item spacing,
 * size limits, padding, background and resize permissions. It is built with null base arguments
 * and sets its defaults through its own setters. Several setters normalize what they receive: an
 * infinite maximum is capped at 10000, a minimum below 5 becomes 5, and a width or height of 0 is
 * stored as NaN. The usage queries delegate to the base class and prefix any hit with the group's
 * header, so a report shows which group contains the use.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels
{
	internal class LayoutGroupDesignViewModel : BaseLayoutDesignViewModel
	{
	    #region Fields

		private Orientation _orientation;
		private bool _isCollapsible;
		private bool _isCollapsed;
		private Brush _background;
		private LayoutGroupView _viewStyle;
		private string _header;
		private LayoutItemLabelsAlignment _itemLabelsAlignment;
		private double _itemSpace;
		private double _maxHeight;
		private double _maxWidth;
		private double _minHeight;
		private double _minWidth;
		private Thickness _padding;
		private bool _allowHorizontalSizing;
		private bool _allowVerticalSizing;
		/// <summary>
		/// These two fields start at 0, not NaN, because the constructor never assigns Width or
		/// Height through their setters.
		/// </summary>
		private double _width;
		private double _height;

		/// <summary>
		/// Both values serve as the cap stored when an infinite maximum is assigned and as the
		/// constructor's defaults.
		/// </summary>
		private const double MAX_HEIGHT_LIMIT = 10000d;
		private const double MAX_WIDTH_LIMIT = 10000d;

	    #endregion

        #region Ctor

	    /// <summary>
	    /// Defaults go through the setters, so they pass the same normalization as user input. Here
	    /// 5 satisfies the &gt;= 5 check and both limits are finite, so every value is stored as
	    /// written. Fields not set here keep their type defaults: the first Orientation value,
	    /// false flags, and a null header and background.
	    /// </summary>
	    public LayoutGroupDesignViewModel()
	        : base(null, null)
	    {
	        ItemSpace = 3;

	        MinWidth = 5;
	        MinHeight = 5;

	        MaxHeight = MAX_HEIGHT_LIMIT;
	        MaxWidth = MAX_WIDTH_LIMIT;

	        Padding = new Thickness(1, 1, 1, 1);
	    }

        #endregion



		#region Properties

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description(
			"Задает, может ли пользователь сворачивать, разворачивать группирующий элемент во время работы с формой. Не учитывается при отображении в режиме вкладок.")]
		[System.ComponentModel.DisplayName("Сворачиваемый")]
		public bool IsCollapsible
		{
			get { return _isCollapsible; }
			set { SetPropertyValue(ref _isCollapsible, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description(
			"Задает, отображается ли группа свернутой при открытии формы. Не учитывается при отображении в режиме вкладок.")]
		[System.ComponentModel.DisplayName("Свернута")]
		public bool IsCollapsed
		{
			get { return _isCollapsed; }
			set { SetPropertyValue(ref _isCollapsed, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает горизонтальное или вертикальное расположение вложенных визуальных элементов.\u200B")]
		[System.ComponentModel.DisplayName("Ориентация")]
		public Orientation Orientation
		{
			get { return _orientation; }
			set { SetPropertyValue(ref _orientation, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает один из трех способов отображения: групп-бокс, панель или вкладки.")]
		[System.ComponentModel.DisplayName("Способ отображения")]
		public LayoutGroupView ViewStyle
		{
			get { return _viewStyle; }
			set { SetPropertyValue(ref _viewStyle, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает отображаемый заголовок группы. Не учитывается при отображении в режиме панели.")]
		[System.ComponentModel.DisplayName("Заголовок группы")]
		public string Header
		{
		    // While UseExpressionLabel is set, the getter returns the literal "Expression" instead
		    // of the stored header. The setter still writes _header, so the typed header reappears
		    // once the flag is cleared.
		    get { return UseExpressionLabel ? "Expression" : _header; }
            set { SetPropertyValue(ref _header, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает параметр, определяющий, как выстраиваются текстовые метки внутри группирующей панели. Если задано значение Default, то учитываются ширины текстовых меток не только в этой группе, но и в родительских и смежный, если Local - то только внутри этой группы.")]
		[System.ComponentModel.DisplayName("Расположение меток")]
		public LayoutItemLabelsAlignment ItemLabelsAlignment
		{
			get { return _itemLabelsAlignment; }
			set { SetPropertyValue(ref _itemLabelsAlignment, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает расстояние по вертикали или горизонтали (в зависимости от Ориентации) между вложенными элементами в пикселях.")]
		[System.ComponentModel.DisplayName("Расстояние между элементами")]
		public double ItemSpace
		{
			get { return _itemSpace; }
			set { SetPropertyValue(ref _itemSpace, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает максимальную высоту, которую может занимать группа.")]
		[System.ComponentModel.DisplayName("Максимальная высота")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MaxHeight
		{
			get { return _maxHeight; }
			set 
            {
                // Only positive infinity is replaced. For example, assigning
                // double.PositiveInfinity stores 10000, while 20000, a negative number or NaN is
                // stored unchanged.
                if(double.IsPositiveInfinity(value))
                {
                    SetPropertyValue(ref _maxHeight, MAX_HEIGHT_LIMIT);
                    return;
                }

                SetPropertyValue(ref _maxHeight, value);
			}
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("\u200BЗадает максимальную ширину, которую может занимать группа.")]
		[System.ComponentModel.DisplayName("Максимальная ширина")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MaxWidth
		{
			get { return _maxWidth; }
            set
            {
                // This follows the same rule as MaxHeight: infinity becomes 10000 and any other
                // value is kept.
                if (double.IsPositiveInfinity(value))				
                {
                    SetPropertyValue(ref _maxWidth, MAX_WIDTH_LIMIT);
                    return;
                }

                SetPropertyValue(ref _maxWidth, value);
            }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает минимальнуюую высоту, которую может занимать группа.")]
		[System.ComponentModel.DisplayName("Минимальная высота")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MinHeight
		{
			get { return _minHeight; }
            set
            {
                // Only finite values of at least 5 are accepted. Anything else is replaced by 5:
                // for example 2, 0, NaN (every comparison with NaN is false) or infinity. A value
                // such as 12 is stored as is.
                if (value >= 5 && !(double.IsPositiveInfinity(value)))
                {
                    SetPropertyValue(ref _minHeight, value);
                    return;
                }
                SetPropertyValue(ref _minHeight, 5);
            }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает минимальную ширину, которую может занимать группа.")]
		[System.ComponentModel.DisplayName("Минимальная ширина")]
		[PropertyGridEditor(TemplateKey = "MinMaxTemplate")]
		public double MinWidth
		{
			get { return _minWidth; }
            set
            {
                // This uses the same lower bound of 5 as MinHeight, with NaN and infinity also
                // falling back to 5.
                if (value >= 5 && !(double.IsPositiveInfinity(value)))
                {
                    SetPropertyValue(ref _minWidth, value);
                    return;
                }
                SetPropertyValue(ref _minWidth, 5);
            }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("\u200BЗадает цвет фона для панели. Может быть указана картика. Работает!!!.")]
		[System.ComponentModel.DisplayName("Цвет фона")]
		[PropertyGridEditor(TemplateKey = "Brush")]
		public Brush Background
		{
			get { return _background; }
			set { SetPropertyValue(ref _background, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает внутренние отступы. Не работает.")]
		[System.ComponentModel.DisplayName("Отступ")]
		[PropertyGridEditor(TemplateKey = "Thickness")]
		public Thickness Padding
		{
			get { return _padding; }
			set { SetPropertyValue(ref _padding, value); }
		}

		[System.ComponentModel.Category("Поведение")]
		[System.ComponentModel.Description("Задает, возможно ли изменять ширину группирующего элемента, перетащив мышкой одну из его границ.")]
		[System.ComponentModel.DisplayName("Можно менять ширину")]
		public bool AllowHorizontalSizing
		{
			get { return _allowHorizontalSizing; }
			set { SetPropertyValue(ref _allowHorizontalSizing, value); }
		}

		[System.ComponentModel.Category("Поведение")]
		[System.ComponentModel.Description("Задает, возможно ли изменять высоту группирующего элемента, перетащив мышкой одну из его границ. ")]
		[System.ComponentModel.DisplayName("Можно менять высоту")]
		public bool AllowVerticalSizing
		{
			get { return _allowVerticalSizing; }
			set { SetPropertyValue(ref _allowVerticalSizing, value); }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("Задает абсолютную ширину группирующего элемента. Для 'резиновых' интерфейсов должно быть NaN.")]
		[System.ComponentModel.DisplayName("Ширина")]
		[PropertyGridEditor(TemplateKey="Double")]
		public double Width
		{
			get { return _width; }
		    set
		    {
		        // A value of 0 is treated as "no fixed width" and stored as NaN, which WPF layout
		        // reads as automatic sizing. For example, 0 becomes NaN and 150 stays 150.
		        // Negative values are not filtered.
		        if (value == 0)
		        {
		            SetPropertyValue(ref _width, double.NaN);
		        }
		        else
		        {
		            SetPropertyValue(ref _width, value);
		        }
		    }
		}

		[System.ComponentModel.Category("Отображение")]
		[System.ComponentModel.Description("\u200BЗадает абсолютную высоту группирующего элемента. Для 'резиновых' интерфейсов должно быть NaN.")]
		[System.ComponentModel.DisplayName("Высота")]
		[PropertyGridEditor(TemplateKey = "Double")]
		public double Height
		{
			get { return _height; }

            set
            {
                // This mirrors Width: 0 is stored as NaN and any other value, including NaN
                // itself, is kept.
                if (value == 0)
                {
                    SetPropertyValue(ref _height, double.NaN);
                }
                else
                {
                    SetPropertyValue(ref _height, value);
                }
            }
		}

	    #endregion Properties


	    #region Methods

        public override void OnUseExpressionLabelChanged()
        {
            // Header's value depends on UseExpressionLabel, so switching the flag has to announce
            // a Header change; otherwise bound views would keep showing the old header text.
            OnPropertyChanged("Header");
        }

        public override string GetUsedType(EntityType type, EntityType formType, IExpressionParsing expressionParsing, IEntityManager entityManager)
        {
            // The search itself is done by the base class with the supplied parser, and a null or
            // empty result means the group has no use. On a hit with header "Main", the result is
            // "Группа:Main ", then a newline, then the base text. Header goes through its getter,
            // so an expression-labelled group shows "Expression".
            var baseViewModelResult = base.GetUsedType(type, formType, expressionParsing,entityManager);
            if (!string.IsNullOrEmpty(baseViewModelResult))
            {
                return $"Группа:{Header} {System.Environment.NewLine}{baseViewModelResult}";
            }
            return null;
        }

        public override string GetUsedProperty(IRuntimePropertyInfo property, EntityType formType, IExpressionParsing expressionParsing,
            IEntityManager entityManager)
        {
            // The same wrapping is applied to property lookups: the base text is kept whole and
            // prefixed with the group line.
            var baseViewModelResult = base.GetUsedProperty(property, formType, expressionParsing, entityManager);
            if (!string.IsNullOrEmpty(baseViewModelResult))
            {
                return $"Группа:{Header} {System.Environment.NewLine}{baseViewModelResult}";
            }
            return null;
        }

        /// <summary>
        /// This method always returns null and, unlike the two queries above, does not consult the
        /// base class.
        /// </summary>
        public override string GetUsedListViewSettings(ListViewSettings listViewSettings)
        {
            return null;
        }

        #endregion
	}
}
