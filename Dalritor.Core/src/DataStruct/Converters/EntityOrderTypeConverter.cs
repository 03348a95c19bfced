/*
 * Turns entity sort rules into text in two forms. The stored form uses property paths and the
 * EntitySortUtils direction text, and the display form uses captions and localized direction
 * names. Both end every rule with ";", so two rules look like "A-x;B-y;".
 */
using System.Collections.Generic;
using System.Text;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.DataStruct.Converters
{

    public class EntityOrderTypeConverter
    {
        /// <summary>
        /// Parses the stored value into rules for the given type with EntitySortUtils, then renders
        /// them for display.
        /// </summary>
        public static string ToString(EntityType entityType, string value)
        {
            return JoinToDisplay(ParseEntityOrderString(entityType, value));
        }

        public static IOrderedDictionary<IProperty, SortDirection> ParseEntityOrderString(EntityType entityType, string value)
        {
            return EntitySortUtils.GetSortRules(entityType, value);
        }


        public static string ToString(IEnumerable<KeyValuePair<IProperty, SortDirection>> propertySortPairs)
        {
            StringBuilder str = new StringBuilder();
            foreach (var pair in propertySortPairs)
            {
                str.Append(pair.Key.Path);
                str.Append("-");
                str.Append(EntitySortUtils.SortDirectionToString(pair.Value));
                str.Append(";");
            }
            return str.ToString();
        }

        /// <summary>
        /// Any direction other than Descending is shown with the ascending text. Rules keep the
        /// order of the ordered dictionary.
        /// </summary>
        private static string JoinToDisplay(IOrderedDictionary<IProperty, SortDirection> propertySortPairs)
        {
            StringBuilder str = new StringBuilder();
            foreach (var pair in propertySortPairs)
            {
                str.Append(pair.Key.Caption);
                str.Append("-");
                str.Append(
                    pair.Value == SortDirection.Descending
                        ? Resources.Sort_DirectionDescending
                        : Resources.Sort_DirectionAscending);
                str.Append(";");
            }
            return str.ToString();
        }

    }


}
