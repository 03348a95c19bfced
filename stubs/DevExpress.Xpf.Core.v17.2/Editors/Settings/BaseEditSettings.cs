// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.Settings.BaseEditSettings. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors.Helpers;

namespace DevExpress.Xpf.Editors.Settings
{
    /// <summary>
    /// The settings of an editor, as a grid column or a bar item holds them: the values that an
    /// editor made from them (<see cref="CreateEditor"/>) gets through <see cref="AssignToEditCore"/>.
    /// </summary>
    public abstract class BaseEditSettings : FrameworkContentElement
    {
        public static readonly DependencyProperty DisplayTextConverterProperty =
            DependencyProperty.Register(nameof(DisplayTextConverter), typeof(IValueConverter), typeof(BaseEditSettings));

        public static readonly DependencyProperty DisplayFormatProperty =
            DependencyProperty.Register(nameof(DisplayFormat), typeof(string), typeof(BaseEditSettings));

        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register(nameof(HorizontalContentAlignment), typeof(EditSettingsHorizontalAlignment), typeof(BaseEditSettings), new PropertyMetadata(EditSettingsHorizontalAlignment.Default));

        public static readonly DependencyProperty VerticalContentAlignmentProperty =
            DependencyProperty.Register(nameof(VerticalContentAlignment), typeof(VerticalAlignment), typeof(BaseEditSettings), new PropertyMetadata(VerticalAlignment.Center));

        public static readonly DependencyProperty MaxWidthProperty =
            DependencyProperty.Register(nameof(MaxWidth), typeof(double), typeof(BaseEditSettings), new PropertyMetadata(double.PositiveInfinity));

        /// <summary>The handlers kept under keys, for the events that settings raise themselves.</summary>
        protected Dictionary<object, Delegate> Events { get; } = new Dictionary<object, Delegate>();

        public IValueConverter DisplayTextConverter
        {
            get { return (IValueConverter)GetValue(DisplayTextConverterProperty); }
            set { SetValue(DisplayTextConverterProperty, value); }
        }

        public string DisplayFormat
        {
            get { return (string)GetValue(DisplayFormatProperty); }
            set { SetValue(DisplayFormatProperty, value); }
        }

        public EditSettingsHorizontalAlignment HorizontalContentAlignment
        {
            get { return (EditSettingsHorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        public VerticalAlignment VerticalContentAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        public double MaxWidth
        {
            get { return (double)GetValue(MaxWidthProperty); }
            set { SetValue(MaxWidthProperty, value); }
        }

        /// <summary>Makes the editor that these settings are for and gives it the settings.</summary>
        public IBaseEdit CreateEditor()
        {
            // This stub makes an editor only for settings types registered through
            // EditorSettingsProvider.Default.RegisterUserEditor and returns null for any other.
            // DevExpress also makes the editors of its own built-in settings classes.
            var edit = EditorSettingsProvider.Default.CreateEditor(GetType());

            if (edit == null)
            {
                return null;
            }

            var baseEdit = edit as BaseEdit;

            if (baseEdit != null)
            {
                baseEdit.Settings = this;
            }

            AssignToEditCore(edit);
            return edit;
        }

        protected void AddHandler(object key, Delegate handler)
        {
            Delegate existing;
            Events.TryGetValue(key, out existing);
            Events[key] = Delegate.Combine(existing, handler);
        }

        protected void RemoveHandler(object key, Delegate handler)
        {
            Delegate existing;

            if (!Events.TryGetValue(key, out existing))
            {
                return;
            }

            var rest = Delegate.Remove(existing, handler);

            if (rest == null)
            {
                Events.Remove(key);
            }
            else
            {
                Events[key] = rest;
            }
        }

        /// <summary>Runs the action when the property was set on these settings.</summary>
        protected void SetValueFromSettings(DependencyProperty property, Action setAction)
        {
            if (ReadLocalValue(property) != DependencyProperty.UnsetValue || GetBindingExpressionBase(property) != null)
            {
                setAction();
            }
        }

        /// <summary>Gives the settings' values to the editor.</summary>
        protected virtual void AssignToEditCore(IBaseEdit edit)
        {
            var baseEdit = edit as BaseEdit;

            if (baseEdit == null)
            {
                return;
            }

            SetValueFromSettings(DisplayTextConverterProperty, () => baseEdit.DisplayTextConverter = DisplayTextConverter);
            SetValueFromSettings(DisplayFormatProperty, () => baseEdit.DisplayFormatString = DisplayFormat);
            SetValueFromSettings(HorizontalContentAlignmentProperty, () =>
            {
                if (HorizontalContentAlignment != EditSettingsHorizontalAlignment.Default)
                {
                    baseEdit.HorizontalContentAlignment = (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), HorizontalContentAlignment.ToString());
                }
            });
            SetValueFromSettings(VerticalContentAlignmentProperty, () => baseEdit.VerticalContentAlignment = VerticalContentAlignment);
            SetValueFromSettings(MaxWidthProperty, () => baseEdit.MaxWidth = MaxWidth);
        }

        private System.Windows.Data.BindingExpressionBase GetBindingExpressionBase(DependencyProperty property)
        {
            return BindingOperations.GetBindingExpressionBase(this, property);
        }
    }
}
