/*
 * Contract of a custom data model: its entity types, looked up by id or name, listed all together,
 * by generic type or as business types, and queried for inheritance; a set of properties
 * calculated by code; validation through an expression parser and validator; a version number; and
 * hooks around saving with accept or reject of changes. New member ids come through
 * GetMaxMemberIdAndIncrement, beside the read-only MaxMemberId.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public interface IModel : IModelExpando
    {
        bool NeedPS
        {
            get;
            set;
        }
        int MaxMemberId { get; }
        IEnumerable<string> Tags { get; }
        int CurrentVersion { get; set; }

        EntityType GetEntityType(int entityTypeId);
        EntityType GetEntityType(string name);
        IEnumerable<EntityType> GetEntityTypes();
        bool IsCalculatedByCodeProperty(IRuntimePropertyInfo propertyInfo);
        void AddCalculatedByCodeProperty(IRuntimePropertyInfo propertyInfo);
        IEnumerable<ReferenceModelEntityType> GetBusinessTypes();
        IEnumerable<T> GetEntityTypes<T>();
        IEnumerable<ValidationModelResult> Validate(IExpressionParsing expressionParsing, IExpressionValidator expressionValidator);
        void IncrementVersion();
        void OnBeforeSave();
        void OnAfterSave();
        bool HasEntityType(string name);
        bool IsSubclassOf(string name, string baseTypeName);
        /// <summary>
        /// recursive is false unless the caller passes true.
        /// </summary>
        IEnumerable<EntityType> GetInheritedTypes(string typeName, bool recursive = false);
        void AddNonSerializableEntityType(EntityType entityType);
        void AddEntityType(EntityType entityType, string displayName = null);
        int GetMaxMemberIdAndIncrement();
        void AcceptChanges();
        void RejectChanges();
    }
}
