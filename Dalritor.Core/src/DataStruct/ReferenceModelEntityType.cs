/*
 * Describes a reference entity type whose static constructor registers eight typed meta
 * properties, each applying to any provider that is a ReferenceModelEntityType, including
 * subclasses. Instances come either from a bare name or from a model's type and meta property
 * definitions. Edit copies and clones are new instances built from the name and then filled from
 * this one. When a stored reference value is read, it is turned into an entity through the owning
 * entity's manager.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Бизнес-тип модели: сущности этого типа хранятся самостоятельно и на них ссылаются по UID.
    /// </summary>
    public class ReferenceModelEntityType : BaseReferenceEntityType
    {
        /// <summary>
        /// These two names are the registration keys for ChecklistMetaProperty and
        /// IndexMetaProperty; the other six meta properties use name constants inherited from the
        /// base type.
        /// </summary>
        public const string CHECKLIST_PROPERTY = "CheckList";
        public const string INDEXES_PROPERTY = "Indexes";

        public static DependencyMetaProperty<bool> IsAbstractTypeMetaProperty;
        public static DependencyMetaProperty<bool> IsTableTypeMetaProperty;
        public static DependencyMetaProperty<string> ClusteredIndexMetaProperty;
        public static DependencyMetaProperty<bool> ClusteredIndexUniqueMetaProperty;
        public static DependencyMetaProperty<string> ChecklistMetaProperty;
        public static DependencyMetaProperty<string> IndexMetaProperty;
        public static DependencyMetaProperty<bool> IsUnderVersionControlMetaProperty;
        public static DependencyMetaProperty<ProhibitFlags> ProhibitAttributeMetaProperty;

        /// <summary>
        /// Runs once, before the type is first used, so every meta property field below is assigned
        /// before any instance reads it.
        /// </summary>
        static ReferenceModelEntityType()
        {
            // The predicate limits the property to ReferenceModelEntityType providers. When
            // nothing is stored, the default lambda gives false.
            IsAbstractTypeMetaProperty = DependencyMetaProperty.Register(IS_ABSTRACT_TYPE, false, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => false,
                    NeedPsWhenChanged = true,
                });
            IsTableTypeMetaProperty = DependencyMetaProperty.Register(IS_TABLE_TYPE, true, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => false,
                    NeedPsWhenChanged = true,
                });
            // For string meta properties, ConvertToDbValue maps null to string.Empty, so storage
            // gets an empty string rather than null. The empty-string default matches this.
            ClusteredIndexMetaProperty = DependencyMetaProperty.Register(CLUSTERED_INDEX, false, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    ConvertToDbValue = (provider, value) => value ?? string.Empty,
                    NeedPsWhenChanged = true,
                });
            ClusteredIndexUniqueMetaProperty = DependencyMetaProperty.Register(CLUSTERED_INDEX_UNIQUE, false, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => false,
                    NeedPsWhenChanged = true,
                });
            // Unlike the other string properties, this registration leaves NeedPsWhenChanged
            // unset. ProhibitAttributeMetaProperty also leaves it unset.
            ChecklistMetaProperty = DependencyMetaProperty.Register(CHECKLIST_PROPERTY, true, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    ConvertToDbValue = (provider, value) => value ?? string.Empty,
                });
            IndexMetaProperty = DependencyMetaProperty.Register(INDEXES_PROPERTY, false, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    ConvertToDbValue = (provider, value) => value ?? string.Empty,
                    NeedPsWhenChanged = true,
                });
            IsUnderVersionControlMetaProperty = DependencyMetaProperty.Register(IS_UNDER_VERSION_CONTROL_NAME, true, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => false,
                    NeedPsWhenChanged = true,
                });
            // The stored text is parsed by flag names, so a combined value reads back as the OR of
            // its flags. Enum.Parse throws on null or on an unknown name.
            ProhibitAttributeMetaProperty = DependencyMetaProperty.Register(PROHIBIT_ATTRIBUTE_PROPERTY, true, provider => provider is ReferenceModelEntityType,
                new DependencyMetaPropertySettings<ProhibitFlags>
                {
                    DefaultValue = provider => ProhibitFlags.None,
                    // Flags are stored by name, e.g. "Add, Edit".
                    ConvertFromDbValue = (provider, value) => (ProhibitFlags)Enum.Parse(typeof(ProhibitFlags), value),
                });
        }

        public ReferenceModelEntityType(string name)
            : base(name)
        {
        }

        /// <summary>
        /// Used when a type is built from a model definition rather than from a bare name. All four
        /// arguments go straight to the base constructor.
        /// </summary>
        internal ReferenceModelEntityType(
            IModel model,
            EntityType baseEntityType,
            EntityTypeDefinition entityTypeDefinition,
            IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
            : base(model, baseEntityType, entityTypeDefinition, metaPropertyDefinitions)
        {
        }

        protected override BaseReferenceEntityType CreateCopyBeforeEdit()
        {
            // The copy starts with only the name. BeginEditMembers is then given the copy before
            // it is returned to the editing logic.
            var result = new ReferenceModelEntityType(Name);
            BeginEditMembers(result);
            return result;
        }

        /// <summary>
        /// Sets the declaring type on the copy, not on this instance, after the copy takes its
        /// members.
        /// </summary>
        public override IEntityMemberInfo Clone(EntityType owner)
        {
            var result = new ReferenceModelEntityType(Name);
            // The owner is assigned after CopyFrom, so any declaring type set by copying is
            // replaced. With a null owner, the copy keeps whatever CopyFrom left.
            result.CopyFrom(this);
            if (owner != null)
                result.DeclaringType = owner;
            return result;
        }

        /// <summary>
        /// A stored reference is the UID of the referenced entity; it is replaced by that entity,
        /// loaded through the owner's entity manager without its properties.
        /// </summary>
        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            // A null stored value stays null, and no lookup is made.
            if (result == null)
                return null;

            // A value that is already an entity is returned unchanged, with no reload.
            if (result is IEntity referencedEntity)
                return referencedEntity;

            // A value that already implements IUniqueIdentifier is used as is. Anything else, such
            // as a raw key read from storage, is converted by UniqueIdentifierGuid.FromObject.
            var uid = result as IUniqueIdentifier ?? UniqueIdentifierGuid.FromObject(result);
            // The property's declared type tells the manager which entity type to load for this
            // UID. The entity must already have an EntityManager.
            return entity.EntityManager.GetEntity(uid, property.PropertyType, false);
        }
    }
}
