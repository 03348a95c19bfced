/*
 * Wraps one report parameter so the report wizard can show it as a tree node and as a set of
 * display properties. Most values are computed on each get from the wrapped parameter and the
 * report's model, so they follow the parameter's current state rather than a stored copy. Every
 * parameter node is placed under the fixed "Report" node and is identified by its key. The only
 * state kept here is the CallFromObject flag, which takes effect only while the parameter's
 * property on the report's parameter entity type is a reference type.
 */
using System;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.ExpressReport.Gui.Wpf;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    public class ReportParameterViewModel
        : Dalritor.Wpf.Controls.Core.ViewModelBase
        , IReportTreeNode
    {
        /// <summary>
        /// Backing value for CallFromObject. It keeps its last value even after AllowCallFromObject
        /// becomes false; the getter then hides it.
        /// </summary>
        private bool _callFromObject;

        public ReportParameterViewModel(
            ExpressReportParameter parameter
            , ExpressReport report)
        {
            Report = report;
            Parameter = parameter;
        }

        [System.ComponentModel.Browsable(false)]
        public ExpressReportParameter Parameter { get; }

        [System.ComponentModel.Browsable(false)]
        internal ExpressReport Report { get; }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_Name))]
        public string Name
        {
            get { return Parameter.Name; }
        }

        [System.ComponentModel.Browsable(false)]
        public string TreeName
        {
            // For example, a parameter named "From" shows as the Report_Parameter resource text,
            // then ": From".
            get { return Resources.Report_Parameter + ": " + Name; }
        }

        [System.ComponentModel.Browsable(false)]
        public string TreeId
        {
            // Built from the key, not the name, so key "Start" gives "Parameter_Start". Two
            // parameters with the same key would get the same id.
            get { return "Parameter_" + Parameter.Key; }
        }

        [System.ComponentModel.Browsable(false)]
        public string ParentTreeId
        {
            // All parameter nodes hang under the node whose id is "Report".
            get { return "Report"; }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_Type))]
        public string Type
        {
            get { return Parameter.DisplayTypeName; }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_ChildTypes))]
        public string ChildTypes
        {
            get
            {
                // Simple entity types have no child types to list, so they show an empty string.
                // Otherwise a null TypeData passes null on to ListToString.
                if (Dalritor.Core.DataStruct.Helpers.DalritorEntityTypeHelper.IsSimpleEntityType(Report.GetModel().GetEntityType(Parameter.TypeName)))
                    return string.Empty;

                return ExpressReportChildType.ListToString(Parameter.TypeData?.ChildTypes);
            }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_DefaultValue))]
        public string DefaultValue
        {
            get { return Parameter.DisplayDefaultValue; }
        }

        [System.ComponentModel.Browsable(false)]
        public bool AllowCallFromObject 
        {
            get
            {
                var property = (Dalritor.Core.DataStruct.IEntityPropertyInfo)Report.ParametersReportEntityType.GetProperty(Parameter.Key
                    , true);
                // A missing property, or one without a property type, counts as not allowed.
                return property?.PropertyType?.IsReferenceType ?? false;
            }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_CallFromObject))]
        public bool CallFromObject
        {
            // Reads false whenever calling from an object is not allowed, whatever value is
            // stored.
            get { return AllowCallFromObject ? _callFromObject : false; }
            set
            {
                // Sets made while not allowed are dropped silently, so the stored value stays
                // unchanged.
                if (!AllowCallFromObject)
                    return;

                SetPropertyValue
                    (
                    ref _callFromObject
                    , value
                    , nameof(CallFromObject)
                    );
            }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_IsMandatory))]
        public bool IsMandatory
        {
            get { return Parameter.IsMandatory; }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_Sort))]
        public string Sort
        {
            // Sort entries are rendered against this parameter's object type. A null TypeData
            // passes null on to ListToString.
            get { return ExpressReportSortProperty.ListToString(Parameter.TypeData?.Sort, ObjectType, Report.ExpressionConverter); }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_Filter))]
        public string Filter
        {
            // Converts the stored filter expression to its display form as a boolean expression
            // over the object type, with the report parameters in scope. Unlike Sort, this needs
            // TypeData to be non-null.
            get { return Parameter.TypeData.Report.ExpressionConverter.ExpressionSystemToDisplay(Parameter.TypeData.Filter, Dalritor.Core.DataStruct.EntityFilter.EntityTypeContext.CreateWithParameters(this.ObjectType, Parameter.TypeData.Report.ParametersReportEntityType), Dalritor.Core.DataStruct.Editors.Expressions.ExpressionType.GetBooleanType(Parameter.TypeData.Report.GetModel())); }
        }

        [Dalritor.Core.Common.Attributes.LocalizedDisplayName(typeof(Resources), nameof(Resources.Report_IsArray))]
        public bool IsArray
        {
            get { return Parameter.IsArray; }
        }

        [System.ComponentModel.Browsable(false)]
        public Dalritor.Core.DataStruct.EntityType ObjectType
        {
            // Looked up by TypeName on each get, through TypeData's report rather than Report.
            get { return Parameter.TypeData.Report.GetModel().GetEntityType(Parameter.TypeName); }
        }

        public override string ToString()
        {
            // Uses the tree label so list and tree views show the same text.
            return TreeName;
        }
    }
}
