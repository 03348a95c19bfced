// Stand-in for DevExpress.XtraTreeList.TreeListOptionsLayout (DevExpress 17.2 WinForms, not served here): settings held for the tree list.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsLayout
    {
        public bool AddNewColumns { get; set; } = true;
    }
}
