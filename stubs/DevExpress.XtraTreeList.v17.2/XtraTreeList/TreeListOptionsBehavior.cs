// Stand-in for DevExpress.XtraTreeList.TreeListOptionsBehavior (DevExpress 17.2 WinForms, not served here): settings held for the tree list.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }
}
