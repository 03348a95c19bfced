using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.XtraEditors.DXErrorProvider;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.Expressions
{
    public class ExpressionEdit : ComboBoxEdit
    {
        /// <summary>
        /// The default true matches the EditBox placement set in the constructor; false moves the
        /// null-value button into the popup.
        /// </summary>
        public static readonly DependencyProperty ShowCancelButtonProperty = DependencyProperty.Register("ShowCancelButton", typeof(bool), typeof(ExpressionEdit), new PropertyMetadata(true, ShowCancelButtonChanged));
        private static void ShowCancelButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((ExpressionEdit)d).OnShowCancelButtonChanged(e); }
        protected void OnShowCancelButtonChanged(DependencyPropertyChangedEventArgs e)
        {
            NullValueButtonPlacement = (bool)e.NewValue ? EditorPlacement.EditBox : EditorPlacement.Popup;
        }
        public bool ShowCancelButton
        {
            get => (bool)GetValue(ShowCancelButtonProperty);
            set => SetValue(ShowCancelButtonProperty, value);
        }

        /// <summary>
        /// Bubbles, so ancestors of the editor can handle clicks on the edit button.
        /// </summary>
        public static readonly RoutedEvent EditButtonClickEvent = EventManager.RegisterRoutedEvent("EditButtonClick", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(ExpressionEdit));
        public event RoutedEventHandler EditButtonClick
        {
            add { AddHandler(EditButtonClickEvent, value); }
            remove { RemoveHandler(EditButtonClickEvent, value); }
        }

        /// <summary>
        /// The default false matches AllowDefaultButton being set false in the constructor, since
        /// the callback runs only on changes.
        /// </summary>
        public static readonly DependencyProperty AllowDropdownProperty = DependencyProperty.Register("AllowDropdown", typeof(bool), typeof(ExpressionEdit), new PropertyMetadata(false, AllowDropdownChanged));
        private static void AllowDropdownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((ExpressionEdit)d).OnAllowDropdownChanged(e); }
        protected void OnAllowDropdownChanged(DependencyPropertyChangedEventArgs e)
        {
            AllowDefaultButton = (bool)e.NewValue;
        }
        public bool AllowDropdown
        {
            get => (bool)GetValue(AllowDropdownProperty);
            set => SetValue(AllowDropdownProperty, value);
        }

        public static readonly DependencyProperty EditCommandProperty = DependencyProperty.Register("EditCommand", typeof(ICommand), typeof(ExpressionEdit), new PropertyMetadata(null, EditCommandChanged));
        private static void EditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((ExpressionEdit)d).OnEditCommandChanged(e); }
        protected void OnEditCommandChanged(DependencyPropertyChangedEventArgs e)
        {
            // _editExpressionButton is assigned in the constructor, so it exists before any
            // property value can change.
            _editExpressionButton.Command = (ICommand)e.NewValue;
        }
        public ICommand EditCommand
        {
            get => (ICommand)GetValue(EditCommandProperty);
            set => SetValue(EditCommandProperty, value);
        }

        public static readonly DependencyProperty ExpressionValueConverterProperty = DependencyProperty.Register("ExpressionValueConverter", typeof(IExpressionValueConverter), typeof(ExpressionEdit), new PropertyMetadata(null, ExpressionConverterChanged));
        private static void ExpressionConverterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) { ((ExpressionEdit)d).OnExpressionConverterChanged(e); }
        protected void OnExpressionConverterChanged(DependencyPropertyChangedEventArgs e)
        {
            // A non-null converter must also implement IValueConverter, because it is cast to one
            // to become the display text converter.
            DisplayTextConverter = (IValueConverter)e.NewValue;
        }
        public IExpressionValueConverter ExpressionValueConverter
        {
            get => (IExpressionValueConverter)GetValue(ExpressionValueConverterProperty);
            set => SetValue(ExpressionValueConverterProperty, value);
        }

        /// <summary>
        /// The edit glyph button; its clicks both run EditCommand and raise EditButtonClick.
        /// </summary>
        private readonly ButtonInfo _editExpressionButton;

        public ExpressionEdit()
        {
            _editExpressionButton = new ButtonInfo { GlyphKind = GlyphKind.Edit };
            _editExpressionButton.Click += EditExpressionButtonOnClick;
            NullValueButtonPlacement = EditorPlacement.EditBox;
            Buttons.Add(_editExpressionButton);
            AllowDefaultButton = false;
            // Clearing the editor yields the empty expression's text rather than null.
            NullValue = Expression.Empty.ToString();
            Validate += OnValidate;
        }

        protected override void OnDisplayTextChanged(string displayText)
        {
            base.OnDisplayTextChanged(displayText);
            // Revalidates on every display text change so an invalid expression is flagged while
            // the user edits.
            DoValidate();
        }

        /// <summary>
        /// Without a converter every value passes. Otherwise the value is converted as system text
        /// and only the success flag is used; a failure marks the value invalid with a critical,
        /// localized error. A non-string value reaches the converter as null.
        /// </summary>
        protected virtual void OnValidate(object sender, ValidationEventArgs e)
        {
            if (ExpressionValueConverter == null) return;
            ExpressionValueConverter.ExpressionSystemToDisplay(e.Value as string, out bool isSucceeded);
            if (isSucceeded) return;
            e.ErrorContent = Dalritor.Common.Resource.Properties.Resources.Expression_Invalid;
            e.ErrorType = ErrorType.Critical;
            e.IsValid = false;
        }

        private void EditExpressionButtonOnClick(object sender, RoutedEventArgs e)
        {
            // Re-raised as this control's routed event, keeping the original source.
            var newEventArgs = new RoutedEventArgs(EditButtonClickEvent, e.Source);
            RaiseEvent(newEventArgs);
        }
    }
}
