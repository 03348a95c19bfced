/*
 * Turns a value of any type into a scheduler resource. Caption is the value's ToString, and Id is
 * that text escaped through ControlHelper.EscapeControlId. A null value gives EmptyCaption and
 * EmptyId. Value is fixed at construction, so SignalOnCaptionChanged is how Caption gets
 * re-announced.
 */
namespace Dalritor.Toir.Controls.InteractivePlans
{
    public class SchedulerResource2ViewModel<T> : SchedulerBaseResourceViewModel
    {
        public SchedulerResource2ViewModel(T value)
        {
            Value = value;
        }

        public override string Id
        {
            get
            {
                if (Value == null)
                    return EmptyId;

                return Value == null ? null : Dalritor.Wpf.Controls.Controls.Helpers.ControlHelper.EscapeControlId(Value.ToString());
            }
        }

        public override string Caption =>
            Value?.ToString() ?? EmptyCaption;

        public T Value { get; }

        public void SignalOnCaptionChanged()
        {
            this.OnPropertyChanged(nameof(Caption));
        }

    }
}
