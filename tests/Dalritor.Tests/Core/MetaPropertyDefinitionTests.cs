/*
 * Checks that DatabaseModelStorage rebuilds a model from stored definition rows. An in-memory
 * IModelContext holds type, property and meta-property rows, and a factory hands that one context
 * to the storage. SqlRestoreModel turns the rows into entity types, and the test reads their meta
 * properties back through the meta property helpers. The context serves only reads: every member
 * that would add, delete or list changes throws NotSupportedException. The model version and the
 * highest member id come from fixed values in the context.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.DataStruct.Meta;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// The model as DatabaseModelStorage restores it from the rows of EntityTypes, EntityProperties,
    /// TypeMetaPropertyDefinitions and PropertyMetaPropertyDefinitions.
    /// </summary>
    public class MetaPropertyDefinitionTests
    {
        [Fact]
        public void StoredMetaPropertyValuesAreReadBackForTheTypeAndItsProperty()
        {
            // Ids tie the rows together: Equipment (3) names Object (2) as its parent, and Code
            // (4) is declared by type 3 with property type 1, which is String.
            var stringType = new EntityTypeDefinition { Id = 1, Name = "String", IsSimple = true };
            var objectType = new EntityTypeDefinition { Id = 2, Name = "Object" };
            var equipment = new EntityTypeDefinition { Id = 3, Name = "Equipment", ParentEntityTypeId = 2, ParentEntityType = objectType };
            var code = new EntityPropertyDefinition { Id = 4, Name = "Code", DeclaringTypeId = 3, DeclaringType = equipment, PropertyTypeId = 1 };
            // Both type meta rows point at Equipment by EntityTypeId 3 alone, while the property
            // row also carries its EntityType and EntityProperty references.
            var context = new StoredModel
            {
                Types = { stringType, objectType, equipment },
                Properties = { code },
                TypeMetaProperties =
                {
                    new TypeMetaPropertyDefinition { Name = "IsUnderVersionControl", Value = "True", EntityTypeId = 3 },
                    new TypeMetaPropertyDefinition { Name = "ProhibitAttribute", Value = "Add, Edit", EntityTypeId = 3 },
                },
                PropertyMetaProperties =
                {
                    new PropertyMetaPropertyDefinition { Name = "MaxLength", Value = "20", EntityTypeId = 3, EntityType = equipment, EntityPropertyId = 4, EntityProperty = code },
                },
            };
            // The factory returns the prepared context, and NoSettings answers null for every
            // setting; the other constructor arguments, and both of the entity type factory's, are
            // null.
            var storage = new DatabaseModelStorage(null, new EntityTypeFactory(null, null), null, new StoredModelFactory(context), new NoSettings());

            var model = storage.SqlRestoreModel("Dalritor", false);

            var type = model.GetEntityType("Equipment");
            // Equipment, whose parent is Object, must come back as a reference type.
            Assert.IsType<ReferenceModelEntityType>(type);
            // The version comes from GetLastModelDefinition, which returns 7.
            Assert.Equal(7, model.CurrentVersion);
            // The stored text "True" is read back as true.
            Assert.True(VersionControlMetaProperty.GetVersionControl(type));
            // The stored text "Add, Edit" is read back as the flag combination Add | Edit.
            Assert.Equal(ProhibitFlags.Add | ProhibitFlags.Edit, ReadOnlyMetaProperty.GetProhibitAttribute(type));
            // The property row's "20" is attached to Code and read back as the integer 20.
            Assert.Equal(20, MaxLengthMetaProperty.GetMaxLength(type.GetProperty("Code")));
            // A value not stored for the type falls back to the meta property's default.
            Assert.False(SystemInfoMetaProperty.GetIsAbstract(type));
        }

        /// <summary>
        /// The rows as IModelContext returns them from the database (newest row per name, tags
        /// matched).
        /// </summary>
        private class StoredModel : IModelContext
        {
            /// <summary>
            /// Each getter below returns its list as it is, so the rows put in by the initializer
            /// are exactly what the restore reads.
            /// </summary>
            public readonly List<EntityTypeDefinition> Types = new List<EntityTypeDefinition>();
            public readonly List<EntityPropertyDefinition> Properties = new List<EntityPropertyDefinition>();
            public readonly List<TypeMetaPropertyDefinition> TypeMetaProperties = new List<TypeMetaPropertyDefinition>();
            public readonly List<PropertyMetaPropertyDefinition> PropertyMetaProperties = new List<PropertyMetaPropertyDefinition>();

            /// <summary>
            /// Only Version is set, which gives the model version 7 asserted above.
            /// </summary>
            public ModelDefinition GetLastModelDefinition() => new ModelDefinition { Version = 7 };
            public List<EntityTypeDefinition> GetEntityTypes() => Types;
            public List<EntityPropertyDefinition> GetProperties() => Properties;
            public List<TypeMetaPropertyDefinition> GetTypeMetaProperties() => TypeMetaProperties;
            public List<PropertyMetaPropertyDefinition> GetPropertyMetaProperties() => PropertyMetaProperties;
            /// <summary>
            /// Equals the highest Id among the rows, which is Code's 4.
            /// </summary>
            public int GetMaxMemberId() => 4;
            public bool AutoDetectChangesEnabled { get; set; }

            /// <summary>
            /// Nothing is held open, so disposing does nothing.
            /// </summary>
            public void Dispose()
            {
            }

            /// <summary>
            /// From here through FinishPS, each member adds, deletes or reports changes and throws
            /// NotSupportedException if it is called.
            /// </summary>
            public int? GetCurrentModelVersion() => throw new NotSupportedException();
            public ModelDefinition GetLastModelDefinitionWithProvidedStructrureExecuted() => throw new NotSupportedException();
            public ModelChanges GetChangesFromDate(DateTime modifiedAt) => throw new NotSupportedException();
            public void DeleteEntityType(EntityTypeDefinition type, string currentUserName, DateTime currentDate) => throw new NotSupportedException();
            public void DeleteEntityPropertyInfo(EntityPropertyDefinition property, string currentUserName, DateTime currentDate) => throw new NotSupportedException();
            public void DeleteTypeMetaProperty(string metapropertyName, int entityTypeId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public void DeletePropertyMetaProperty(string metapropertyName, int entityTypeId, int entityPropertyId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public ModelDefinition AddModelDefinition(string name, string currentUserName, DateTime currentDate, bool needPS, int currentVersion) => throw new NotSupportedException();
            public EntityTypeDefinition AddEntityType(int id, string name, bool isSimple, EntityTypeDefinition parentEntityType, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public TypeMetaPropertyDefinition AddOrUpdateTypeMetaProperty(DependencyMetaProperty existingTypeMetaProperty, string convertToDbValue, EntityTypeDefinition type, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public PropertyMetaPropertyDefinition AddOrUpdatePropertyMetaProperty(DependencyMetaProperty existingPropertyMetaProperty, string value, EntityTypeDefinition type, EntityPropertyDefinition property, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public EntityPropertyDefinition AddEntityPropertyInfo(int id, string name, EntityTypeDefinition declaringTypeId, int propertyTypeId, bool isArray, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null) => throw new NotSupportedException();
            public void FinishPS() => throw new NotSupportedException();
            /// <summary>
            /// HasChanges is always false and SaveChanges is empty, so this context never stores
            /// anything.
            /// </summary>
            public bool HasChanges() => false;

            public void SaveChanges()
            {
            }
        }

        /// <summary>
        /// Every CreateContext call returns the same prepared context, so each context the storage
        /// asks for sees the same rows.
        /// </summary>
        private class StoredModelFactory : IModelContextFactory
        {
            private readonly StoredModel _context;

            public StoredModelFactory(StoredModel context)
            {
                _context = context;
            }

            public IModelContext CreateContext() => _context;
        }

        /// <summary>
        /// Every setting lookup finds no value.
        /// </summary>
        private class NoSettings : ISystemSettings
        {
            public string GetValue(string name) => null;
        }
    }
}
