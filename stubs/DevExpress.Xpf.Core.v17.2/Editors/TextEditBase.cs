// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.TextEditBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Editors.Validation.Native;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// An editor of text: the text is the edit value. Its input settings (plain or masked) take the
    /// typed text.
    /// </summary>
    public abstract class TextEditBase : BaseEdit
    {
        public static readonly DependencyProperty MaskTypeProperty =
            DependencyProperty.Register(nameof(MaskType), typeof(MaskType), typeof(TextEditBase), new PropertyMetadata(MaskType.None, OnMaskChanged));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register(nameof(Mask), typeof(string), typeof(TextEditBase), new PropertyMetadata(string.Empty, OnMaskChanged));

        public static readonly DependencyProperty MaskBeepOnErrorProperty =
            DependencyProperty.Register(nameof(MaskBeepOnError), typeof(bool), typeof(TextEditBase));

        public static readonly DependencyProperty MaskSaveLiteralProperty =
            DependencyProperty.Register(nameof(MaskSaveLiteral), typeof(bool), typeof(TextEditBase), new PropertyMetadata(true));

        public static readonly DependencyProperty MaskShowPlaceHoldersProperty =
            DependencyProperty.Register(nameof(MaskShowPlaceHolders), typeof(bool), typeof(TextEditBase), new PropertyMetadata(true));

        public static readonly DependencyProperty MaskUseAsDisplayFormatProperty =
            DependencyProperty.Register(nameof(MaskUseAsDisplayFormat), typeof(bool), typeof(TextEditBase));

        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping), typeof(TextEditBase), new PropertyMetadata(TextWrapping.NoWrap));

        public static readonly DependencyProperty AcceptsReturnProperty =
            DependencyProperty.Register(nameof(AcceptsReturn), typeof(bool), typeof(TextEditBase));

        public static readonly DependencyProperty MaxLengthProperty =
            DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(TextEditBase));

        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(nameof(Text), typeof(string), typeof(TextEditBase),
                new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        private TextInputSettingsBase _textInputSettings;
        private bool _syncingText;
        private int _selectionStart;
        private int _selectionLength;

        public MaskType MaskType
        {
            get { return (MaskType)GetValue(MaskTypeProperty); }
            set { SetValue(MaskTypeProperty, value); }
        }

        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        public bool MaskBeepOnError
        {
            get { return (bool)GetValue(MaskBeepOnErrorProperty); }
            set { SetValue(MaskBeepOnErrorProperty, value); }
        }

        public bool MaskSaveLiteral
        {
            get { return (bool)GetValue(MaskSaveLiteralProperty); }
            set { SetValue(MaskSaveLiteralProperty, value); }
        }

        public bool MaskShowPlaceHolders
        {
            get { return (bool)GetValue(MaskShowPlaceHoldersProperty); }
            set { SetValue(MaskShowPlaceHoldersProperty, value); }
        }

        public bool MaskUseAsDisplayFormat
        {
            get { return (bool)GetValue(MaskUseAsDisplayFormatProperty); }
            set { SetValue(MaskUseAsDisplayFormatProperty, value); }
        }

        public TextWrapping TextWrapping
        {
            get { return (TextWrapping)GetValue(TextWrappingProperty); }
            set { SetValue(TextWrappingProperty, value); }
        }

        public bool AcceptsReturn
        {
            get { return (bool)GetValue(AcceptsReturnProperty); }
            set { SetValue(AcceptsReturnProperty, value); }
        }

        public int MaxLength
        {
            get { return (int)GetValue(MaxLengthProperty); }
            set { SetValue(MaxLengthProperty, value); }
        }

        /// <summary>The text of the editor: the display text of the value; setting it sets the value.</summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public int CaretIndex
        {
            get { return _selectionStart + _selectionLength; }
            set { Select(value, 0); }
        }

        public string SelectedText
        {
            get { return (Text ?? string.Empty).Substring(_selectionStart, _selectionLength); }
        }

        public void Select(int start, int length)
        {
            var text = Text ?? string.Empty;
            _selectionStart = System.Math.Max(0, System.Math.Min(start, text.Length));
            _selectionLength = System.Math.Max(0, System.Math.Min(length, text.Length - _selectionStart));
        }

        public void SelectAll()
        {
            Select(0, (Text ?? string.Empty).Length);
        }

        public void Copy()
        {
            if (_selectionLength > 0)
            {
                System.Windows.Clipboard.SetText(SelectedText);
            }
        }

        public void Cut()
        {
            Copy();
            ReplaceSelection(string.Empty);
        }

        /// <summary>
        /// The clipboard text goes in whole, with no cut at MaxLength, unlike DevExpress's editor,
        /// where no more than MaxLength characters can be entered, pasting included.
        /// </summary>
        public void Paste()
        {
            if (System.Windows.Clipboard.ContainsText())
            {
                ReplaceSelection(System.Windows.Clipboard.GetText());
            }
        }

        /// <summary>Empties the editor.</summary>
        public void Clear()
        {
            EditValue = AllowNullInput ? NullValue : string.Empty;
            Select(0, 0);
        }

        protected override void OnDisplayTextChanged(string displayText)
        {
            base.OnDisplayTextChanged(displayText);

            if (_syncingText)
            {
                return;
            }

            _syncingText = true;
            SetCurrentValue(TextProperty, displayText);
            _syncingText = false;
        }

        private void ReplaceSelection(string replacement)
        {
            var text = Text ?? string.Empty;
            var start = _selectionStart;
            Text = text.Remove(start, _selectionLength).Insert(start, replacement);
            Select(start + replacement.Length, 0);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (TextEditBase)d;

            if (edit._syncingText || edit.IsReadOnly)
            {
                return;
            }

            edit._syncingText = true;
            edit.EditValue = e.NewValue;
            edit._syncingText = false;
        }

        /// <summary>The settings that take the typed text: made by <see cref="CreateTextInputSettings"/>.</summary>
        protected internal TextInputSettingsBase TextInputSettings
        {
            get { return _textInputSettings ?? (_textInputSettings = CreateTextInputSettings()); }
        }

        protected virtual TextInputSettingsBase CreateTextInputSettings()
        {
            if (MaskType != MaskType.None)
            {
                return new TextInputMaskSettings(this);
            }

            return new TextInputSettings(this);
        }

        /// <summary>Typed text goes through the input settings.</summary>
        protected override void OnTextInput(System.Windows.Input.TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            if (IsReadOnly || string.IsNullOrEmpty(e.Text))
            {
                return;
            }

            TextInputSettings.ProcessTextInput(e.Text);

            if (ValidateOnTextInput)
            {
                DoValidate(UpdateEditorSource.TextInput);
            }

            e.Handled = true;
        }

        private static void OnMaskChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((TextEditBase)d)._textInputSettings = null;
        }
    }
}
