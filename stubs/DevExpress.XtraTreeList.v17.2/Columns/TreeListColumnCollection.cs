// Stand-in for DevExpress.XtraTreeList.Columns.TreeListColumnCollection (DevExpress 17.2 WinForms, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraTreeList.Columns
{
    public class TreeListColumnCollection : Collection<TreeListColumn>
    {
        /// <summary>Adds a hidden column bound to the given field and returns it.</summary>
        public TreeListColumn AddField(string fieldName)
        {
            var column = new TreeListColumn(fieldName);
            Add(column);
            return column;
        }
    }
}
