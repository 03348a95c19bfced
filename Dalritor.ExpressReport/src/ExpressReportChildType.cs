/*
 * Names one child entity type of a report by TypeName, which also serves as its key. Captions come
 * from Model, which is not serialized and must be set before DisplayTypeName, ToString or
 * ListToString are read.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.ExpressReport
{
    [Serializable]
    [XmlType("ExpressReportChildType")]
    public class ExpressReportChildType : IKeyObject
    {
        public ExpressReportChildType()
        {
            TypeName = string.Empty;
        }

        public string TypeName { get; set; }
        
        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_TypeName")]
        public string DisplayTypeName
        {
            get
            {
                var type = Model.GetEntityType(TypeName);
                return type == null ? string.Empty : type.GetCaption();
            }
        }

        [XmlIgnore]
        public string Key => TypeName;

        public override string ToString()
        {
            return DisplayTypeName;
        }

        [XmlIgnore]
        [Browsable(false)]
        public IModel Model { get; set; }

        /// <summary>
        /// Joins captions with ", ": a null list gives null, an empty list gives an empty string,
        /// and captions A and B give "A, B"; an unresolved type adds empty text, so A plus an
        /// unknown type gives "A, ".
        /// </summary>
        public static string ListToString(List<ExpressReportChildType> list)
        {
            if (list == null)
                return null;

            var str = new StringBuilder();
            foreach (var item in list)
            {
                if (str.Length > 0)
                    str.Append(", ");
                
                str.Append(item.DisplayTypeName);
            }

            return str.ToString();
        }

        /// <summary>
        /// Only TypeName is compared, matching the Key used for pairing in
        /// ExpressReportTypeData.HasChanges.
        /// </summary>
        public bool HasChanges(ExpressReportChildType originalChildType)
        {
            if (TypeName != originalChildType.TypeName)
                return true;

            return false;
        }
    }
}
