// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsView (DevExpress 17.2 WinForms, not served here): settings held for the view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsView
    {
        public bool ShowGroupPanel { get; set; } = true;

        public bool ShowColumnHeaders { get; set; } = true;
    }
}
