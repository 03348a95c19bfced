/*
 * Tree node for an array property of a data source or of another node. It wraps the property and
 * its parent node. Its name and type data come from the property, its entity type from the
 * property's resolved info, and its tree identity from the parent's identity.
 */
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.ExpressReport.Gui.Administration.Properties;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    /// <summary>
    /// Node of an array property of a data source (or of another node): its rows form a child table.
    /// </summary>
    public class ReportDataSourceArrayViewModel : ReportDataSourceBaseViewModel
    {
        /// <summary>
        /// The parent node, set once; TreeId, ParentTreeId and Parent all read it.
        /// </summary>
        private readonly ReportDataSourceBaseViewModel _parent;

        public ReportDataSourceArrayViewModel(ExpressReportCommonProperty property, ReportDataSourceBaseViewModel parent)
        {
            Property = property;
            _parent = parent;
        }

        [Browsable(false)]
        public ExpressReportCommonProperty Property { get; }

        [Browsable(false)]
        public override object Object => Property;

        /// <summary>
        /// The property is found by Key on the data source's own entity type
        /// (DataSourceEntityTypes.This), and the final property info gives the data type of its
        /// rows.
        /// </summary>
        [Browsable(false)]
        public override EntityType ObjectType => new CombinedEntityPropertyInfo(Property.DataSourceEntityTypes.This, Property.Key).GetFinalPropertyInfo().GetDataType();

        [LocalizedDisplayName(typeof(Resources), "Report_Name")]
        public override string Name => Property.Name;

        [Browsable(false)]
        public override string TreeName => Resources.ReportWizard_Array + ": " + Name;

        /// <summary>
        /// The parent's TreeId, "_Array_" and the property's key: parent "Source1" with key "Lines"
        /// gives "Source1_Array_Lines".
        /// </summary>
        [Browsable(false)]
        public override string TreeId => _parent.TreeId + "_Array_" + Property.Key;

        /// <summary>
        /// Equal to the parent's TreeId, the same prefix this node's TreeId is built from.
        /// </summary>
        [Browsable(false)]
        public override string ParentTreeId => _parent.TreeId;

        [LocalizedDisplayName(typeof(Resources), "Report_Link")]
        public override string Link => Resources.Report_Array;

        /// <summary>
        /// The array property itself links its rows to the owner row.
        /// </summary>
        [Browsable(false)]
        public override bool IsLinkEmpty => false;

        [Browsable(false)]
        public override ReportDataSourceBaseViewModel Parent => _parent;

        /// <summary>
        /// Null when ObjectType is null, so the node then shows no type caption.
        /// </summary>
        [LocalizedDisplayName(typeof(Resources), "Report_Type")]
        public override string Type => ObjectType?.GetCaption();

        [Browsable(false)]
        public override ExpressReportTypeData TypeData => Property.TypeData;
    }
}
