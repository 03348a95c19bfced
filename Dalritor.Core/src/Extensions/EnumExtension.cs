/*
 * Converts enum values to and from the text of their DescriptionAttribute through reflection, and
 * maps the project's SortOrder and the framework's ListSortDirection onto SortDirection through
 * two fixed lookup tables.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ListViews.DxEnums;

namespace Dalritor.Core.Extensions
{
    public static class EnumExtension
    {
        public static string GetDescription(this Enum value)
        {
            // Looks up the public field named by value.ToString() and falls back to that name when
            // the field carries no DescriptionAttribute.
            var attribute = value.GetType()
                .GetField(value.ToString())
                .GetCustomAttribute<DescriptionAttribute>();
            return attribute == null ? value.ToString() : attribute.Description;
        }

        public static bool TryParseDescription<TEnum>(this string value, TEnum defaultValue, out TEnum result) where TEnum : struct
        {
            result = defaultValue;
            // Scans the enum's fields and takes the first whose description equals value by exact,
            // case-sensitive comparison; with no match, result keeps defaultValue and false is
            // returned.
            var field = result.GetType().GetFields()
                .FirstOrDefault(f =>
                {
                    var attribute = f.GetCustomAttribute<DescriptionAttribute>();
                    return attribute != null && attribute.Description == value;
                });
            return field != default(FieldInfo) && Enum.TryParse(field.Name, out result);
        }

        private static readonly Dictionary<SortOrder, SortDirection> _sortOrderToSortDirectionMap = new Dictionary<SortOrder, SortDirection>
        {
            { SortOrder.Ascending, SortDirection.Ascending },
            { SortOrder.Descending, SortDirection.Descending }
        };

        public static SortDirection ToSortDirection(this SortOrder sortOrder)
        {
            // The indexer throws KeyNotFoundException for any value other than the two mapped
            // ones.
            return _sortOrderToSortDirectionMap[sortOrder];
        }

        public static SortOrder ToSortOrder(this SortDirection sortDirection)
        {
            // Reverse lookup by linear search over the same table; First throws
            // InvalidOperationException when sortDirection has no entry.
            return _sortOrderToSortDirectionMap.First(pair => pair.Value == sortDirection).Key;
        }

        private static readonly Dictionary<ListSortDirection, SortDirection> _listSortDirectionToSortDirectionMap = new Dictionary<ListSortDirection, SortDirection>
        {
            { ListSortDirection.Ascending, SortDirection.Ascending },
            { ListSortDirection.Descending, SortDirection.Descending }
        };

        public static SortDirection ToSortDirection(this ListSortDirection sortDirection)
        {
            return _listSortDirectionToSortDirectionMap[sortDirection];
        }
    }
}
