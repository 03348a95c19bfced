// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsBehavior (DevExpress 17.2 WinForms, not served here): settings held for the view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
    }
}
