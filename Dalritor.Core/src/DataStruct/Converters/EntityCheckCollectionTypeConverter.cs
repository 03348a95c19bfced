/*
 * Stores a list of validation check items as one flat string and reads it back. Each item becomes
 * five fields joined by "^pSep^" and closed by "^cSep^". Parse splits records first, then fields,
 * and gives each item a numbered caption, so captions are rebuilt on read rather than stored.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;

namespace Dalritor.Core.DataStruct.Converters
{
    public class EntityCheckCollectionTypeConverter
    {
        /// <summary>
        /// The field order is result type, condition, message, all-child-types flag, then child
        /// type list, and Parse reads by the same positions. A null child type list is written as
        /// empty, so it comes back as "" rather than null. Fields must not contain either
        /// separator, or Parse sees extra records or fields.
        /// </summary>
        public static string ConvertTo(IEnumerable<EntityCheckItem> checkItems)
        {
            StringBuilder str = new StringBuilder();
            foreach (EntityCheckItem item in checkItems)
            {
                str.Append(item.ResultType);
                str.Append("^pSep^");
                str.Append(item.Condition);
                str.Append("^pSep^");
                str.Append(item.Message);
                str.Append("^pSep^");
                str.Append(item.UsedForAllChildTypes.ToString());
                str.Append("^pSep^");
                str.Append(item.UsedForChildTypes ?? "");
                str.Append("^cSep^");
            }
            return str.ToString();
        }

        public static IEnumerable<EntityCheckItem> Parse(EntityType entityType, string value)
        {
            // Empty records are dropped, such as the empty tail after the final "^cSep^".
            string[] items = value.Split(new string[] { "^cSep^" }, System.StringSplitOptions.RemoveEmptyEntries);
            var res = new List<EntityCheckItem>();
            int i = 1;
            foreach (var item in items)
            {
                // None keeps empty fields so positions stay fixed. A record with fewer than three
                // fields throws IndexOutOfRangeException at parameters[1] or parameters[2].
                string[] parameters = item.Split(new string[] { "^pSep^" }, System.StringSplitOptions.None);
                var checkItem = new EntityCheckItem
                {
                    EntityType = entityType,
                    ResultType = LocalEnumConverter.Parse<CheckResultType>(parameters[0]),
                    Condition = parameters[1],
                    Message = parameters[2],
                    Caption = string.Format("{0} {1}", Dalritor.Common.Resource.Properties.Resources.EntityValidationConditionsEditor_CheckCaption, i)
                };
                // Only five-field records set the child-type data; records of any other length
                // keep the item's defaults.
                if (parameters.Length == 5)
                {
                    checkItem.UsedForAllChildTypes = bool.Parse(parameters[3]);
                    checkItem.UsedForChildTypes = parameters[4];
                }
                res.Add(checkItem);
                i++;
            }
            return res.ToArray();
        }
    }
}
