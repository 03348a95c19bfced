/*
 * Presents one ExpressReportDataSource as a root node in the report wizard's data-source tree,
 * passing most property reads straight through to the wrapped object. The entity type is resolved
 * from the report model on every read, and the link text is built from that type and the report's
 * parameters. Tree identity comes from the data source name under the fixed parent id "Report".
 */
using System;
using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.ExpressReport.Gui.Administration.Properties;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
  public class ReportDataSourceViewModel : ReportDataSourceBaseViewModel
  {
    public ReportDataSourceViewModel(ExpressReportDataSource dataSource)
    {
      DataSource = dataSource;
    }

    [Browsable(false)]
    public ExpressReportDataSource DataSource { get; set; }

    [Browsable(false)]
    public override object Object
    {
      get { return DataSource; }
    }

    [Browsable(false)]
    public override EntityType ObjectType
    {
      // Resolved on each read from the report's model using the stored type name, with no caching,
      // so a changed TypeName shows up at once.
      get { return DataSource.Report.GetModel().GetEntityType(DataSource.TypeName); }
    }

    [LocalizedDisplayName(typeof(Resources), "Report_Name")]
    public override string Name
    {
      get { return DataSource.Name; }
    }

    [Browsable(false)]
    public override string TreeName
    {
      get { return Resources.Report_DataSource + ": " + Name; }
    }

    [Browsable(false)]
    public override string TreeId
    {
      // Built from the name, e.g. a source named "Orders" gets "DataSource_Orders"; ids stay
      // distinct only while names do.
      get { return "DataSource_" + Name; }
    }

    [Browsable(false)]
    public override string ParentTreeId
    {
      get { return "Report"; }
    }

    [LocalizedDisplayName(typeof(Resources), "Report_LinkConstraint")]
    public override string Link
    {
      get
      {
        // Turns the stored filter from system form into display text, resolving names against this
        // source's entity type together with the report parameter entity type, and typing the
        // expression as boolean.
        return TypeData.Report.ExpressionConverter.ExpressionSystemToDisplay(TypeData.Filter,
          EntityTypeContext.CreateWithParameters(ObjectType, TypeData.Report.ParametersReportEntityType),
          ExpressionType.GetBooleanType(TypeData.Report.GetModel()));
      }
    }

    [Browsable(false)]
    public override bool IsLinkEmpty
    {
      // A root data source always reports a link, even when the filter text is empty.
      get { return false; }
    }

    [Browsable(false)]
    public override ReportDataSourceBaseViewModel Parent
    {
      get { return null; }
    }

    [LocalizedDisplayName(typeof(Resources), "Report_Type")]
    public override string Type
    {
      get { return DataSource.DisplayTypeName; }
    }

    [Browsable(false)]
    public override ExpressReportTypeData TypeData
    {
      get { return DataSource.TypeData; }
    }
  }
}
