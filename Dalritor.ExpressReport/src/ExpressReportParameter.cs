/*
 * Defines a report parameter: key, name, type name, array flag, default value held in system
 * expression form, and its own TypeData. Both display properties reach through TypeData.Report to
 * the model and expression converter, so Report has to be attached after loading from XML before
 * they are read. ListToString builds a comma list of names, and HasChanges compares every
 * persisted field and then the TypeData.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.ExpressReport.Properties;

namespace Dalritor.ExpressReport
{
    [Serializable]
    [XmlType("ExpressReportParameter")]
    public class ExpressReportParameter : IKeyObject
    {
        public const string NAME_KEY = "Name";
        public const string GROUP_KEY = "Group";

        /// <summary>
        /// TypeName starts as the CLR short name of string; TypeData is created here so it is never
        /// null after construction, though its Report stays unset.
        /// </summary>
        public ExpressReportParameter()
        {
            Key = string.Empty;
            Name = string.Empty;
            TypeName = typeof(string).Name;
            DefaultValue = string.Empty;

            TypeData = new ExpressReportTypeData();
        }

        [Browsable(false)]
        public string Key { get; set; }

        [LocalizedDisplayName("ExpressReport_Name")]
        public string Name { get; set; }

        [Browsable(false)]
        public string TypeName { get; set; }

        [Browsable(false)]
        public bool IsArray { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_TypeName")]
        public string DisplayTypeName
        {
            get
            {
                var type = TypeData.Report.GetModel().GetEntityType(TypeName);
                // An unknown TypeName gives an empty caption even when IsArray is set.
                if (type == null)
                    return string.Empty;

                var str = type.GetCaption();

                // For example, a caption X with IsArray set becomes the localized array word
                // followed by " [X]".
                if (IsArray)
                    str = $"{Resources.Parameter_Array} [{str}]";

                return str;
            }
        }

        [Browsable(false)]
        public string DefaultValue { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_DefaultValue")]
        public string DisplayDefaultValue =>
            TypeData.Report.ExpressionConverter.ExpressionSystemToDisplay(DefaultValue, EntityTypeContext.CreateWithParameters(TypeData.Report.ParametersReportEntityType, TypeData.Report.ParametersReportEntityType), this.GetPropertyExpressionType(TypeData.Report.GetModel()));

        [Browsable(false)]
        public ExpressReportTypeData TypeData { get; set; }

        [Browsable(false)]
        public bool IsVirtual { get; set; }

        [Browsable(false)]
        public bool IsMandatory { get; set; }

        [Browsable(false)]
        [LocalizedDisplayName("ExpressReport_CallFromObject")]
        public bool CallFromObject { get; set; }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Same joining rules as ExpressReportChildType.ListToString, but using Name: null gives
        /// null, empty gives "".
        /// </summary>
        public static string ListToString(IEnumerable<ExpressReportParameter> list)
        {
            if (list == null)
                return null;

            var str = new StringBuilder();
            foreach (var item in list)
            {
                if (str.Length > 0)
                    str.Append(", ");

                str.Append(item.Name);
            }

            return str.ToString();
        }

        /// <summary>
        /// Checks end at the first difference; TypeData must be non-null on both sides, which the
        /// constructor ensures unless it is replaced with null.
        /// </summary>
        public bool HasChanges(ExpressReportParameter originalParameter)
        {
            if (Key != originalParameter.Key)
                return true;
            
            if (Name != originalParameter.Name)
                return true;
            
            if (TypeName != originalParameter.TypeName)
                return true;
            
            if (IsArray != originalParameter.IsArray)
                return true;
            
            if (IsVirtual != originalParameter.IsVirtual)
                return true;
            
            if (IsMandatory != originalParameter.IsMandatory)
                return true;
            
            if (CallFromObject != originalParameter.CallFromObject)
                return true;
            
            if (DefaultValue != originalParameter.DefaultValue)
                return true;

            if (TypeData.HasChanges(originalParameter.TypeData))
                return true;

            return false;
        }
    }
}
