// Stand-in for DevExpress.XtraTreeList.TreeListOptionsMenu (DevExpress 17.2 WinForms, not served here): settings held for the tree list.
namespace DevExpress.XtraTreeList
{
    public class TreeListOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }
}
