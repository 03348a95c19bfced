// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsMenu (DevExpress 17.2 WinForms, not served here): settings held for the view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
    }
}
