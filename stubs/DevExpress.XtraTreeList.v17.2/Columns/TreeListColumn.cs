// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumn (DevExpress 17.2 WinForms, not served here).
namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumn
    {
        public TreeListColumn(string fieldName)
        {
            FieldName = fieldName;
        }

        public string FieldName { get; }

        public bool Visible { get; set; }
    }
}
