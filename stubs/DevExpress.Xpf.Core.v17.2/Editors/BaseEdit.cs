// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.BaseEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Editors.Validation;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors
{
    /// <summary>
    /// The base of the editors. It keeps the edit value and its display text, raises the value
    /// events and runs validation (<see cref="DoValidate"/>); it draws nothing.
    /// </summary>
    public abstract class BaseEdit : Control, IBaseEdit
    {
        public static readonly DependencyProperty EditValueProperty =
            DependencyProperty.Register(nameof(EditValue), typeof(object), typeof(BaseEdit),
                new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnEditValueChanged, CoerceEditValue));

        /// <summary>
        /// This stub has no text input or border of its own, so IsReadOnly, AllowNullInput,
        /// ShowBorder, ValidateOnTextInput and InvalidValueBehavior are only stored and change
        /// nothing. In DevExpress they govern editing by the user, the border and what happens to
        /// an invalid entry.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(BaseEdit));

        public static readonly DependencyProperty DisplayTextConverterProperty =
            DependencyProperty.Register(nameof(DisplayTextConverter), typeof(IValueConverter), typeof(BaseEdit), new PropertyMetadata(null, OnDisplayPropertyChanged));

        public static readonly DependencyProperty DisplayFormatStringProperty =
            DependencyProperty.Register(nameof(DisplayFormatString), typeof(string), typeof(BaseEdit), new PropertyMetadata(null, OnDisplayPropertyChanged));

        public static readonly DependencyProperty NullTextProperty =
            DependencyProperty.Register(nameof(NullText), typeof(string), typeof(BaseEdit), new PropertyMetadata(null, OnDisplayPropertyChanged));

        public static readonly DependencyProperty NullValueProperty =
            DependencyProperty.Register(nameof(NullValue), typeof(object), typeof(BaseEdit));

        public static readonly DependencyProperty AllowNullInputProperty =
            DependencyProperty.Register(nameof(AllowNullInput), typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        public static readonly DependencyProperty ShowBorderProperty =
            DependencyProperty.Register(nameof(ShowBorder), typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        public static readonly DependencyProperty ValidateOnTextInputProperty =
            DependencyProperty.Register(nameof(ValidateOnTextInput), typeof(bool), typeof(BaseEdit), new PropertyMetadata(true));

        /// <summary>
        /// OnDisplayTemplateChanged and OnEditTemplateChanged are empty here, so setting either
        /// template shows nothing. A DevExpress editor shows its display template and switches to
        /// the edit template when editing starts.
        /// </summary>
        public static readonly DependencyProperty DisplayTemplateProperty =
            DependencyProperty.Register(nameof(DisplayTemplate), typeof(ControlTemplate), typeof(BaseEdit), new PropertyMetadata(null, (d, e) => ((BaseEdit)d).OnDisplayTemplateChanged((ControlTemplate)e.NewValue)));

        public static readonly DependencyProperty EditTemplateProperty =
            DependencyProperty.Register(nameof(EditTemplate), typeof(ControlTemplate), typeof(BaseEdit), new PropertyMetadata(null, (d, e) => ((BaseEdit)d).OnEditTemplateChanged((ControlTemplate)e.NewValue)));

        public static readonly DependencyProperty InvalidValueBehaviorProperty =
            DependencyProperty.Register(nameof(InvalidValueBehavior), typeof(InvalidValueBehavior), typeof(BaseEdit), new PropertyMetadata(InvalidValueBehavior.WaitForValidValue));

        private static readonly DependencyPropertyKey DisplayTextPropertyKey =
            DependencyProperty.RegisterReadOnly(nameof(DisplayText), typeof(string), typeof(BaseEdit), new PropertyMetadata(null));

        public static readonly DependencyProperty DisplayTextProperty = DisplayTextPropertyKey.DependencyProperty;

        public static readonly RoutedEvent EditValueChangedEvent =
            EventManager.RegisterRoutedEvent(nameof(EditValueChanged), RoutingStrategy.Direct, typeof(EditValueChangedEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent EditValueChangingEvent =
            EventManager.RegisterRoutedEvent(nameof(EditValueChanging), RoutingStrategy.Direct, typeof(EditValueChangingEventHandler), typeof(BaseEdit));

        public static readonly RoutedEvent ValidateEvent =
            EventManager.RegisterRoutedEvent(nameof(Validate), RoutingStrategy.Direct, typeof(ValidationEventHandler), typeof(BaseEdit));

        private BaseEditSettings _settings;

        protected BaseEdit()
        {
            UpdateDisplayText();
        }

        public object EditValue
        {
            get { return GetValue(EditValueProperty); }
            set { SetValue(EditValueProperty, value); }
        }

        public bool IsReadOnly
        {
            get { return (bool)GetValue(IsReadOnlyProperty); }
            set { SetValue(IsReadOnlyProperty, value); }
        }

        /// <summary>Turns the edit value into the shown text (ConvertBack is not used).</summary>
        public IValueConverter DisplayTextConverter
        {
            get { return (IValueConverter)GetValue(DisplayTextConverterProperty); }
            set { SetValue(DisplayTextConverterProperty, value); }
        }

        public string DisplayFormatString
        {
            get { return (string)GetValue(DisplayFormatStringProperty); }
            set { SetValue(DisplayFormatStringProperty, value); }
        }

        public string NullText
        {
            get { return (string)GetValue(NullTextProperty); }
            set { SetValue(NullTextProperty, value); }
        }

        /// <summary>The value that stands for "no value": an edit value equal to it shows as NullText.</summary>
        public object NullValue
        {
            get { return GetValue(NullValueProperty); }
            set { SetValue(NullValueProperty, value); }
        }

        public bool AllowNullInput
        {
            get { return (bool)GetValue(AllowNullInputProperty); }
            set { SetValue(AllowNullInputProperty, value); }
        }

        public bool ShowBorder
        {
            get { return (bool)GetValue(ShowBorderProperty); }
            set { SetValue(ShowBorderProperty, value); }
        }

        public bool ValidateOnTextInput
        {
            get { return (bool)GetValue(ValidateOnTextInputProperty); }
            set { SetValue(ValidateOnTextInputProperty, value); }
        }

        /// <summary>The template shown while the value is not edited.</summary>
        public ControlTemplate DisplayTemplate
        {
            get { return (ControlTemplate)GetValue(DisplayTemplateProperty); }
            set { SetValue(DisplayTemplateProperty, value); }
        }

        /// <summary>The template shown while the value is edited.</summary>
        public ControlTemplate EditTemplate
        {
            get { return (ControlTemplate)GetValue(EditTemplateProperty); }
            set { SetValue(EditTemplateProperty, value); }
        }

        public InvalidValueBehavior InvalidValueBehavior
        {
            get { return (InvalidValueBehavior)GetValue(InvalidValueBehaviorProperty); }
            set { SetValue(InvalidValueBehaviorProperty, value); }
        }

        public string DisplayText
        {
            get { return (string)GetValue(DisplayTextProperty); }
        }

        /// <summary>The settings that made this editor, or its own default settings.</summary>
        protected internal BaseEditSettings Settings
        {
            get
            {
                if (_settings == null)
                {
                    _settings = EditorSettingsProvider.Default.CreateEditorSettings(GetType()) ?? CreateEditorSettings();
                }

                return _settings;
            }

            internal set { _settings = value; }
        }

        public event EditValueChangedEventHandler EditValueChanged
        {
            add { AddHandler(EditValueChangedEvent, value); }
            remove { RemoveHandler(EditValueChangedEvent, value); }
        }

        public event EditValueChangingEventHandler EditValueChanging
        {
            add { AddHandler(EditValueChangingEvent, value); }
            remove { RemoveHandler(EditValueChangingEvent, value); }
        }

        public event ValidationEventHandler Validate
        {
            add { AddHandler(ValidateEvent, value); }
            remove { RemoveHandler(ValidateEvent, value); }
        }

        /// <summary>The editor that holds the element (for a button, the editor it belongs to), or null.</summary>
        public static BaseEdit GetOwnerEdit(DependencyObject element)
        {
            for (var current = element; current != null; current = LogicalTreeHelper.GetParent(current) ?? (current is System.Windows.Media.Visual ? System.Windows.Media.VisualTreeHelper.GetParent(current) : null))
            {
                var edit = current as BaseEdit;

                if (edit != null)
                {
                    return edit;
                }
            }

            return null;
        }

        /// <summary>Checks the edit value through the Validate handlers; true when none of them found it wrong.</summary>
        public bool DoValidate()
        {
            return DoValidate(UpdateEditorSource.DoValidate);
        }

        /// <summary>True when the last validation found the value wrong.</summary>
        internal bool HasError { get; private set; }

        protected internal bool DoValidate(UpdateEditorSource updateSource)
        {
            var e = new ValidationEventArgs(EditValue, updateSource) { RoutedEvent = ValidateEvent, Source = this };
            RaiseEvent(e);

            if (HasError != !e.IsValid)
            {
                HasError = !e.IsValid;
                ValidationService.OnEditorValidated(this);
            }

            return e.IsValid;
        }

        protected virtual BaseEditSettings CreateEditorSettings()
        {
            return null;
        }

        protected virtual void OnEditValueChanged(object oldValue, object newValue)
        {
            UpdateDisplayText();
            RaiseEvent(new EditValueChangedEventArgs(oldValue, newValue) { RoutedEvent = EditValueChangedEvent, Source = this });
        }

        protected virtual void OnDisplayTextChanged(string displayText)
        {
        }

        protected virtual void OnDisplayTemplateChanged(ControlTemplate template)
        {
        }

        protected virtual void OnEditTemplateChanged(ControlTemplate template)
        {
        }

        /// <summary>Gives the text that the value is shown as.</summary>
        protected virtual string GetDisplayText(object editValue)
        {
            if (editValue == null || Equals(editValue, NullValue))
            {
                if (NullText != null)
                {
                    return NullText;
                }
            }

            var converter = DisplayTextConverter;

            if (converter != null)
            {
                return Convert.ToString(converter.Convert(editValue, typeof(string), null, CultureInfo.CurrentCulture));
            }

            if (!string.IsNullOrEmpty(DisplayFormatString))
            {
                return string.Format(CultureInfo.CurrentCulture, DisplayFormatString.Contains("{") ? DisplayFormatString : "{0:" + DisplayFormatString + "}", editValue);
            }

            return editValue == null ? string.Empty : Convert.ToString(editValue, CultureInfo.CurrentCulture);
        }

        protected internal void UpdateDisplayText()
        {
            var text = GetDisplayText(EditValue);

            if (text == DisplayText)
            {
                return;
            }

            SetValue(DisplayTextPropertyKey, text);
            OnDisplayTextChanged(text);
        }

        private static object CoerceEditValue(DependencyObject d, object value)
        {
            var edit = (BaseEdit)d;
            var e = new EditValueChangingEventArgs(edit.EditValue, value) { RoutedEvent = EditValueChangingEvent, Source = edit };
            edit.RaiseEvent(e);
            return e.IsCancel ? edit.EditValue : value;
        }

        private static void OnEditValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseEdit)d).OnEditValueChanged(e.OldValue, e.NewValue);
        }

        private static void OnDisplayPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((BaseEdit)d).UpdateDisplayText();
        }
    }
}
