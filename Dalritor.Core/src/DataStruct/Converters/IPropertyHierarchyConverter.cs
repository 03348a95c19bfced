/*
 * Converts property hierarchies between a string form and a list of PropertyHierarchyData for an
 * entity type, maps a system string to its display form, and mirrors the TypeConverter
 * CanConvertFrom, CanConvertTo and ConvertTo signatures.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace Dalritor.Core.DataStruct.Converters
{
    public interface IPropertyHierarchyConverter
    {
        bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType);
        bool CanConvertTo(ITypeDescriptorContext context, Type destinationType);
        object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType);
        string ConvertToDisplay(string system, EntityType entityType);
        string ToString(List<PropertyHierarchyData> data);
        List<PropertyHierarchyData> FromString(EntityType entityType, string str);
    }
}
