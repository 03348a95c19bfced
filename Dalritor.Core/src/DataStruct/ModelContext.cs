/*
 * Wraps an Entity Framework DboContext to read and record the data model's definitions: model
 * versions, entity types, properties and the meta-properties attached to them. Reads are limited
 * to the tags from the "Tags" system setting, matched by substring against each row's Tag or
 * Project text. Writes stamp rows with those tags unless other tags are passed. Types and
 * properties are soft-deleted through DeletedAt, while meta-properties are append-only: every add
 * or delete inserts a row, and readers keep only the newest row per key. Add and delete calls only
 * stage changes in the EF context until SaveChanges.
 */
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Meta;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalritor.Core.DataStruct
{
    public class ModelContext : IModelContext
    {
        private readonly IDalritorVersionService _dalritorVersionService;
        private readonly DboContext _modelContext;
        private readonly string[] _tags;

        public ModelContext(DboContext modelContext, IDalritorVersionService dalritorVersionService, ISystemSettings systemSettings)
        {
            _modelContext = modelContext;
            _dalritorVersionService = dalritorVersionService;
            // A missing setting falls back to the single tag "Core". Otherwise the value is split
            // on ';', so "Core;Web" gives two tags, and a row matches if its text contains either
            // one.
            _tags = systemSettings.GetValue("Tags")?.Split(';') ?? new string[] { "Core" };
        }


        /// <summary>
        /// Version of the newest model definition, by ModifiedAt, whose Project contains a
        /// configured tag; null when there is none.
        /// </summary>
        public int? GetCurrentModelVersion()
        {
            return _modelContext.ModelDefinitions.Where(it => _tags.Any(t=> it.Project.Contains(t))).OrderByDescending(md => md.ModifiedAt).FirstOrDefault()?.Version;
        }
        public ModelDefinition GetLastModelDefinition()
        {

            return _modelContext.ModelDefinitions.Where(it => _tags.Any(t=> it.Project.Contains(t))).OrderByDescending(m => m.ModifiedAt).FirstOrDefault();
        }

        /// <summary>
        /// Same selection as GetLastModelDefinition, but skips definitions still flagged NeedPS,
        /// which FinishPS clears.
        /// </summary>
        public ModelDefinition GetLastModelDefinitionWithProvidedStructrureExecuted()
        {
            return _modelContext.ModelDefinitions.Where(it => _tags.Any(t => it.Project.Contains(t)) &&!it.NeedPS).OrderByDescending(m => m.ModifiedAt).FirstOrDefault();
        }

        /// <summary>
        /// Collects ids and names of everything touched strictly after modifiedAt, with no tag
        /// filter. Types count when created or deleted after the date, and properties when modified
        /// or deleted. Meta-properties count when a row was written after it, which includes the
        /// deletion rows that DeleteTypeMetaProperty and DeletePropertyMetaProperty insert.
        /// </summary>
        public ModelChanges GetChangesFromDate(DateTime modifiedAt)
        {
            var changes = new ModelChanges();
            changes.TypeChanges = _modelContext.EntityTypes.Where(it => (it.CreatedAt > modifiedAt) || it.DeletedAt > modifiedAt)
                .Select(it => new ModelTypeChanges { Name = it.Name, Id = it.Id }).ToList();

            changes.PropertyChanges = _modelContext.EntityProperties.Where(it => (it.ModifiedAt > modifiedAt) || it.DeletedAt > modifiedAt)
                .Select(it => new ModelPropertyChanges { Name = it.Name, Id = it.Id, TypeId = it.DeclaringTypeId }).ToList();

            changes.TypeMetaPropertyChanges = _modelContext.TypeMetaProperties.Where(it => (it.ModifiedAt > modifiedAt))
                .Select(it => new TypeMetaPropertyChanges { Name = it.Name, TypeId = it.EntityTypeId }).ToList();

            changes.PeopertyMetaPropertyChanges = _modelContext.PropertyMetaProperties.Where(it => (it.ModifiedAt > modifiedAt))
                .Select(it => new PropertyMetaPropertyChanges { Name = it.Name, PropertyId = it.EntityPropertyId, TypeId = it.EntityTypeId }).ToList();

            return changes;
        }


        /// <summary>
        /// Returns live types for the configured tags, with ParentEntityType loaded in the same
        /// query.
        /// </summary>
        public List<EntityTypeDefinition> GetEntityTypes()
        {
            return _modelContext.EntityTypes
                .Where(it => _tags.Any(t => it.Tag.Contains(t)) && it.DeletedAt == null)
                .Include(it => it.ParentEntityType).ToList();
        }

        /// <summary>
        /// Returns live properties, with their declaring and property types loaded in the same
        /// query.
        /// </summary>
        public List<EntityPropertyDefinition> GetProperties()
        {
            return _modelContext.EntityProperties
                .Where(it => _tags.Any(t => it.Tag.Contains(t)) && it.DeletedAt == null)
                .Include(it => it.DeclaringType)
                .Include(it => it.PropertyType).ToList();
        }

        /// <summary>
        /// Resolves the current state of each meta-property. Rows are grouped by type and name, the
        /// newest by ModifiedAt wins, and deleted winners are dropped in memory after ToList.
        /// Example: for type 5 and name "Color", rows at t1 (value), t2 (IsDeleted) and t3 (value)
        /// yield the t3 row. Without the t3 row nothing is returned, because the newest row is a
        /// deletion.
        /// </summary>
        public List<TypeMetaPropertyDefinition> GetTypeMetaProperties()
        {
            return _modelContext.TypeMetaProperties.Where(it => _tags.Any(t => it.Tag.Contains(t))).GroupBy(it => new { it.EntityTypeId, it.Name }).
                Select(it => it.OrderByDescending(m => m.ModifiedAt).FirstOrDefault()).ToList().Where(it => !it.IsDeleted).ToList();
        }

        public List<PropertyMetaPropertyDefinition> GetPropertyMetaProperties()
        {
            // Uses the same newest-row-wins resolution, keyed on property, type and name. The
            // groups are materialized before the newest row of each is picked.
            var query = _modelContext.PropertyMetaProperties.Where(it => _tags.Any(t => it.Tag.Contains(t))).GroupBy(it => new { it.EntityPropertyId, it.EntityTypeId, it.Name }).ToList()
                .Select(it => it.OrderByDescending(m => m.ModifiedAt).FirstOrDefault()).ToList();
            return query.ToList().Where(it => !it.IsDeleted).ToList();
        }

        /// <summary>
        /// Soft delete that only stamps the tracked entity. Once saved, GetEntityTypes stops
        /// returning the type and GetChangesFromDate reports it through DeletedAt.
        /// </summary>
        public void DeleteEntityType(EntityTypeDefinition type, string currentUserName, DateTime currentDate)
        {
            type.DeletedAt = currentDate;
            type.DeletedBy = currentUserName;
        }

        public void DeleteEntityPropertyInfo(EntityPropertyDefinition property, string currentUserName, DateTime currentDate)
        {
            property.DeletedAt = currentDate;
            property.DeletedBy = currentUserName;
        }

        /// <summary>
        /// Deletion is recorded by inserting a row with IsDeleted set rather than removing rows. It
        /// hides the meta-property because it becomes the newest row for its type and name. With no
        /// tags passed, the configured tags are joined with ';', so the row still passes this
        /// context's tag filter.
        /// </summary>
        public void DeleteTypeMetaProperty(string metapropertyName, int entityTypeId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null)
        {
            var metaproperty = _modelContext.TypeMetaProperties.Create();
            metaproperty.EntityTypeId = entityTypeId;
            metaproperty.IsDeleted = true;
            metaproperty.ModifiedAt = currentDate;
            metaproperty.ModifiedBy = currentUserName;
            metaproperty.Name = metapropertyName;
            metaproperty.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            _modelContext.TypeMetaProperties.Add(metaproperty);
        }
        /// <summary>
        /// Deletion row for a property meta-property, keyed the same way GetPropertyMetaProperties
        /// groups.
        /// </summary>
        public void DeletePropertyMetaProperty(string metapropertyName, int entityTypeId, int entityPropertyId, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null)
        {
            var metaproperty = _modelContext.PropertyMetaProperties.Create();
            metaproperty.EntityTypeId = entityTypeId;
            metaproperty.EntityPropertyId = entityPropertyId;
            metaproperty.Name = metapropertyName;
            metaproperty.IsDeleted = true;
            metaproperty.ModifiedAt = currentDate;
            metaproperty.ModifiedBy = currentUserName;
            metaproperty.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            _modelContext.PropertyMetaProperties.Add(metaproperty);
        }

        /// <summary>
        /// Records a model version stamped with the application's major and minor version. A needPS
        /// of true keeps it out of GetLastModelDefinitionWithProvidedStructrureExecuted until
        /// FinishPS clears the flag.
        /// </summary>
        public ModelDefinition AddModelDefinition(string name, string currentUserName, DateTime currentDate,bool needPS, int currentVersion)
        {
            var modelDef = _modelContext.ModelDefinitions.Create();
            modelDef.ModifiedAt = currentDate;
            modelDef.Project = name;
            modelDef.ModifiedBy = currentUserName;
            modelDef.NeedPS = needPS;
            modelDef.MajorVersion = _dalritorVersionService.ApplicationVersion.Major;
            modelDef.MinorVersion = _dalritorVersionService.ApplicationVersion.Minor;
            modelDef.Version = currentVersion;
            _modelContext.ModelDefinitions.Add(modelDef);
            return modelDef;
        }
        /// <summary>
        /// The id is supplied by the caller, not generated by the database. GetMaxMemberId gives
        /// the highest id already used by types and properties.
        /// </summary>
        public EntityTypeDefinition AddEntityType(int id, string name, bool isSimple, EntityTypeDefinition parentEntityType,
            string currentUserName, DateTime currentDate, IEnumerable<string> tags = null)
        {
            var type = _modelContext.EntityTypes.Create();
            type.Id = id;
            type.ParentEntityType = parentEntityType;
            type.ModifiedBy = currentUserName;
            type.Name = name;
            type.CreatedAt = currentDate;
            type.IsSimple = isSimple;
            type.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            _modelContext.EntityTypes.Add(type);
            return type;
        }

        /// <summary>
        /// Always inserts a new row, even for an existing meta-property. The update takes effect
        /// because the read methods keep the newest row per type and name. Only the Name of
        /// existingTypeMetaProperty is used.
        /// </summary>
        public TypeMetaPropertyDefinition AddOrUpdateTypeMetaProperty(DependencyMetaProperty existingTypeMetaProperty,
            string convertToDbValue, EntityTypeDefinition type, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null)
        {
            var typeMetaProperty = _modelContext.TypeMetaProperties.Create();
            typeMetaProperty.EntityType = type;
            typeMetaProperty.ModifiedAt = currentDate;
            typeMetaProperty.ModifiedBy = currentUserName;
            typeMetaProperty.Value = convertToDbValue;
            typeMetaProperty.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            typeMetaProperty.Name = existingTypeMetaProperty.Name;
            _modelContext.TypeMetaProperties.Add(typeMetaProperty);
            return typeMetaProperty;
        }
        /// <summary>
        /// Same append-only update for property meta-properties; only the Name of
        /// existingPropertyMetaProperty is taken.
        /// </summary>
        public PropertyMetaPropertyDefinition AddOrUpdatePropertyMetaProperty(DependencyMetaProperty existingPropertyMetaProperty,
            string value, EntityTypeDefinition type, EntityPropertyDefinition property, string currentUserName, DateTime currentDate, 
            IEnumerable<string> tags = null)
        {
            var propertyMetaProperty = _modelContext.PropertyMetaProperties.Create();
            propertyMetaProperty.EntityType = type;
            propertyMetaProperty.EntityProperty = property;
            propertyMetaProperty.ModifiedAt = currentDate;
            propertyMetaProperty.ModifiedBy = currentUserName;
            propertyMetaProperty.Value = value;
            propertyMetaProperty.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            propertyMetaProperty.Name = existingPropertyMetaProperty.Name;
            _modelContext.PropertyMetaProperties.Add(propertyMetaProperty);
            return propertyMetaProperty;
        }

        /// <summary>
        /// declaringTypeId is an EntityTypeDefinition and is attached as the DeclaringType
        /// navigation, while the property type is given only by id.
        /// </summary>
        public EntityPropertyDefinition AddEntityPropertyInfo(int id, string name, EntityTypeDefinition declaringTypeId,
            int propertyTypeId, bool isArray, string currentUserName, DateTime currentDate, IEnumerable<string> tags = null)
        {
            var property = _modelContext.EntityProperties.Create();
            property.Id = id;
            property.DeclaringType = declaringTypeId;
            property.PropertyTypeId = propertyTypeId;
            property.IsArray = isArray;
            property.ModifiedAt = currentDate;
            property.ModifiedBy = currentUserName;
            property.Name = name;
            property.Tag = tags != null ? string.Join(";", tags) : string.Join(";", _tags);
            _modelContext.EntityProperties.Add(property);
            return property;
        }

        public int GetMaxMemberId()
        {
            // Types and properties share an id space, so the max of both is taken. An empty
            // table counts as 0.
            return Math.Max(_modelContext.EntityTypes.Max(it => (int?)it.Id) ?? 0, _modelContext.EntityProperties.Max(it => (int?)it.Id) ?? 0);

        }

        /// <summary>
        /// Disposes the DboContext, which this instance received at construction and owns.
        /// </summary>
        public void Dispose()
        {
            _modelContext.Dispose();
        }

        public bool AutoDetectChangesEnabled
        {
            get { return _modelContext.Configuration.AutoDetectChangesEnabled; }
            set { _modelContext.Configuration.AutoDetectChangesEnabled = value; }
        }

        public bool HasChanges()
        {
            return _modelContext.ChangeTracker.HasChanges();
        }

        /// <summary>
        /// Writes every staged add, soft delete and NeedPS change in one EF SaveChanges call.
        /// </summary>
        public void SaveChanges()
        {
            _modelContext.SaveChanges();
        }

        /// <summary>
        /// Clears NeedPS on the newest definition for the configured tags. Nothing happens when
        /// none exists, and the change is persisted only by a later SaveChanges.
        /// </summary>
        public void FinishPS()
        {
            // Picks the newest definition for the configured tags, like the other
            // queries.
            var lastModelDefinition = _modelContext.ModelDefinitions.Where(it => _tags.Any(t => it.Project.Contains(t))).OrderByDescending(it => it.ModifiedAt).FirstOrDefault();
            if (lastModelDefinition != null)
            {
                lastModelDefinition.NeedPS = false; 
            }
        }
    }
}
