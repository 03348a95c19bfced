// Stand-in for DevExpress.XtraEditors.Mask.MaskProperties (DevExpress 17.2 WinForms, not served here):
// input mask settings held for a text editor (not applied).
namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        public AutoCompleteType AutoComplete { get; set; }

        public bool BeepOnError { get; set; }

        public string EditMask { get; set; }

        public bool IgnoreMaskBlank { get; set; } = true;

        public MaskType MaskType { get; set; }

        public char PlaceHolder { get; set; } = '_';

        public bool SaveLiteral { get; set; } = true;

        public bool ShowPlaceHolders { get; set; } = true;

        public bool UseMaskAsDisplayFormat { get; set; }
    }
}
