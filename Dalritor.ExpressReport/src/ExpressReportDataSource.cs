/*
 * Describes one report data source by a name, an entity type name and type data, tied to its
 * owning report. DisplayTypeName and DataViews consult the report's model and expression services
 * on every read and cache nothing, so Report must be set first; the parameterless constructor
 * leaves it null. HasChanges compares name and type name, then defers to the type data.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;

namespace Dalritor.ExpressReport
{
  [Serializable]
  [XmlType("ExpressReportDataSource")]
  public class ExpressReportDataSource
  {
    public ExpressReportDataSource()
    {
      this.Name = string.Empty;
      this.TypeName = string.Empty;
      this.TypeData = new ExpressReportTypeData();
    }

    /// <summary>
    /// Chains to the parameterless constructor for the empty defaults, then records the owner.
    /// </summary>
    public ExpressReportDataSource(ExpressReport report)
      : this()
    {
      this.Report = report;
    }

    [LocalizedDisplayName("ExpressReport_Name")]
    public string Name { get; set; }

    [Browsable(false)]
    public string TypeName { get; set; }

    [XmlIgnore]
    [LocalizedDisplayName("ExpressReport_LinkRestrictions")]
    public string Link
    {
      get
      {
        return string.Empty;
      }
    }

    [XmlIgnore]
    [LocalizedDisplayName("ExpressReport_TypeName")]
    public string DisplayTypeName
    {
      get
      {
        EntityType entityType = this.Report.GetModel().GetEntityType(this.TypeName);
        // A type name the model doesn't know yields an empty caption rather than null.
        if (entityType == null)
          return string.Empty;
        return entityType.GetCaption();
      }
    }

    [Browsable(false)]
    public ExpressReportTypeData TypeData { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public List<ExpressReportDataView> DataViews
    {
      get
      {
        // Rebuilt on each access from the current TypeData, so callers see edits without any
        // refresh.
        return ExpressReportDataView.GetDataViews(this.TypeData, this.Report, this.Report.ExpressionParsing, this.Report.ExpressionConverter);
      }
    }

    [XmlIgnore]
    [LocalizedDisplayName("ExpressReport_Recursion")]
    public bool Recursion
    {
      get
      {
        return this.TypeData.Recursion;
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public ExpressReport Report { get; internal set; }

    public override string ToString()
    {
      return this.Name;
    }

    public static string ListToString(IEnumerable<ExpressReportDataSource> list)
    {
      // Null input gives null and an empty sequence gives an empty string; sources named "A" and
      // "B" give "A, B".
      if (list == null)
        return null;
      StringBuilder stringBuilder = new StringBuilder();
      foreach (ExpressReportDataSource reportDataSource in list)
      {
        if (stringBuilder.Length > 0)
          stringBuilder.Append(", ");
        stringBuilder.Append(reportDataSource.Name);
      }
      return stringBuilder.ToString();
    }

    public bool HasChanges(ExpressReportDataSource originalDataSource)
    {
      // A differing name or type name is a change on its own; only when both match is TypeData
      // consulted.
      if (!(this.Name != originalDataSource.Name) && !(this.TypeName != originalDataSource.TypeName))
        return this.TypeData.HasChanges(originalDataSource.TypeData);
      return true;
    }
  }
}
