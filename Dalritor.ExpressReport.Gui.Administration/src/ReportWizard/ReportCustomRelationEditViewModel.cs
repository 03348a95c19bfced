/*
 * Backs the dialog that adds or edits one custom relation between two tables of the report's data
 * set. The constructor fills the table list from the data set and then copies the four values from
 * the relation being edited. Setting a table refills that side's column list and clears a column
 * the table lacks. Validate reports the first problem found in a fixed order, and HasChanges
 * compares with the original relation. GetRelationViewModel builds a new relation from the current
 * values.
 */
using System.Data;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// Edits one custom relation: a parent table and column and a child table and column, chosen
    /// from the tables of the report's data set.
    /// </summary>
    public class ReportCustomRelationEditViewModel : ViewModelBase
    {
        private readonly ExpressReport _report;
        private readonly ExtendedDataSet _dataSet;
        /// <summary>
        /// The relation being edited: its values are the baseline for HasChanges, and it supplies
        /// the name and data sources of the result.
        /// </summary>
        private readonly ExpressReportDataRelation _originalRelation;
        private string _parentTableName;
        private string _parentColumnName;
        private string _childTableName;
        private string _childColumnName;

        public ReportCustomRelationEditViewModel(ReportCustomRelationViewModel relationView, ExpressReport report, ExtendedDataSet dataSet,
            bool isNew, IUIApplicationService uiService)
        {
            _report = report;
            _dataSet = dataSet;
            _originalRelation = relationView.Relation;
            IsNew = isNew;
            UiService = uiService;
            Tables.ReplaceContents(dataSet.Tables.Cast<DataTable>().Select(table => table.TableName));
            ParentTableName = _originalRelation.ParentTableName;
            ParentColumnName = _originalRelation.ParentColumnName;
            ChildTableName = _originalRelation.ChildTableName;
            ChildColumnName = _originalRelation.ChildColumnName;
        }

        public IUIApplicationService UiService { get; }

        public bool IsNew { get; }

        public string Title => IsNew ? Resources.ReportCustomRelationWindow_TitleAdd : Resources.ReportCustomRelationWindow_Title;

        public ObservableList<string> Tables { get; } = new ObservableList<string>();

        public ObservableList<string> ParentColumns { get; } = new ObservableList<string>();

        public ObservableList<string> ChildColumns { get; } = new ObservableList<string>();

        /// <summary>
        /// Choosing a table lists its columns; a column that the new table lacks is cleared.
        /// </summary>
        public string ParentTableName
        {
            get { return _parentTableName; }
            set
            {
                // The column list is refilled from the new table. If the chosen column is not in
                // that table, for example after switching from a table with column Id to one
                // without it, the column is reset to null.
                SetPropertyValue(ref _parentTableName, value, nameof(ParentTableName));
                ParentColumns.ReplaceContents(GetColumnNames(value));
                if (!ParentColumns.Contains(ParentColumnName))
                {
                    ParentColumnName = null;
                }
            }
        }

        public string ParentColumnName
        {
            get { return _parentColumnName; }
            set { SetPropertyValue(ref _parentColumnName, value, nameof(ParentColumnName)); }
        }

        public string ChildTableName
        {
            get { return _childTableName; }
            set
            {
                SetPropertyValue(ref _childTableName, value, nameof(ChildTableName));
                ChildColumns.ReplaceContents(GetColumnNames(value));
                // Same rule as the parent side: the child column is kept only if the new table has
                // a column of that name.
                if (!ChildColumns.Contains(ChildColumnName))
                {
                    ChildColumnName = null;
                }
            }
        }

        public string ChildColumnName
        {
            get { return _childColumnName; }
            set { SetPropertyValue(ref _childColumnName, value, nameof(ChildColumnName)); }
        }

        private string[] GetColumnNames(string tableName)
        {
            // A null, empty or unknown table name gives an empty list instead of indexing a table
            // that is not there.
            return !string.IsNullOrEmpty(tableName) && _dataSet.Tables.Contains(tableName)
                ? _dataSet.Tables[tableName].Columns.Cast<DataColumn>().Select(column => column.ColumnName).ToArray()
                : new string[0];
        }

        /// <summary>
        /// Null when the relation can be added to the data set; otherwise the message for the user.
        /// </summary>
        public string Validate()
        {
            // Only the first failure is reported, in this order: both tables empty, one table
            // empty, the same table on both sides, a missing column, then differing column types.
            if (string.IsNullOrEmpty(ParentTableName) && string.IsNullOrEmpty(ChildTableName))
                return Resources.ExpressReportDataRelationEditorForm_ParentAndChildEmpty;
            if (string.IsNullOrEmpty(ParentTableName))
                return Resources.ExpressReportDataRelationEditorForm_ParentTableEmpty;
            if (string.IsNullOrEmpty(ChildTableName))
                return Resources.ExpressReportDataRelationEditorForm_ChildTableEmpty;
            if (ParentTableName == ChildTableName)
                return Resources.ExpressReportDataRelationEditorForm_ParentAndChildEqual;
            if (string.IsNullOrEmpty(ParentColumnName))
                return Resources.ExpressReportDataRelationEditorForm_ParentColumnEmpty;
            if (string.IsNullOrEmpty(ChildColumnName))
                return Resources.ExpressReportDataRelationEditorForm_CnildColumnEmpty;
            // Types must match exactly, so an Int32 parent column with an Int64 child column is
            // rejected.
            if (_dataSet.Tables[ParentTableName].Columns[ParentColumnName].DataType != _dataSet.Tables[ChildTableName].Columns[ChildColumnName].DataType)
                return Resources.ExpressReportDataRelationEditorForm_ParentAndChildTypeMismatch;
            return null;
        }

        /// <summary>
        /// Compares by value, so switching to another table and back counts as unchanged only if
        /// the columns end up the same again.
        /// </summary>
        public bool HasChanges => ParentTableName != _originalRelation.ParentTableName
            || ParentColumnName != _originalRelation.ParentColumnName
            || ChildTableName != _originalRelation.ChildTableName
            || ChildColumnName != _originalRelation.ChildColumnName;

        /// <summary>
        /// A relation without a name takes the report's next relation name.
        /// </summary>
        public ReportCustomRelationViewModel GetRelationViewModel()
        {
            // The report's index is read and then incremented, so each unnamed relation gets a
            // distinct name. For example, index 3 gives the prefix followed by 3 and leaves 4.
            // Calling this twice for an unnamed relation uses two indexes.
            return new ReportCustomRelationViewModel(new ExpressReportDataRelation
            {
                RelationName = string.IsNullOrEmpty(_originalRelation.RelationName)
                    ? ExtendedDataSet.RELATION_PREFIX + _report.RelationNameIndex++
                    : _originalRelation.RelationName,
                ParentTableName = ParentTableName,
                ParentColumnName = ParentColumnName,
                ChildTableName = ChildTableName,
                ChildColumnName = ChildColumnName,
                DataSources = _originalRelation.DataSources
            });
        }
    }
}
