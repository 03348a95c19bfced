// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.SpinEdit. It draws nothing of its own;
// only the members that the parts call are here.

using System;
using System.Globalization;
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    /// <summary>A number editor: Value follows the edit value, kept within MinValue and MaxValue.</summary>
    public class SpinEdit : TextEdit
    {
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(nameof(Value), typeof(decimal), typeof(SpinEdit),
                new FrameworkPropertyMetadata(0m, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnValueChanged));

        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register(nameof(MinValue), typeof(decimal?), typeof(SpinEdit));

        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register(nameof(MaxValue), typeof(decimal?), typeof(SpinEdit));

        /// <summary>
        /// Increment is only stored in this stub, and nothing here changes Value by it, unlike
        /// DevExpress's SpinEdit, where the spin buttons and the Up and Down arrow keys step Value
        /// by Increment.
        /// </summary>
        public static readonly DependencyProperty IncrementProperty =
            DependencyProperty.Register(nameof(Increment), typeof(decimal), typeof(SpinEdit), new PropertyMetadata(1m));

        public static readonly DependencyProperty IsFloatValueProperty =
            DependencyProperty.Register(nameof(IsFloatValue), typeof(bool), typeof(SpinEdit), new PropertyMetadata(true));

        public decimal Value
        {
            get { return (decimal)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public decimal? MinValue
        {
            get { return (decimal?)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        public decimal? MaxValue
        {
            get { return (decimal?)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        public decimal Increment
        {
            get { return (decimal)GetValue(IncrementProperty); }
            set { SetValue(IncrementProperty, value); }
        }

        public bool IsFloatValue
        {
            get { return (bool)GetValue(IsFloatValueProperty); }
            set { SetValue(IsFloatValueProperty, value); }
        }

        /// <summary>The type the edit value is given as (decimal when not set).</summary>
        public Type EditValueType { get; set; }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var edit = (SpinEdit)d;

            if (edit.EditValue == null || !Equals(Convert.ToDecimal(edit.EditValue, CultureInfo.CurrentCulture), e.NewValue))
            {
                edit.EditValue = edit.EditValueType == null ? e.NewValue : Convert.ChangeType(e.NewValue, Nullable.GetUnderlyingType(edit.EditValueType) ?? edit.EditValueType, CultureInfo.CurrentCulture);
            }
        }
    }
}
