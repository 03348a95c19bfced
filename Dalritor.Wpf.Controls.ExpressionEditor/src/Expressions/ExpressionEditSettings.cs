/*
 * Sets up a DevExpress combo box editor for editing filter expressions as text. It adds an
 * edit-glyph button whose clicks go to EditButtonClick subscribers and whose Command follows
 * EditCommand. Its own dependency properties map onto base settings: the cancel-button placement,
 * the default dropdown button and the display text converter. When the settings are assigned to a
 * ComboBoxEdit, a Validate handler is hooked so the expression converter decides whether the typed
 * text is valid. The null value is the text of the empty expression, and unknown values are not
 * rejected, so free text can be typed.
 */
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.XtraEditors.DXErrorProvider;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.EntityFilter;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.Expressions
{
    public class ExpressionEditSettings : ComboBoxEditSettings
    {
        /// <summary>
        /// The default of true matches the constructor, which sets NullValueButtonPlacement to
        /// EditBox itself, because the change callback does not run for a default value.
        /// </summary>
        public static readonly DependencyProperty ShowCancelButtonProperty = DependencyProperty.Register(
            nameof(ShowCancelButton), typeof(bool), typeof(ExpressionEditSettings), new PropertyMetadata(true, ShowCancelButtonChanged));

        private readonly ButtonInfo _editExpressionButton;

        /// <summary>
        /// Key for the EditButtonClick handlers in the base Events store. It is static, so every
        /// instance uses the same key.
        /// </summary>
        private static readonly object _editButtonClickKey = new object();

        /// <summary>
        /// The default of false matches the constructor's AllowDefaultButton = false, since no
        /// change callback runs until the value actually changes.
        /// </summary>
        public static readonly DependencyProperty AllowDropdownProperty = DependencyProperty.Register(
            nameof(AllowDropdown), typeof(bool), typeof(ExpressionEditSettings), new PropertyMetadata(default(bool), AllowDropdownChanged));

        public static readonly DependencyProperty EditCommandProperty = DependencyProperty.Register(
            nameof(EditCommand), typeof(ICommand), typeof(ExpressionEditSettings), new PropertyMetadata(default(ICommand), EditCommandChanged));

        public static readonly DependencyProperty ExpressionValueConverterProperty = DependencyProperty.Register(
            nameof(ExpressionValueConverter), typeof(IExpressionValueConverter), typeof(ExpressionEditSettings), new PropertyMetadata(default(IExpressionValueConverter), ExpressionConverterChanged));

        private static void ShowCancelButtonChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ExpressionEditSettings)d).OnShowCancelButtonChanged(e);

        protected void OnShowCancelButtonChanged(DependencyPropertyChangedEventArgs e) => NullValueButtonPlacement = (bool)e.NewValue ? EditorPlacement.EditBox : EditorPlacement.None;

        public bool ShowCancelButton
        {
            get { return (bool)GetValue(ShowCancelButtonProperty); }
            set { SetValue(ShowCancelButtonProperty, value); }
        }

        public event RoutedEventHandler EditButtonClick
        {
            add => AddHandler(_editButtonClickKey, value);
            remove => RemoveHandler(_editButtonClickKey, value);
        }

        /// <summary>
        /// Looks up the handler delegate stored under the key and returns without raising anything
        /// if there is none.
        /// </summary>
        protected virtual void RaiseEditButtonClick(object sender, RoutedEventArgs e)
        {
            if (!Events.TryGetValue(_editButtonClickKey, out var routedEventHandler))
                return;
            ((RoutedEventHandler)routedEventHandler).Invoke(sender, e);
        }

        private static void AllowDropdownChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ExpressionEditSettings)d).OnAllowDropdownChanged(e);

        protected void OnAllowDropdownChanged(DependencyPropertyChangedEventArgs e) => AllowDefaultButton = (bool)e.NewValue;

        public bool AllowDropdown
        {
            get { return (bool)GetValue(AllowDropdownProperty); }
            set { SetValue(AllowDropdownProperty, value); }
        }

        private static void EditCommandChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ExpressionEditSettings)d).OnEditCommandChanged(e);

        /// <summary>
        /// The button is created in the constructor, so binding a command later goes straight onto
        /// it.
        /// </summary>
        protected void OnEditCommandChanged(DependencyPropertyChangedEventArgs e) => _editExpressionButton.Command = (ICommand)e.NewValue;

        public ICommand EditCommand
        {
            get { return (ICommand)GetValue(EditCommandProperty); }
            set { SetValue(EditCommandProperty, value); }
        }

        private static void ExpressionConverterChanged(DependencyObject d, DependencyPropertyChangedEventArgs e) => ((ExpressionEditSettings)d).OnExpressionConverterChanged(e);

        /// <summary>
        /// The same converter object formats the displayed text and also checks validity in
        /// EditorOnValidate.
        /// </summary>
        protected void OnExpressionConverterChanged(DependencyPropertyChangedEventArgs e) => DisplayTextConverter = (IExpressionValueConverter)e.NewValue;

        public IExpressionValueConverter ExpressionValueConverter
        {
            get { return (IExpressionValueConverter)GetValue(ExpressionValueConverterProperty); }
            set { SetValue(ExpressionValueConverterProperty, value); }
        }

        public ExpressionEditSettings()
        {
            _editExpressionButton = new ButtonInfo
            {
                GlyphKind = GlyphKind.Edit
            };
            _editExpressionButton.Click += EditExpressionButtonOnClick;

            NullValueButtonPlacement = EditorPlacement.EditBox;
            Buttons.Add(_editExpressionButton);
            AllowDefaultButton = false;
            // Clearing the editor with the cancel button therefore yields the empty expression's
            // text instead of null.
            NullValue = Expression.Empty.ToString();
            AllowRejectUnknownValues = false;
        }

        protected override void AssignToEditCore(IBaseEdit edit)
        {
            base.AssignToEditCore(edit);
            // Only ComboBoxEdit editors get expression validation; other editors keep the base
            // behaviour.
            if (edit is ComboBoxEdit comboBoxEdit)
            {
                comboBoxEdit.Validate += EditorOnValidate;
            }
        }

        private void EditorOnValidate(object sender, ValidationEventArgs e)
        {
            // With no converter set, the validation outcome is left as it was.
            if (ExpressionValueConverter == null)
                return;

            // The converted text is discarded; only the isValid flag is used.
            ExpressionValueConverter.ExpressionSystemToDisplay(e.Value as string, out bool isValid);

            if (isValid)
            {
                e.Handled = true;
            }
            else
            {
                // An invalid expression is reported as a critical error with the localized
                // message.
                e.ErrorContent = Dalritor.Common.Resource.Properties.Resources.Expression_Invalid;
                e.ErrorType = ErrorType.Critical;
                e.IsValid = false;
            }
        }

        /// <summary>
        /// Forwards the button as sender together with the original event args.
        /// </summary>
        private void EditExpressionButtonOnClick(object sender, RoutedEventArgs e) => RaiseEditButtonClick(sender, e);
    }
}
