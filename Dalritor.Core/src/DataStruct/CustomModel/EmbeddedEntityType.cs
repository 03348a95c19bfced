/*
 * Lets an entity type be embedded inside a parent entity as a property value, with its own copy,
 * clone and value-access steps. CreateCopyBeforeEdit and Clone each build a fresh instance by name
 * and then fill it from this one. GetPropertyConvertedValue creates the embedded entity the first
 * time the property is read, and direct assignment through BeforeSetPropertyValue is refused.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public class EmbeddedEntityType : BaseReferenceEntityType
    {
        public EmbeddedEntityType(string name) : base(name)
        {
        }

        internal EmbeddedEntityType(
            IModel model,
            EntityType baseEntityType,
            EntityTypeDefinition entityTypeDefinition,
            IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
            : base(model, baseEntityType, entityTypeDefinition, metaPropertyDefinitions)
        {
        }

        /// <summary>
        /// Starts from a bare instance that has only the name, then lets BeginEditMembers fill in
        /// the members, so edits go to the copy and not to this type.
        /// </summary>
        protected override BaseReferenceEntityType CreateCopyBeforeEdit()
        {
            var result = new EmbeddedEntityType(Name);
            BeginEditMembers(result);
            return result;
        }

        /// <summary>
        /// Sets the declaring type on the copy, not on this instance, after the copy takes its
        /// members.
        /// </summary>
        public override IEntityMemberInfo Clone(EntityType owner)
        {
            var result = new EmbeddedEntityType(this.Name);
            result.CopyFrom(this);
            // A null owner leaves DeclaringType as the copy received it from CopyFrom.
            if (owner != null)
                result.DeclaringType = owner;
            return result;
        }

        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            // A null stored value means the embedded entity has not been created yet, so it is
            // created on first read.
            if (result == null)
            {
                var embeddedModelEntity = entity.EntityManager.CreateEntity(property.PropertyType, null);

                // Only an EmbeddedModelEntity gets linked back to its owner entity and owning
                // property; any other entity the manager returns is stored and returned without
                // that link.
                if (embeddedModelEntity is EmbeddedModelEntity embedded)
                {
                    embedded.ClearInitialValues();
                    embedded.Owner = entity;
                    ((IEmbeddedEntityExpando)embedded).SetOwnerProperty(property);
                }

                // The new entity is stored as the property's initial value, so later reads return
                // it instead of creating another one.
                entity.ValuesDictionary.SetInitialValue(property.Id, embeddedModelEntity);
                return embeddedModelEntity;
            }

            return (IEntity)result;
        }

        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Any assignment of an embedded value through this hook throws, whatever the value.
            throw new InvalidOperationException();
        }
    }
}
