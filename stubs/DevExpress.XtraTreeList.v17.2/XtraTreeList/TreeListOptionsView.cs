// Stand-in for DevExpress.XtraTreeList.TreeListOptionsView (DevExpress 17.2 WinForms, not served here): settings held for the tree list.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;

        public bool ShowCheckBoxes { get; set; } = false;
    }
}
