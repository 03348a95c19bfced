/*
 * Defines three resource kinds, each labelled by a localized description looked up by key in the
 * Resources strings.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Toir.Entities.Properties;

namespace Dalritor.Toir.Entities.Models.InteractivePlans
{
    /// <summary>
    /// Members take implicit values 0, 1 and 2 in declaration order, so reordering them changes
    /// their numbers.
    /// </summary>
    public enum ResourceTypeEnum
    {
        [LocalizedDescription(typeof(Resources), nameof(Resources.ResourceTypeEnum_Detail))]
        Detail,

        [LocalizedDescription(typeof(Resources), nameof(Resources.ResourceTypeEnum_Location))]
        Location,

        [LocalizedDescription(typeof(Resources), nameof(Resources.ResourceTypeEnum_ConductPlace))]
        ConductPlace
    }
}
