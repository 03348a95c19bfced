// Stand-in for DevExpress.XtraGrid GridHitInfo (DevExpress 17.2 WinForms, not served here):
// what a click hit in the view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridHitInfo
    {
        public GridHitInfo(int rowHandle, bool inRowCell)
        {
            RowHandle = rowHandle;
            InRowCell = inRowCell;
        }

        public int RowHandle { get; }

        public bool InRowCell { get; }
    }
}
