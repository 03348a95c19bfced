// Stand-in for DevExpress.XtraGrid.Views.Grid.GridOptionsCustomization (DevExpress 17.2 WinForms, not served here): settings held for the view.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridOptionsCustomization
    {
        public bool AllowFilter { get; set; } = true;

        public bool AllowGroup { get; set; } = true;

        public bool AllowSort { get; set; } = true;
    }
}
