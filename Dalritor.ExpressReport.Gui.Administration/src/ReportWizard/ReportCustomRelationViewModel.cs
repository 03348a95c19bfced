using Dalritor.Wpf.Controls.Core;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// A row of the custom relations list.
    /// </summary>
    public class ReportCustomRelationViewModel : ViewModelBase
    {
        public ReportCustomRelationViewModel(ExpressReportDataRelation relation)
        {
            Relation = relation;
        }

        public ExpressReportDataRelation Relation { get; }

        /// <summary>
        /// The caption the data set gives the relation: child table and column, then parent table and
        /// column.
        /// </summary>
        public string Name => string.Format(Dalritor.ExpressReport.Properties.Resources.RelationCustom,
            Relation.ChildTableName, Relation.ChildColumnName, Relation.ParentTableName, Relation.ParentColumnName);
    }
}
