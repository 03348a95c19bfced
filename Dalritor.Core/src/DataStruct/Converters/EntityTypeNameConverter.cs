/*
 * Turns a stored list of entity type names into a comma-separated list of their captions.
 * CustomEnum unpacks the names with the model, and each name is then looked up in the model. Names
 * the model does not know are skipped without a separator, so input with no known names gives "".
 */
using System.Text;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.CustomModel.ValueEntityTypes;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct.Converters
{

    public class EntityTypeNameConverter
    {
        public static string ConvertTo(string typeName, IModel model)
        {
            CustomEnum en = new CustomEnum(typeof(string));
            en.FromString(typeName, model);
            StringBuilder builder = new StringBuilder();
            foreach (string str in en)
            {
                EntityType type = model.GetEntityType(str);
                if (type != null)
                {
                    if (builder.Length > 0)
                    {
                        builder.Append(", ");
                    }
                    builder.Append(type.GetCaption());
                }
            }
            return builder.ToString();
        }
    }
}
