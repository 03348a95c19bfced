/*
 * Converts between entity type index definitions and a flat system string, and renders that string
 * as captions. Each index record lists property names, each followed by "^pSep^". Then come
 * "^rSep^" and the violation text, optionally "^rSep^" and a filter, and finally "^cSep^".
 * GetSystemText writes this form, while GetIndexes and GetDisplayText read it back against the
 * type's properties and drop names the type does not resolve.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct.Converters
{
    public class EntityPropertyListsConverter
    {
        /// <summary>
        /// Only the part before the first "^rSep^" is read, so violation text and filter never
        /// show. Captions within one index are joined with "," and indexes with ";". Example:
        /// "A^pSep^B^pSep^^rSep^dup^cSep^" gives "CaptionA,CaptionB".
        /// </summary>
        public static string GetDisplayText(EntityType type, string systemText)
        {
            if (systemText == null)
                return null;

            StringBuilder str = new StringBuilder();
            string[] value = systemText.Split(new string[] { "^cSep^" }, System.StringSplitOptions.RemoveEmptyEntries);
            bool firstFlag = true;
            foreach (string param in value)
            {
                // The ";" is added for every record even when none of its properties resolve, so
                // such an index shows as an empty slot.
                if (!firstFlag)
                    str.Append(";");
                else
                    firstFlag = false;
                string[] data =
                    param.Split(new string[] { "^rSep^" }, System.StringSplitOptions.None)[0]
                         .Split(new string[] { "^pSep^" }, System.StringSplitOptions.RemoveEmptyEntries);
                bool bFirst = true;
                foreach (string prop in data)
                {
                    IRuntimePropertyInfo propInfo = type.GetProperty(prop, true);
                    if (propInfo != null)
                    {
                        if (!bFirst)
                            str.Append(",");
                        else
                            bFirst = false;
                        str.Append(propInfo.GetCaption());
                    }
                }
            }
            return str.ToString();
        }

        /// <summary>
        /// Example: an index on A and B with violation text "dup" and no filter gives
        /// "A^pSep^B^pSep^^rSep^dup^cSep^". An empty filter is left out, so it reads back as the
        /// index's default Filter.
        /// </summary>
        public static string GetSystemText(EntityType type, IEnumerable<EntityTypeIndex> indexes)
        {
            if (indexes == null || type == null)
                return null;

            StringBuilder str = new StringBuilder();
            foreach (EntityTypeIndex index in indexes)
            {
                foreach (IRuntimePropertyInfo property in index)
                {
                    str.Append(property.Name);
                    str.Append("^pSep^");
                }
                str.Append("^rSep^");
                str.Append(index.ViolationText);
                if (!string.IsNullOrEmpty(index.Filter))
                {
                    str.Append("^rSep^");
                    str.Append(index.Filter);
                }
                str.Append("^cSep^");
            }
            return str.ToString();
        }

        public static IEnumerable<EntityTypeIndex> GetIndexes(EntityType type, string value)
        {
            // Empty input or a missing type gives an empty array, not null.
            if (string.IsNullOrEmpty(value) || type == null)
            {
                return new EntityTypeIndex[0];
            }
            List<EntityTypeIndex> indexes = new List<EntityTypeIndex>();
            string[] param = value.Split(new string[] { "^cSep^" }, System.StringSplitOptions.RemoveEmptyEntries);
            foreach (string ss in param)
            {
                string[] data = ss.Split(new string[] { "^rSep^" }, System.StringSplitOptions.None);
                EntityTypeIndex indexDescendant = new EntityTypeIndex();
                // A record must contain "^rSep^" or data[1] throws IndexOutOfRangeException;
                // GetSystemText always writes it.
                indexDescendant.ViolationText = data[1];
                // Exactly three parts set the filter; any other count leaves it unset.
                if (data.Count() == 3)
                    indexDescendant.Filter = data[2];
                string[] enumP = data[0].Split(new string[] { "^pSep^" }, System.StringSplitOptions.RemoveEmptyEntries);

                foreach (string prop in enumP)
                {
                    IRuntimePropertyInfo propInfo = type.GetProperty(prop, true);
                    if (propInfo != null)
                        indexDescendant.Add(propInfo);
                }

                // The index is added even when none of its property names resolve, which leaves it
                // empty.
                indexes.Add(indexDescendant);
            }
            return indexes;
        }

    }

}
