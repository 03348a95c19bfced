/*
 * Builds and removes the SQL objects behind the model: tables and views per EntityType, calculated
 * property columns and procedures, a full-text view and workday functions. ProvideModel takes a
 * whole IModel plus an ILongOperationStatusUpdate, while several other members act on a single
 * EntityType or property.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Expressions;
using Dalritor.Core.LongOperation;
using Dalritor.Core.ModelServices;
using Dalritor.Core.ModelServices.Interfaces;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System.Linq;

namespace Dalritor.Core.DataStruct.StructureProvider {
    public interface IStructureProvider {
        void CreateFullTextView(bool forceCreate = false);
        /// <summary>
        /// allowDrop and fullProvide both default to true, so a two-argument call uses true for
        /// both; ProvideRegularTableForEntityType has no default for allowDrop.
        /// </summary>
        void ProvideModel(IModel model, ILongOperationStatusUpdate status, bool allowDrop = true, bool fullProvide = true);
        void CreateUpdateAllCalculatedPropertiesProcedure(IModel model);
        void CreateWorkdaysFunctions();
        void UpdateAllCalcultaedProperties();
        void ProvideRegularTableForEntityType(EntityType type, bool allowDrop);
        /// <summary>
        /// Returns a bool; providingProperties is a List passed by reference, so the method can
        /// read or add to the caller's list.
        /// </summary>
        bool ProvideCalculatedPropertyInfo(IRuntimePropertyInfo property, bool createMethods, string tableName, string columnPrefix, bool overwrite, List<IRuntimePropertyInfo> providingProperties, EntityType type);
        /// <summary>
        /// Returns a SqlStatement built against the given SqlSelectQuery; inserValueIntoQuery and
        /// useSavedValues both default to true.
        /// </summary>
        SqlStatement ProvideCalculatedPropertyForView(IRuntimePropertyInfo property, string tableName, string columnPrefix,
            SqlSelectQuery query, string mainTableAlias, BaseQueryStructureElement aliases,
            List<IRuntimePropertyInfo> propertiesInProviding, bool inserValueIntoQuery = true, bool useSavedValues = true, string additionalColumnPrefix = "");
        void DropAllAdditionalSqlObjects(IModel model);
        void DestroyEntityType(EntityType type);
        /// <summary>
        /// Callers that omit currentDepth pass 0.
        /// </summary>
        void ProvideViewForEntityType(EntityType type, int currentDepth = 0);
        void ProvideViewsForChildEntityTypes(EntityType type);
        void ProvideViewForPersistentColumnsEntityType(EntityType type);
        List<string> GetTableTypesForReferanceProperty(IRuntimePropertyInfo refProp);
        /// <summary>
        /// Returns IOrderedEnumerable, so a caller can add ThenBy orderings on top of the existing
        /// order.
        /// </summary>
        IOrderedEnumerable<IRuntimePropertyInfo> GetNonAdditionalPropertiesReferansedDirectlyOnType(EntityType entityType);
    }
}
