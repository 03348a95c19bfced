/*
 * Merges duplicate child entities into one parent entity in the database. Each table column and
 * array link table that can point at a removed child gets an UPDATE that redirects the pointer to
 * the parent's UID. All updates run in one transaction, and the removed children are deleted in a
 * second transaction only after the first commits. Failures are reported through the message out
 * parameter, which stays empty on success.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Toir.Entities.Logic
{
    public class StandardDetailDuplicatesHelper
    {
        /// <summary>
        /// Repoints references from removedChilds to parent, then deletes removedChilds. refProps
        /// gives the ordinary referencing columns and arrayProperties gives the many-to-many link
        /// tables.
        /// </summary>
        public static void MergeDuplicatesSimple(IEntity parent, IEnumerable<IEntity> removedChilds, List<SqlStructureProvider.AdditionalReferencingPropertyInfo> refProps,
            IEnumerable<IRuntimePropertyInfo> arrayProperties, out string message, ISqlAdapter sqlAdapter, IEntityManager entityManager,
            IStructureProvider structureProvider)
        {
            // An empty message means both transactions committed.
            message = "";

            var queries = new List<SqlUpdateQuery>();

            foreach (var refProp in refProps)
            {
                // Stays empty for properties declared on a root type, so the inner loop below
                // builds no query for them.
                var refPropTables = new List<string>();
                var declaringType = refProp.Property.DeclaringType;
                if (!DataStructConstants.RootTypeNames.Contains(refProp.Property.DeclaringType.Name))
                {
                    // A type with its own table is updated directly. Otherwise the structure
                    // provider supplies the tables that hold this reference column.
                    if (declaringType.HasPhysicalTable())
                        refPropTables.Add(declaringType.Name);
                    else
                        refPropTables = structureProvider.GetTableTypesForReferanceProperty(refProp.Property);
                }

                foreach (var refPropTable in refPropTables)
                {
                    // The path is resolved on the declaring type, so it may cross several
                    // properties before reaching the column.
                    var prop = declaringType.GetProperty(refProp.PropertyPath);

                    // A calculated property is stored in a separate column named with a
                    // "_Persistent" suffix. The prefix passed is the path with the property name
                    // cut off, e.g. "Owner.Detail" with name "Detail" gives "Owner.".
                    var persistenPropPath = prop.IsPropertyCalculatedInAnyClass(null,
                            refProp.PropertyPath.Substring(0, refProp.PropertyPath.Length - prop.Name.Length))
                        ? refProp.PropertyPath + "_Persistent"
                        : refProp.PropertyPath;

                    // Builds UPDATE model.<table> SET <column> = parent UID WHERE <column> IN
                    // (removed UIDs).
                    var query = new SqlUpdateQuery
                    {
                        Table = new SqlAliasableObject("model", refPropTable),
                        Condition = new SqlCondition(new SqlAliasableObject(persistenPropPath), SqlRelationOperators.In,
                            new SqlConstantArray
                            {
                                SurroundWithBrackets = true,
                                Constants = removedChilds.Select(rc => new SqlConstant(rc.UID)).ToList()
                            },
                            false)
                    };

                    query.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject(persistenPropPath), new SqlConstant(parent.UID)));
                    queries.Add(query);
                }
            }

            foreach (var arrayProperty in arrayProperties)
            {
                var arrayElementType = arrayProperty.GetArrayElementType();
                // The link table name is built from the property, declaring type and element type.
                // Long names are mapped by the adapter using the "Array_" prefix.
                var arrayTable = $"Array_{arrayProperty.Name}_{arrayProperty.DeclaringType.Name}_{arrayElementType.Name}";
                var arrayTableMappedName = sqlAdapter.CreateOrGetMappingIfNameIsLong(arrayTable, "Array_");

                // The element column is "<element type>_Id2" in the "dalritor" schema. Rows
                // pointing at a removed child are moved to the parent.
                var query = new SqlUpdateQuery
                {
                    Table = new SqlAliasableObject("dalritor", arrayTableMappedName),
                    Condition = new SqlCondition(new SqlAliasableObject(arrayElementType.Name + "_Id2"), SqlRelationOperators.In,
                        new SqlConstantArray
                        {
                            SurroundWithBrackets = true,
                            Constants = removedChilds.Select(rc => new SqlConstant(rc.UID)).ToList()
                        },
                        false)
                };

                query.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject(arrayElementType.Name + "_Id2"), new SqlConstant(parent.UID)));
                queries.Add(query);
            }

            // All updates share one transaction. If any update throws, every update is rolled back
            // and deletion is skipped.
            var trans = sqlAdapter.OpenTransaction();
            try
            {
                foreach (var sqlUpdateQuery in queries)
                    sqlAdapter.Update(sqlUpdateQuery);

                trans.Commit();
            }
            catch (System.Exception ex)
            {
                message = ex.Message;
                trans.Rollback();
                return;
            }


            // Deletion runs only after the updates commit, so the children are no longer
            // referenced when they are removed.
            trans = sqlAdapter.OpenTransaction();
            try
            {
                entityManager.DeleteEntities(removedChilds, refreshSaveCalculatedPropertiesEntities: null, runBeforeDelete: true);
                trans.Commit();
            }
            catch (RestrictionDeletePolicyViolation ex)
            {
                // Only a delete-policy violation is caught here. Its text is returned and the
                // deletion is rolled back, while the reference updates stay committed.
                message = ex.Message;
                trans.Rollback();
            }
        }
    }
}
