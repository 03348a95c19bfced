// Stand-in for DevExpress.XtraGrid.Views.Grid.RowClickEventArgs (DevExpress 17.2 WinForms, not served here).
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class RowClickEventArgs : MouseEventArgs
    {
        public RowClickEventArgs(MouseEventArgs mouseArgs, GridHitInfo hitInfo)
            : base(mouseArgs.Button, mouseArgs.Clicks, mouseArgs.X, mouseArgs.Y, mouseArgs.Delta)
        {
            HitInfo = hitInfo;
        }

        public GridHitInfo HitInfo { get; }
    }
}
