/*
 * Holds the definition of an express report: its name, group, parameters, data sources, relations,
 * callers, layout and generation options, plus the expression and entity services it was built
 * with. The constructor stores the services, fills every list and string with empty defaults and
 * asks the report creator for an entity type built from the parameter list. FakeReportEntity is
 * later built from that type on first read and cached. HasChanges compares this definition with
 * another one field by field and then item by item.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.ExpressReport
{
  [Serializable]
  [XmlType("ExpressReport")]
  public class ExpressReport
  {
    /// <summary>
    /// Report creator used both for the parameter entity type (in the constructor and
    /// RefreshParametersEntityType) and for the lazily built FakeReportEntity.
    /// </summary>
    private readonly IExpressReportCreator _expressReportUtils;
    /// <summary>
    /// Cache behind FakeReportEntity; stays null until that property is first read.
    /// </summary>
    private FakeReportEntity _fakeReportEntity;

    [XmlIgnore]
    [Browsable(false)]
    public IEntityManager EntityManager { get; }

    [XmlIgnore]
    [Browsable(false)]
    public IExpressionEvaluator ExpressionEvaluator { get; }

    [XmlIgnore]
    [Browsable(false)]
    public IExpressionParsing ExpressionParsing { get; }

    [XmlIgnore]
    [Browsable(false)]
    public IExpressionConverter ExpressionConverter { get; }

    public ExpressReport(
      IEntityManager entityManager, 
      IExpressionEvaluator expressionEvaluator, 
      IExpressionParsing expressionParsing, 
      IExpressReportCreator expressReportUtils, 
      IExpressionConverter expressionConverter,
      IEntityIcon defaultIcon,
      IUniqueIdentifier reportId = null)
    {
      this._expressReportUtils = expressReportUtils;
      this.EntityManager = entityManager;
      this.ExpressionEvaluator = expressionEvaluator;
      this.ExpressionParsing = expressionParsing;
      this.ExpressionConverter = expressionConverter;
      
      this.Name = string.Empty;
      this.Group = string.Empty;
      this.Parameters = new List<ExpressReportParameter>();
      this.CustomParametersFormWpf = string.Empty;
      this.UseCustomParametersForm = false;
      this.DataSources = new List<ExpressReportDataSource>();
      this.DataRelations = new List<ExpressReportDataRelation>();
      this.Callers = new List<ExpressReportCallerParameter>();
      this.Icon = defaultIcon;
      this.ReportLayout = string.Empty;
      // Built from the list created just above, so at this point the type reflects no parameters;
      // RefreshParametersEntityType rebuilds it once Parameters is filled.
      this.ParametersReportEntityType = expressReportUtils.CreateFakeEntityType(Parameters, reportId);
      this.PreviewOnGeneration = true;
      this.DocumentName = "Name";
      this.RelationNameIndex = 1;
    }

    [XmlIgnore]
    [LocalizedDisplayName("ExpressReport_Name")]
    public string Name { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public Guid UID { get; set; }

    [Browsable(false)]
    public string Group { get; set; }

    [XmlIgnore]
    [LocalizedDisplayName("ExpressReport_Group")]
    public string DisplayGroup
    {
      get
      {
        // A null or empty Group shows as the localized unknown-group text, while Group itself
        // keeps its stored value.
        if (!string.IsNullOrEmpty(this.Group))
          return this.Group;
        return Resources.UnknownGroup;
      }
    }

    [Browsable(false)]
    public List<ExpressReportParameter> Parameters { get; set; }

    [Browsable(false)]
    public string CustomParametersFormWpf { get; set; }

    [Browsable(false)]
    public bool UseCustomParametersForm { get; set; }

    [Browsable(false)]
    public List<ExpressReportDataSource> DataSources { get; set; }

    [Browsable(false)]
    public List<ExpressReportDataRelation> DataRelations { get; set; }

    [LocalizedDisplayName("ExpressReport_FromObject")]
    public bool CallFromObject { get; set; }

    [LocalizedDisplayName("ExpressReport_FromMenu")]
    public bool CallFromMenu { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public List<ExpressReportCallerParameter> Callers { get; set; }

    [LocalizedDisplayName("ExpressReport_Preview")]
    public bool PreviewOnGeneration { get; set; }

    [Browsable(false)]
    public string DocumentName { get; set; }

    [Browsable(false)]
    [LocalizedDisplayName("ExpressReport_Icon")]
    public IEntityIcon Icon { get; set; }

    [Browsable(false)]
    public string ReportLayout { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public FakeReportEntityType ParametersReportEntityType { get; set; }

    [XmlIgnore]
    [Browsable(false)]
    public FakeReportEntity FakeReportEntity
    {
      get
      {
        // Created once from the current type, name and group and then reused; later changes to
        // those values, or a call to RefreshParametersEntityType, do not replace the cached
        // entity.
        return this._fakeReportEntity ?? (this._fakeReportEntity = this._expressReportUtils.CreateFakeEntity(this.ParametersReportEntityType, this.Name, this.Group));
      }
    }

    [XmlIgnore]
    [Browsable(false)]
    public int RelationNameIndex { get; set; }

    public void RefreshParametersEntityType(IUniqueIdentifier reportId = null)
    {
      // Replaces only the type; FakeReportEntity keeps whatever entity it has already cached.
      this.ParametersReportEntityType = this._expressReportUtils.CreateFakeEntityType(this.Parameters, reportId);
    }

    public IModel GetModel()
    {
      return this.ExpressionEvaluator.GetModel();
    }

    public override string ToString()
    {
      return this.Name;
    }

    public bool HasChanges(ExpressReport originalReport)
    {
      // Scalar settings come first; the icon is compared by Id, so two null icons count as equal
      // and a null icon against a non-null one counts as a change. UID, RelationNameIndex and the
      // entity type are not compared.
      if (this.Name != originalReport.Name || this.Group != originalReport.Group || (this.CustomParametersFormWpf != originalReport.CustomParametersFormWpf || this.UseCustomParametersForm != originalReport.UseCustomParametersForm || this.CallFromObject != originalReport.CallFromObject || this.CallFromMenu != originalReport.CallFromMenu || this.PreviewOnGeneration != originalReport.PreviewOnGeneration || this.DocumentName != originalReport.DocumentName || this.Icon?.Id != originalReport.Icon?.Id))
        return true;
      // The count checks must come before the item comparisons below, which index the original
      // lists by position and would go out of range on a longer current list.
      if (this.ReportLayout != originalReport.ReportLayout || this.Parameters.Count != originalReport.Parameters.Count || this.DataSources.Count != originalReport.DataSources.Count || (this.DataRelations.Count != originalReport.DataRelations.Count || this.Callers.Count != originalReport.Callers.Count))
        return true;
      // Items are matched by position, so the same items in a different order report a change; for
      // example, after swapping two parameters each one is compared with the other's original.
      if (this.Parameters.Where((t, i) => t.HasChanges(originalReport.Parameters[i])).Any() || this.DataSources.Where((t, i) => t.HasChanges(originalReport.DataSources[i])).Any() || (this.DataRelations.Where((t, i) => t.HasChanges(originalReport.DataRelations[i])).Any() || this.Callers.Where((t, i) => t.HasChanges(originalReport.Callers[i])).Any()))
        return true;
      return false;
    }
  }
}
