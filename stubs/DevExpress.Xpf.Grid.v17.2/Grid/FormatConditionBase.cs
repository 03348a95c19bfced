// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.Grid.FormatConditionBase. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace DevExpress.Xpf.Grid
{
    /// <summary>A conditional format of a grid: the field it watches and whether it is on.</summary>
    public abstract class FormatConditionBase : Freezable
    {
        public static readonly DependencyProperty FieldNameProperty =
            DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(FormatConditionBase));

        public static readonly DependencyProperty ExpressionProperty =
            DependencyProperty.Register(nameof(Expression), typeof(string), typeof(FormatConditionBase));

        public static readonly DependencyProperty IsEnabledProperty =
            DependencyProperty.Register(nameof(IsEnabled), typeof(bool), typeof(FormatConditionBase), new PropertyMetadata(true));

        public static readonly DependencyProperty PredefinedFormatNameProperty =
            DependencyProperty.Register(nameof(PredefinedFormatName), typeof(string), typeof(FormatConditionBase));

        public static readonly DependencyProperty ApplyToRowProperty =
            DependencyProperty.Register(nameof(ApplyToRow), typeof(bool), typeof(FormatConditionBase));

        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }

        public string Expression
        {
            get { return (string)GetValue(ExpressionProperty); }
            set { SetValue(ExpressionProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public string PredefinedFormatName
        {
            get { return (string)GetValue(PredefinedFormatNameProperty); }
            set { SetValue(PredefinedFormatNameProperty, value); }
        }

        public bool ApplyToRow
        {
            get { return (bool)GetValue(ApplyToRowProperty); }
            set { SetValue(ApplyToRowProperty, value); }
        }
    }
}
