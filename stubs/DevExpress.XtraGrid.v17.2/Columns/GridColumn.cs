// Stand-in for DevExpress.XtraGrid.Columns.GridColumn (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string FieldName { get; set; }
    }
}
