// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Editors.ExpressionEditor.ExpressionEditorControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Windows.Controls;
using DevExpress.Data;

namespace DevExpress.Xpf.Editors.ExpressionEditor
{
    /// <summary>
    /// An editor of expressions over the columns of a data source: the expression is the text of
    /// ExpressionMemoEdit. It draws nothing of its own.
    /// </summary>
    public class ExpressionEditorControl : ContentControl
    {
        public ExpressionEditorControl()
        {
            ExpressionMemoEdit = new MemoEdit();
            Content = ExpressionMemoEdit;
        }

        public ExpressionEditorControl(IDataColumnInfo columnInfo) : this()
        {
            ColumnInfo = columnInfo;
        }

        /// <summary>The columns that the expression can name.</summary>
        public IDataColumnInfo ColumnInfo { get; }

        /// <summary>The text editor of the expression.</summary>
        protected MemoEdit ExpressionMemoEdit { get; }

        public string Expression
        {
            get { return ExpressionMemoEdit.Text; }
            set { ExpressionMemoEdit.Text = value; }
        }
    }
}
