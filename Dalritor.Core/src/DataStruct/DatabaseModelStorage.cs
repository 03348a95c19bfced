/*
 * Keeps an in-memory entity model in step with its stored definition in a database, and rebuilds
 * the model from that definition. Saving runs under a lock in SqlStoreModel. It opens one model
 * context and deletes the definitions of types the model no longer has. It then walks every root
 * type and its children through ProvideEntityType, adding or updating type, property and
 * meta-property rows. Each step can set a needPS flag, which is stored with the new model
 * definition row. Restoring reads the latest model definition and rebuilds types parent-first,
 * then properties, then property meta-properties, between BeginLoading and EndLoading. A few
 * helpers query the connected SQL Server for its server and database name.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Core.DataStruct {
    public class DatabaseModelStorage : ModelStorage {
        /// <summary>
        /// Only GetServerAddress, GetServerName and GetDbName use this, through its Connection and
        /// SqlCommandTimeout.
        /// </summary>
        private readonly IDbConnectionManager _dbConnectionManager;
        private readonly ISystemSettings _systemSettings;
        private readonly IEntityTypeFactory _entityTypeFactory;
        /// <summary>
        /// Every save or restore creates its own context from this factory and disposes it at the
        /// end of that call.
        /// </summary>
        private readonly IModelContextFactory _modelContextFactory;
        private readonly IModelLogService _modelLogService;

        public DatabaseModelStorage(IDbConnectionManager dbConnectionManager, IEntityTypeFactory entityTypeFactory,
                                    IModelLogService modelLogService, IModelContextFactory modelContextFactory, ISystemSettings systemSettings)
        {
            _dbConnectionManager = dbConnectionManager;
            _entityTypeFactory = entityTypeFactory;
            _modelLogService = modelLogService;
            _modelContextFactory = modelContextFactory;
            _systemSettings = systemSettings;
        }

        /// <summary>
        /// Runs the whole save under the ForLock object, so two saves can't interleave their
        /// version increments. errors is always set to an empty string, and the method returns true
        /// whenever it finishes. If RegularSaveModel throws, the exception propagates and
        /// OnAfterSave is not called.
        /// </summary>
        public override bool SqlStoreModel(IModel model, string currentUserName, IEnumerable<string> tags, DateTime now, out string errors) {
            lock (ForLock) {
                errors = "";
                model.OnBeforeSave();
                // The version is raised before saving because RegularSaveModel writes
                // model.CurrentVersion into the new definition row. RegularSaveModel lowers it
                // again when nothing changed.
                model.IncrementVersion();
                RegularSaveModel(model, tags, currentUserName, now);
                model.OnAfterSave();
                return true;
            }
        }

        /// <summary>
        /// Compares the stored definitions with the model and stages deletions, inserts and updates
        /// in one context. It writes a model definition row and saves only if the context reports
        /// changes.
        /// </summary>
        private void RegularSaveModel(IModel model, IEnumerable<string> tags, string currentUserName, DateTime currentDate) {
            // Starts from the model's own flag, so a pending index rebuild stays set even if this
            // save adds no reason of its own.
            var needPS = model.NeedPS;
            using (var modelContext = _modelContextFactory.CreateContext()) {
                // These lists are shared with ProvideEntityType, which appends newly created type
                // and property definitions to them. Lookups later in the same save then find those
                // new rows.
                var types = modelContext.GetEntityTypes();
                var properties = modelContext.GetProperties();
                var typeMetaProperties = modelContext.GetTypeMetaProperties();
                var propertyMetaProperties = modelContext.GetPropertyMetaProperties();

                // A stored type whose Id the model no longer resolves is deleted along with its
                // type meta properties, its declared properties and their meta properties. The
                // query is materialized with ToList so the loop iterates a fixed set of rows.
                foreach (var entityTypeDefinition in
                    types.Where(it => model.GetEntityType(it.Id) == null).ToList()
                ) {
                    modelContext.DeleteEntityType(entityTypeDefinition, currentUserName, currentDate);
                    foreach (var typeMetaProperty in
                        typeMetaProperties.Where(it => it.EntityTypeId == entityTypeDefinition.Id).ToList()
                    ) {
                        modelContext.DeleteTypeMetaProperty(typeMetaProperty.Name, entityTypeDefinition.Id, currentUserName, currentDate, tags);
                    }
                    foreach (var entityPropertyDefinition in
                        properties.Where(it => it.DeclaringTypeId == entityTypeDefinition.Id).ToList()
                    ) {
                        modelContext.DeleteEntityPropertyInfo(entityPropertyDefinition, currentUserName, currentDate);
                        foreach (var propertyMetaProperty in
                            propertyMetaProperties.Where(it => it.EntityPropertyId == entityPropertyDefinition.Id).ToList()
                        ) {
                            modelContext.DeletePropertyMetaProperty(propertyMetaProperty.Name, propertyMetaProperty.EntityTypeId,
                                                                    entityPropertyDefinition.Id, currentUserName, currentDate, tags);
                        }
                    }
                    // Removing any type forces needPS to true for this save.
                    needPS = true;
                }
                // Only root types are passed in here. ProvideEntityType recurses into child types
                // itself, so every type is visited once, and always after its parent.
                foreach (var entityType in
                    model.GetEntityTypes().Where(t => t.BaseEntityType == null)
                ) {
                    // Once needPS is true, the |= keeps it true. For example, true from a deleted
                    // type stays true even when every root returns false.
                    needPS |= ProvideEntityType(currentUserName, types, entityType, currentDate, needPS, typeMetaProperties, properties, 
                                                propertyMetaProperties, modelContext, tags);
                }
                if (modelContext.HasChanges()) {
                    // Tags are joined with ";", the separator InternalSqlRestoreModel splits on
                    // when it reads the Tags setting.
                    modelContext.AddModelDefinition(string.Join(";", tags), currentUserName, currentDate, needPS, model.CurrentVersion);
                    modelContext.SaveChanges();
                    // The flag on the model is updated only when changes were actually saved.
                    model.NeedPS = needPS;
                }
                else {
                    // Undoes the increment made in SqlStoreModel. For example, version 5 becomes 6
                    // before the save and goes back to 5, so an unchanged model does not use up a
                    // version number.
                    model.CurrentVersion--;
                    return;
                }
            }
        }

        /// <summary>
        /// Syncs one entity type and, recursively, its children, and returns whether an index
        /// rebuild is needed. The needPS argument is the caller's current flag, so the return value
        /// is at least that flag. A value entity type only gets its meta properties and children
        /// synced; its properties are skipped.
        /// </summary>
        private bool ProvideEntityType(string currentUserName, List<EntityTypeDefinition> types, EntityType entityType, DateTime currentDate,
                                       bool needPS, List<TypeMetaPropertyDefinition> typeMetaProperties, List<EntityPropertyDefinition> properties,
                                       List<PropertyMetaPropertyDefinition> propertyMetaProperties, IModelContext modelContext, IEnumerable<string> tags)
        {
            var type = types.FirstOrDefault(it => it.Id == entityType.Id);
            if (type == null) {
                // The parent's definition must already be in types. This holds because parents are
                // processed, and appended at the next line, before their children are visited.
                var parentType = entityType.BaseEntityType != null ? types.First(it => it.Id == entityType.BaseEntityType.Id) : null;
                type = ProvideEntityTypeDefinition(currentDate, currentUserName, entityType, parentType, modelContext, tags);
                types.Add(type);
                needPS = true; //Новому типу нужны индексы
            }
            //Добавление/обновление/удаление метасвойств типа
            var existingTypeMetaProperties = DependencyMetaProperty.GetMetaProperties(entityType).Where(it => it.IsValueStored(entityType)).ToList();
            // Stored meta-property rows for this type whose name is no longer among the model's
            // stored-value meta properties are deleted. The rebuild flag is set only if the named
            // meta property is marked NeedPsWhenChanged.
            foreach (var deletedMetaProperty in typeMetaProperties
                                                    .Where(it => it.EntityTypeId == entityType.Id &&
                                                                 existingTypeMetaProperties.All(mp => mp.Name != it.Name))
                                                    .ToList()) {
                modelContext.DeleteTypeMetaProperty(deletedMetaProperty.Name, type.Id, currentUserName, currentDate, tags);
                if (DependencyMetaProperty.GetMetaPropertyByName(deletedMetaProperty.Name).NeedPsWhenChanged) needPS = true;                
            }
            var eiistingTypeMetaPropertiesDefinition = typeMetaProperties.Where(it => it.EntityTypeId == entityType.Id).ToList();
            foreach (var existingTypeMetaProperty in existingTypeMetaProperties) {
                var typeMetaPropertyDefinition = eiistingTypeMetaPropertiesDefinition.FirstOrDefault(it => it.Name == existingTypeMetaProperty.Name);
                // A row is written when none exists yet, or when its stored Value differs from the
                // model value converted by ConvertToDbValue.
                if (typeMetaPropertyDefinition == null ||
                    typeMetaPropertyDefinition.Value != existingTypeMetaProperty.ConvertToDbValue(entityType, entityType.GetMetaValue(existingTypeMetaProperty, false, false))) {
                    modelContext.AddOrUpdateTypeMetaProperty(existingTypeMetaProperty, existingTypeMetaProperty.ConvertToDbValue(entityType, entityType.GetMetaValue(existingTypeMetaProperty, false, false)), type,
                                                             currentUserName, currentDate, tags);
                    if(existingTypeMetaProperty.NeedPsWhenChanged) needPS = true;
                }
            }
            // Value entity types return right after their children are processed, so the
            // property-sync steps below never run for them.
            if (entityType.IsValueEntityType()) {
                foreach (var childEntityType in entityType.GetChildTypes()) {
                    var childNeedPS = ProvideEntityType(currentUserName, types, childEntityType, currentDate, needPS, typeMetaProperties, properties,
                                                        propertyMetaProperties, modelContext, tags);
                    needPS |= childNeedPS;
                }
                return needPS;
            }
            //Добавление/обновление/удаление свойств типа
            foreach (var deletedSomeEntityPropertyDefinition in properties.Where(it => it.DeclaringTypeId == entityType.Id &&
                entityType.GetProperty(it.Name, false) == null).ToList()) {
                // Deletes property definitions declared on this type when GetProperty(name, false)
                // no longer finds that name, together with the property's meta-property rows. Any
                // such deletion sets needPS.
                modelContext.DeleteEntityPropertyInfo(deletedSomeEntityPropertyDefinition, currentUserName, currentDate);
                foreach (var deletedPropertyMetaProperty in
                    propertyMetaProperties.Where(it => it.EntityPropertyId == deletedSomeEntityPropertyDefinition.Id).ToList()) {
                    modelContext.DeletePropertyMetaProperty(deletedPropertyMetaProperty.Name, deletedPropertyMetaProperty.EntityType.Id,
                                                            deletedSomeEntityPropertyDefinition.Id, currentUserName, currentDate, tags);
                }
                needPS = true;
            }
            // First pass: creates a definition for each property whose Id has no stored row, and
            // appends it to properties. A new property always sets needPS.
            foreach (var entityPropertyInfo in entityType.GetProperties(false)) {
                var entityPropertyDefinition = properties.FirstOrDefault(it => it.Id == entityPropertyInfo.Id);
                if (entityPropertyDefinition == null) {
                    entityPropertyDefinition = ProvideNewEntityPropertyinfo(currentDate, currentUserName, type, entityPropertyInfo, modelContext, tags);
                    properties.Add(entityPropertyDefinition);
                    needPS = true;
                }
            }
            // Second pass: syncs meta properties for each property returned by
            // GetProperties(true). The definition is looked up in properties, which by now
            // includes rows added in the first pass and for types handled earlier in the
            // recursion.
            foreach (var entityPropertyInfo in entityType.GetProperties(true)) {
                var entityPropertyDefinition = properties.FirstOrDefault(it => it.Id == entityPropertyInfo.Id);
                //Добавление/обновление/удаление метасвойств свойств
                var existingPropertyMetaProperties = DependencyMetaProperty.GetMetaProperties(entityPropertyInfo).Where(it => it.IsValueStored(entityPropertyInfo)).ToList();
                // Same rule as for type meta properties: rows for this type and property whose
                // name is absent from the model are deleted. needPS is set only for meta
                // properties flagged NeedPsWhenChanged.
                foreach (var deletedMetaProperty in propertyMetaProperties
                                                    .Where(it => it.EntityTypeId == entityType.Id && it.EntityPropertyId == entityPropertyInfo.Id &&
                                                                 existingPropertyMetaProperties.All(mp => mp.Name != it.Name))
                                                    .ToList()) {
                    modelContext.DeletePropertyMetaProperty(deletedMetaProperty.Name, type.Id, entityPropertyDefinition.Id, currentUserName, currentDate, tags);
                    if (DependencyMetaProperty.GetMetaPropertyByName(deletedMetaProperty.Name).NeedPsWhenChanged) needPS = true;
                }
                var eiistingPropertyMetaPropertiesDefinition = propertyMetaProperties.Where(it => it.EntityTypeId == entityType.Id && it.EntityPropertyId == entityPropertyInfo.Id).ToList();
                foreach (var existingPropertyMetaProperty in existingPropertyMetaProperties) {
                    var propertyMetaPropertyDefinition = eiistingPropertyMetaPropertiesDefinition.FirstOrDefault(it => it.Name == existingPropertyMetaProperty.Name);
                    // Writes the meta property when its row is missing or its stored Value differs
                    // from the converted model value.
                    if (propertyMetaPropertyDefinition == null ||
                        propertyMetaPropertyDefinition.Value != existingPropertyMetaProperty.ConvertToDbValue(entityPropertyInfo, entityPropertyInfo.GetMetaValue(existingPropertyMetaProperty, false, false))) {
                        modelContext.AddOrUpdatePropertyMetaProperty(existingPropertyMetaProperty, existingPropertyMetaProperty.ConvertToDbValue(entityPropertyInfo, entityPropertyInfo.GetMetaValue(existingPropertyMetaProperty, false, false)),
                                                                 type, entityPropertyDefinition, currentUserName, currentDate, tags);
                        if(existingPropertyMetaProperty.NeedPsWhenChanged) needPS = true;
                    }
                }
            }
            // Children are processed after this type's own properties exist, so the children's
            // definitions and lookups can rely on them.
            foreach (var childEntityType in entityType.GetChildTypes()) {
                var childNeedPS = ProvideEntityType(currentUserName, types, childEntityType, currentDate, needPS, typeMetaProperties, properties,
                                                    propertyMetaProperties, modelContext, tags);
                needPS |= childNeedPS;
            }
            return needPS;
        }

        /// <summary>
        /// For an array property the stored property type is the array's element type, and the
        /// IsArray flag marks it as an array. Otherwise the stored type is the property's own type.
        /// </summary>
        private EntityPropertyDefinition ProvideNewEntityPropertyinfo(DateTime currentDate, string currentUserName, EntityTypeDefinition entityType,
                                                                      IRuntimePropertyInfo entityPropertyInfo, IModelContext modelContext, IEnumerable<string> tags) {
            return modelContext.AddEntityPropertyInfo(entityPropertyInfo.Id, entityPropertyInfo.Name, entityType,
                                                      !entityPropertyInfo.IsArrayTypeProperty()
                                                          ? entityPropertyInfo.PropertyType.Id : entityPropertyInfo.GetArrayElementType().Id,
                                                      entityPropertyInfo.IsArrayTypeProperty(), currentUserName, currentDate, tags
            );
        }

        /// <summary>
        /// parentEntityType is null for root types; otherwise it is the already stored definition
        /// of the base type.
        /// </summary>
        private EntityTypeDefinition ProvideEntityTypeDefinition(DateTime currentDate, string currentUserName, EntityType entityType,
                                                                 EntityTypeDefinition parentEntityType, IModelContext modelContext, IEnumerable<string> tags) {
            return modelContext.AddEntityType(entityType.Id, entityType.Name, entityType.IsValueEntityType(), parentEntityType, currentUserName, currentDate, tags);
        }

        #region Chouse Model

        public override string GetServerAddress() {
            return _dbConnectionManager.Connection.DataSource;
        }

        public override string GetServerName() {
            var res = string.Empty;
            var sqlConnection = _dbConnectionManager.Connection as SqlConnection;
            using (var command = sqlConnection.CreateCommand("select @@servername", _dbConnectionManager.SqlCommandTimeout)) {
                using (sqlConnection.OpenConnection()) {
                    using (var reader = command.ExecuteReader()) {
                        if (reader.Read()) {
                            res = reader.GetString(0).ToLower();
                            res = res.Replace("\\", "");
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Returns DB_NAME() for the managed connection in lower case, or an empty string if the
        /// query yields no row.
        /// </summary>
        public override string GetDbName() {
            var res = string.Empty;
            var sqlConnection = _dbConnectionManager.Connection as SqlConnection;
            using (var command = sqlConnection.CreateCommand("select DB_NAME()", _dbConnectionManager.SqlCommandTimeout)) {
                using (sqlConnection.OpenConnection()) {
                    using (var reader = command.ExecuteReader()) {
                        if (reader.Read()) {
                            res = reader.GetString(0).ToLower();
                        }
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Throws StorageException instead of returning a default when no model definition has ever
        /// been stored.
        /// </summary>
        public override int GetLastDbModelVersion() {
            using (var modelContext = _modelContextFactory.CreateContext()) {
                var definitionInDb = modelContext.GetLastModelDefinition();
                if (definitionInDb == null) throw new StorageException("Нет ни одной сохраненной модели");
                return definitionInDb.Version;
            }
        }

        /// <summary>
        /// Rebuilds a Model from the latest stored definition, or returns null if there is none.
        /// The version and NeedPS values come from that definition row.
        /// </summary>
        public override Model InternalSqlRestoreModel(string name, bool useLocalCache, int? modelVersion) {
 
            using (var modelContext = _modelContextFactory.CreateContext()) {
                // The Tags setting is split on ";" with empty entries removed; for example,
                // "Core;Sales" gives two tags. Only a missing (null) setting falls back to "Core";
                // a value such as ";" gives an empty array.
                var tags = _systemSettings.GetValue("Tags")?.Split(";", StringSplitOptions.RemoveEmptyEntries) ?? new []{"Core"};
                // Change tracking is turned off because this context is only read from, never
                // saved.
                modelContext.AutoDetectChangesEnabled = false;
                var modelDefinition = modelContext.GetLastModelDefinition();
                if (modelDefinition == null) return null;
                var result = new Model(_entityTypeFactory, _modelLogService, tags) {NeedPS = modelDefinition.NeedPS, CurrentVersion = modelDefinition.Version};
                result.BeginLoading();
                var properties = modelContext.GetProperties();
                var typeMetaProperties = modelContext.GetTypeMetaProperties();
                var propertyMetaProperties = modelContext.GetPropertyMetaProperties();
                var types = modelContext.GetEntityTypes();
                
                // The highest stored member Id is handed to the model, presumably so that members
                // created later don't reuse an Id.
                result.SetMemberMaxId(modelContext.GetMaxMemberId());
                //Рекурсиваное добавление типов
                foreach (var rootType in types.Where(it => it.ParentEntityType == null)) {
                    // A root definition with this name is skipped, and so is its whole subtree.
                    // Properties declared on those types are then dropped by the null check
                    // further down.
                    if (rootType.Name == "UnitOfMeasure") continue;
                    EntityType entityType = _entityTypeFactory.CreateEntityType(rootType, result, typeMetaProperties);
                    result.AddEntityType(entityType);
                    foreach (var childRootType in types.Where(it => it.ParentEntityType == rootType)) {
                        RestoreChildTypes(result, entityType, childRootType, typeMetaProperties, types);
                    }
                }
                
                //Добавление свойств
                foreach (var entityPropertyInfoGroup in properties.GroupBy(it => it.DeclaringTypeId)) {
                    // Properties are grouped by declaring type so each type is looked up once.
                    // Groups for types that were skipped or not restored are ignored.
                    var entityType = result.GetEntityType(entityPropertyInfoGroup.Key);

                    if(entityType == null) continue;
                    
                    foreach (var entityPropertyDefinition in entityPropertyInfoGroup) {
                        // Array properties are typed as the model's "ArrayType" entity type. Other
                        // properties use PropertyTypeId.Value, so a non-array row is expected to
                        // carry a property type Id.
                        var entityPropertyInfo = new ModelPropertyInfo(entityType, entityPropertyDefinition.Name,
                                                                       !entityPropertyDefinition.IsArray ? result.GetEntityType(entityPropertyDefinition.PropertyTypeId.Value) : result.GetEntityType("ArrayType"));
                        ((IEntityMemberExpando)entityPropertyInfo).SetId(entityPropertyDefinition.Id);
                        ((IEntityTypeExpando)entityType).AddProperty(entityPropertyInfo);
                    }
                }
                // Rows belonging to deleted entity types are filtered out, and the rest are
                // grouped by type name. Meta properties are applied only when the named type
                // resolves to a BaseReferenceEntityType; other groups are skipped.
                foreach (var propertyMetaPropertyByDeclaringType in propertyMetaProperties.Where(it => !it.EntityType.DeletedAt.HasValue).GroupBy(it => it.EntityType.Name)) {
                    var entityType = result.GetEntityType(propertyMetaPropertyByDeclaringType.Key);
                    (entityType as BaseReferenceEntityType)?.InitPropertyMetaProperties(propertyMetaPropertyByDeclaringType);
                }

                result.EndLoading();
                return result;
            }
        }

        /// <summary>
        /// Like GetLastDbModelVersion, this throws StorageException when no model definition is
        /// stored.
        /// </summary>
        public override bool GetLastDbModelNeedPS() {
            using (var modelContext = _modelContextFactory.CreateContext()) {
                var definitionInDb = modelContext.GetLastModelDefinition();
                if (definitionInDb == null) throw new StorageException("Нет ни одной сохраненной модели");
                return definitionInDb.NeedPS;
            }
        }
        
        /// <summary>
        /// Depth-first restore: the parent EntityType is created before its children, so
        /// CreateEntityType can receive it. Children are found by comparing ParentEntityType with
        /// this definition object. A definition with the name checked below is skipped together
        /// with all its descendants.
        /// </summary>
        private void RestoreChildTypes(Model result, EntityType entityType, EntityTypeDefinition childTypeDefinition, List<TypeMetaPropertyDefinition> typeMetaProperties, List<EntityTypeDefinition> types) { 
            if(childTypeDefinition.Name == "Stoimostj_za_edinicu_izmereniya") return;
            EntityType childType = _entityTypeFactory.CreateEntityType(childTypeDefinition, result, typeMetaProperties, entityType);
            result.AddEntityType(childType);
            foreach (var grandChildType in types.Where(it => it.ParentEntityType == childTypeDefinition)) {
                RestoreChildTypes(result, childType, grandChildType, typeMetaProperties, types);
            }
        }
        #endregion
    }
}
