// Stand-in for DevExpress.Utils.Serializing.XtraSerializablePropertyAttribute (DevExpress 17.2, not served here):
// marks a property that the layout/report serializer saves.
using System;

namespace DevExpress.Utils.Serializing
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class XtraSerializablePropertyAttribute : Attribute
    {
    }
}
