// Stand-in for DevExpress.XtraTreeList.TreeListOptionsFilter (DevExpress 17.2 WinForms, not served here): settings held for the tree list.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsFilter
    {
        public bool AllowFilterEditor { get; set; } = true;
    }
}
