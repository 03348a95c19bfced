using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.StructureProvider
{
    public partial class SqlStructureProvider
    {
        /// <summary>
        /// A reference kept inside an additional (embedded) entity type, seen from the table type that
        /// stores it: Property is the property of that type holding the embedded value, PropertyPath the
        /// dotted path from that type to the reference.
        /// </summary>
        public class AdditionalReferencingPropertyInfo
        {
            public AdditionalReferencingPropertyInfo(DeletePolicy deletePolicy, IRuntimePropertyInfo property, string propertyPath)
            {
                DeletePolicy = deletePolicy;
                Property = property;
                PropertyPath = propertyPath;
            }

            public DeletePolicy DeletePolicy { get; }

            public IRuntimePropertyInfo Property { get; }

            public string PropertyPath { get; }
        }

        /// <summary>
        /// The references to the entity type declared in additional entity types, each given through
        /// every property of a non-additional type that holds the additional type (directly or through
        /// further additional types).
        /// </summary>
        public static List<AdditionalReferencingPropertyInfo> ReferencingPropertiesFromAdditionalTypesListGet(EntityType entityType)
        {
            var result = new List<AdditionalReferencingPropertyInfo>();
            var references = entityType.GetReferences(true, true, true)
                .Where(p => p.DeclaringType == p.ReflectedType && p.DeclaringType.IsAdditionalEntityType());
            foreach (var reference in references)
            {
                AddHolders(result, reference.DeclaringType, reference.Name, reference.GetDeletePolicy(), new HashSet<EntityType>());
            }

            return result;
        }

        private static void AddHolders(List<AdditionalReferencingPropertyInfo> result, EntityType additionalType, string path,
            DeletePolicy deletePolicy, HashSet<EntityType> visited)
        {
            if (!visited.Add(additionalType))
                return;

            var holders = additionalType.GetReferences(true, true, true)
                .Where(p => p.DeclaringType == p.ReflectedType && !p.PropertyType.IsModelRootType());
            foreach (var holder in holders)
            {
                var holderPath = holder.Name + "." + path;
                if (holder.DeclaringType.IsAdditionalEntityType())
                    AddHolders(result, holder.DeclaringType, holderPath, deletePolicy, visited);
                else
                    result.Add(new AdditionalReferencingPropertyInfo(deletePolicy, holder, holderPath));
            }
        }
    }
}
