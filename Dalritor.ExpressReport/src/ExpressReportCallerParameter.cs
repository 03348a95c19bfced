/*
 * Holds one caller parameter of an express report: the persisted key and call flag, plus a live
 * link to its parameter definition. The definition in Parameter is not written to XML, so after
 * loading the display properties show empty text until the owner attaches it again. HasChanges
 * compares only the persisted fields.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Dalritor.Core.Common.Attributes;

namespace Dalritor.ExpressReport
{
	[Serializable]
	[XmlType("ExpressReportCallerParameter")]
	public class ExpressReportCallerParameter
    {
        public ExpressReportCallerParameter()
        {
            ParameterKey = string.Empty;
        }
		
        [Browsable(false)]
        public string ParameterKey { get; set; }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_ParameterName")]
        public string DisplayParameterName
        {
            get
            {
                // Empty text rather than an exception when the definition has not been attached
                // yet.
                if (Parameter == null)
                    return string.Empty;

                return Parameter.Name;
            }
        }

        [XmlIgnore]
        [LocalizedDisplayName("ExpressReport_TypeName")]
        public string DisplayTypeName
        {
            get
            {
                if (Parameter == null)
                    return string.Empty;

                return Parameter.DisplayTypeName;
            }
        }

        [LocalizedDisplayName("ExpressReport_CallFromObject")]
        public bool CallFromObject { get; set; }

		[XmlIgnore]
		[Browsable(false)]
		public ExpressReportParameter Parameter { get; set; }

		/// <summary>
		/// Only ParameterKey and CallFromObject decide the result, so a different attached
		/// Parameter with the same key is not a change; originalCaller must not be null.
		/// </summary>
		public bool HasChanges(ExpressReportCallerParameter originalCaller)
        {
            if (ParameterKey != originalCaller.ParameterKey)
                return true;

            if (CallFromObject != originalCaller.CallFromObject)
                return true;

            return false;
        }
    }
}
