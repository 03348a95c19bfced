// Stand-in for Infragistics.Win.ValueListItem (Infragistics WinForms, not served here):
// an item of a list editor: the value it stands for and the text shown for it.
namespace Infragistics.Win
{
    public class ValueListItem
    {
        private string _displayText;

        public ValueListItem()
        {
        }

        public ValueListItem(object dataValue)
        {
            DataValue = dataValue;
        }

        public object DataValue { get; set; }

        /// <summary>The shown text; the value's own text when none was set.</summary>
        public string DisplayText
        {
            get => _displayText ?? DataValue?.ToString() ?? string.Empty;
            set => _displayText = value;
        }

        public Appearance Appearance { get; } = new Appearance();

        /// <summary>Set by designer code so that resources are applied to the item.</summary>
        public string ForceApplyResources { get; set; }

        public override string ToString()
        {
            return DisplayText;
        }
    }
}
