// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.DateEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A date editor: DateTime follows the edit value.</summary>
    public class DateEdit : PopupBaseEdit
    {
        public static readonly DependencyProperty DateTimeProperty =
            DependencyProperty.Register(nameof(DateTime), typeof(DateTime), typeof(DateEdit),
                new FrameworkPropertyMetadata(DateTime.MinValue, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnDateTimeChanged));

        /// <summary>
        /// No date is held between MinValue and MaxValue in this stub, unlike DevExpress, where
        /// these limits bound the dates the editor accepts.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(DateTime?), typeof(DateEdit));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(DateTime?), typeof(DateEdit));

        public DateTime DateTime
        {
            get { return (DateTime)GetValue(DateTimeProperty); }
            set { SetValue(DateTimeProperty, value); }
        }

        public DateTime? MinValue
        {
            get { return (DateTime?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public DateTime? MaxValue
        {
            get { return (DateTime?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        protected override void OnEditValueChanged(object oldValue, object newValue)
        {
            if (newValue is DateTime && !Equals(DateTime, newValue))
            {
                DateTime = (DateTime)newValue;
            }

            base.OnEditValueChanged(oldValue, newValue);
        }

        protected override Settings.BaseEditSettings CreateEditorSettings()
        {
            return new Settings.DateEditSettings();
        }

        private static void OnDateTimeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (DateEdit)d;

            if (!Equals(edit.EditValue, e.NewValue))
            {
                edit.EditValue = e.NewValue;
            }
        }
    }
}
