/*
 * Classifies a check result as Error, Warning or None; Error and Warning each carry a localized
 * description key and a bold 12-point Arial font attribute, while None is hidden from property
 * browsing by Browsable(false).
 */
using System.Drawing;
using System.ComponentModel;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
    [TypeConverter(typeof(LocalEnumConverter<CheckResultType>))]
    public enum CheckResultType
    {
        [LocalizedDescription("EntityCheckResult_Error", true)]
        [Font("Arial", 12, FontStyle.Bold)]
        Error,

        [LocalizedDescription("EntityCheckResult_Warning", true)]
        [Font("Arial", 12, FontStyle.Bold)]
        Warning,

        [Browsable(false)]
        None
    }
}
