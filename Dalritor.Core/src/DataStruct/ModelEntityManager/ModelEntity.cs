/*
 * Represents one database-backed entity whose property values live in ValuesDictionary as initial
 * (loaded) values and current (edited) values, with reads and writes routed through the entity
 * manager that owns it. Reading a property that is not yet loaded triggers a lazy load: the owner
 * entity is fetched again through EntityManager.GetEntity. Before any write, LoadIfNotFullLoaded
 * runs, so edits are always recorded against complete initial values. Between BeginLoad and
 * EndLoad, and while the entity is new, writes land as initial values and are not tracked as
 * changes. IsChanged, CancelEdit, EndEdit and AcceptChanges walk embedded entities and arrays
 * recursively. FillEntityFromDictionary builds the entity from one DbDataReader row, following a
 * prepared column order, and resolves references through a cache of already loaded entities that
 * each column element carries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.Dynamic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
    // ReSharper disable once ClassWithVirtualMembersNeverInherited.Global
    /// <summary>
    ///     Описывает сущность. 
    /// </summary>
    [UIObjectInfoProvider(typeof(ModelUIObjectInfoProvider))]
    public class ModelEntity : DbRecord, IEntity, ISavableObject, IEntityExpando, IRevertibleChangeTracking, IUniqueIdentifiableObject
    {
        /// <summary>
        /// Re-entrancy guard for CancelEdit. It is set while a cancellation runs, so any nested
        /// CancelEdit on the same instance returns at once instead of recursing.
        /// </summary>
        bool _editCancelling;
        
        /// <summary>
        /// The entity type goes to the base record. The manager is kept because lazy loading and
        /// reference resolution both go back through it.
        /// </summary>
        protected internal ModelEntity(EntityType entityType, IEntityManager entityManager) 
            : base(entityType)
        {
            EntityManager = entityManager;
        }

        #region Properties

        /// <summary>
        ///     Ссылка на менеджер сущностей, который управляет данной сущностью.
        /// </summary>
        public IEntityManager EntityManager { get; }

        #endregion

        #region IDisposable, IEditableObject and IRevertibleChangeTracking implementation

        /// <summary>
        ///     Освобождает занятые ресурсы.
        /// </summary>
        public void Dispose()
        {
            // Standard dispose pattern: the real cleanup is in the virtual Dispose(bool), which
            // does nothing in this class.
            Dispose(true);

            GC.SuppressFinalize(this);
        }        

        /// <summary>
        ///     Полная ли загрузка всех свойств сущности. Вычисляемые свойства не проверяются на факт загрузки.
        /// </summary>
        public override bool IsFullLoaded
        {
            get
            {
                // This is a snapshot of the values loaded from the database. A property counts as
                // loaded only if its id is a key here.
                var initValues = ValuesDictionary.GetInitialValue();

                // Without a UID the entity is reported as fully loaded, so LoadIfNotFullLoaded
                // never tries to fetch it.
                if (UID != null)
                {
                    // Every non-system, non-dynamically-calculated property needs an initial
                    // value. Array and embedded properties must also pass the nested check. Thanks
                    // to && short-circuiting, the nested check only reads properties that already
                    // have an initial value.
                    return
                      EntityType.GetProperties(true)
                                .Where(property => !property.IsSystem() && !property.IsDynamicallyCalculatedProperty())
                                .All(property => initValues.ContainsKey(property.Id) && CheckThatAllDataLoadedForProperty(property));
                }

                return true;
            }
        }

        /// <summary>
        /// Plain properties and arrays whose element type is not an additional entity type always
        /// pass. An embedded property passes only when its value is an entity that is itself fully
        /// loaded. An array of additional-type elements passes only when every element is fully
        /// loaded or new.
        /// </summary>
        bool CheckThatAllDataLoadedForProperty(IRuntimePropertyInfo property)
        {
            if (property.IsArrayTypeProperty() || property.IsEmbeddedProperty())
            {
                // The condition is true, and the stricter check below runs, unless the property is
                // an embedded entity value that is already fully loaded, or an array of
                // non-additional elements.
                if ((!property.IsArrayTypeProperty()
                     || property.GetArrayElementType().IsAdditionalEntityType())
                    && (!property.IsEmbeddedProperty()
                        || !(this[property] is IEntity)
                        || !IsFullLoadedEntity((EmbeddedModelEntity)this[property])))
                {
                    // For an embedded, non-array property that reaches this line, the result is
                    // false, because the first operand fails. For an additional-type array, each
                    // element must be fully loaded or new. For example, an array with one loaded
                    // element and one new element passes.
                    return property.IsArrayTypeProperty() 
                        && property.GetArrayElementType().IsAdditionalEntityType()
                        && this[property] is IArrayType<EmbeddedModelEntity>
                        && ((IArrayType<EmbeddedModelEntity>)this[property])
                            .All(embEntity => IsFullLoadedEntity(embEntity) || embEntity.IsNew);
                }
            }
            return true;
        }

        /// <summary>
        /// Applies the same rule as IsFullLoaded to an embedded entity, using its own values
        /// dictionary. Nested embedded entities therefore recurse to any depth.
        /// </summary>
        bool IsFullLoadedEntity(EmbeddedModelEntity entity)
        {
            var initValues = entity.ValuesDictionary.GetInitialValue();
            return entity.EntityType.GetProperties(true)
                       .Where(property => !property.IsSystem() && !property.IsDynamicallyCalculatedProperty())
                       .All(property => initValues.ContainsKey(property.Id) && entity.CheckThatAllDataLoadedForProperty(property));
        }

        #endregion
        
        #region Public members

        /// <summary>
        ///     Возвращает значение для свойства с указанным именем.
        /// </summary>
        public override object this[string name]
        {
            get
            {
                // Dotted paths resolve one segment at a time. For "Address.City" the first segment
                // is read on this entity, and "City" is passed to the referenced entity's indexer.
                // If the intermediate value is not an IEntity, the result is null.
                var propertyNames = name.Split('.');
                if (propertyNames.Length == 1)
                {
                    return this.GetValue(name);
                }
                return (this[propertyNames[0]] as IEntity)?[name.Substring(propertyNames[0].Length + 1)];
            }

            set
            {
                // A single name must exist on the entity type, or a ModelException is thrown. For
                // a path, the first segment must exist, but if its value is not an entity the
                // assignment is silently dropped.
                var propertyNames = name.Split('.');
                if (propertyNames.Length == 1)
                {
                    var propInfo = EntityType.GetProperty(name);
                    if (propInfo != null)
                    {
                        this[propInfo] = value;
                    }
                    else
                    {
                        throw new ModelException(string.Format("Property {0}.{1} does not exist.", EntityType.Name, name));
                    }
                }
                else
                {
                    var propInfo = EntityType.GetProperty(propertyNames[0]);
                    if (propInfo == null)
                    {
                        throw new ModelException(string.Format("Property {0}.{1} does not exist.", EntityType.Name, propertyNames[0]));
                    }

                    var entity = this[propInfo] as IEntity;
                    if (entity == null)
                    {
                        return;
                    }

                    // The rest of the path is handed to the child entity, so "A.B.C" recurses
                    // through "B.C" and then "C".
                    entity[name.Substring(propertyNames[0].Length + 1)] = value;
                }
            }
        }

        /// <summary>
        ///     Устанавливает значение для комбинированного свойства.
        /// </summary>
        public void SetValue(CombinedEntityPropertyInfo propInfo, object value, bool processing = true)
        {
            // GetProperties yields the chain of properties that the combined property traverses.
            // With one element the value is set here. Otherwise the child combined info is applied
            // to the entity held by the first property. A null or non-entity intermediate value
            // makes the call a no-op.
            var property = propInfo.GetProperties();
            if (property.Count == 1)
            {
                SetValue(property[0], value, processing);
            }
            else
            {
                var entity = this[property[0]] as IEntity;
                if (entity == null)
                {
                    return;
                }

                entity.SetValue(propInfo.ChildCombinedEntityPropertyInfo, value, processing);
            }
        }

        /// <summary>
        ///     Возвращает значение для данного свойства установленное в контексте сущности.
        /// </summary>
        public override object this[IRuntimePropertyInfo property]
        {
            get
            {
                // Goes through GetValue, so reading an unloaded property may trigger a database
                // load.
                return GetValue(property);
            }

            set
            {
                SetValue(property, value);
            }
        }

        /// <summary>
        ///     Возвращает значение для указанного свойства модели установленное в контексте сущности.
        /// </summary>
        public object this[IModelPropertyInfo property]
        {
            get
            {
                // A new RuntimeEntityPropertyInfo bound to this entity type is built on every
                // access. Reads and writes therefore go through the same lazy-load and tracking
                // path as runtime properties.
                return this.GetValue(new RuntimeEntityPropertyInfo(EntityType, property));
            }

            set
            {
                SetValue(new RuntimeEntityPropertyInfo(EntityType, property), value);
            }
        }

        /// <summary>
        ///     Возвращает значение для указанного комбинированного свойства установленное в контексте сущности.
        /// </summary>
        public object this[CombinedEntityPropertyInfo property]
        {
            get
            {
                // Mirrors the combined setter. A single-element chain is read directly, a longer
                // chain is read from the child entity, and a missing intermediate entity gives
                // null.
                var properties = property.GetProperties();
                if (properties.Count == 1)
                {
                    return this.GetValue(properties[0]);
                }
                return (this[properties[0]] as IEntity)?[property.ChildCombinedEntityPropertyInfo];
            }

            set
            {
                this.SetValue(property, value, true);
            }
        }

        /// <summary>
        ///     Возвращает true, если свойство загружено для текущего контекста; иначе - false.
        /// </summary>
        public bool IsPropertyLoaded(IRuntimePropertyInfo property)
        {
            // A new entity has nothing to fetch, so every property counts as loaded. Otherwise
            // only properties with an initial value are loaded; a current value alone does not
            // count.
            if (IsNew)
            {
                return true;
            }

            return ValuesDictionary.ContainesInitialValue(property.Id);
        }

        /// <summary>
        ///     Обновляет свойство массива из БД.
        /// </summary>
        public void RefreshArray<T>(IArrayType<T> arrayEntity, string propertyName)
            where T : class, IEntity
        {
            // Delegates to ArrayHelper with this entity as the array's owner.
            ArrayHelper.RefreshArrayEntity(arrayEntity, this, propertyName);
        }

        /// <summary>
        ///     Возвращает список свойств и их первоначальных значений, для которых были внесены изменения.
        /// </summary>
        /// <returns></returns>
        public PropertyValueDictionaryInt GetChangedValues()
        {
            return ValuesDictionary.GetChangedValues();
        }

        /// <summary>
        ///     Инициализация текущего объекта данными из указанного объекта.
        /// </summary>
        /// <param name="source">Источник данных.</param>
        /// <param name="copyEmptyValues">Признак того, нужно ли копировать пустые значения.</param>
        public virtual void CopyFrom(IEntity source, bool copyEmptyValues = true)
        {
            // Properties are matched by name. System and UID properties are skipped, so the target
            // keeps its own identity and system fields. Source properties missing by name are
            // ignored. Null is copied only when copyEmptyValues is true, and the write passes
            // false for processing.
            foreach (var property in EntityType.GetProperties(true).Where(p => !p.IsSystem() && !p.IsUID()))
            {
                var sourceProperty = source.EntityType.GetProperty(property.Name);
                if (sourceProperty == null)
                {
                    continue;
                }

                var sourcePropertyValue = sourceProperty.GetValue(source);
                if (sourcePropertyValue != null || copyEmptyValues)
                {
                    property.SetValue(this, sourcePropertyValue, false);
                }
            }
        }

        /// <summary>
        ///     Картинка для иконки.
        /// </summary>
        public System.Windows.Media.ImageSource IconImageSource
        {
            get
            {
                // Reads the "EntityIcon" property through the string indexer. A null value yields
                // a null image.
                return ((IEntityIcon)this["EntityIcon"])?.Bitmap;
            }
        }

        /// <summary>
        /// Итоговый, к записи в базу данных, объект.
        /// </summary>
        /// <returns></returns>
        public object GetValueForDb()
        {
            // A deleted entity is written as null wherever it is referenced.
            if (IsDeleted)
            {
                return null;
            }
            
            return GetUIDOrPredefinedUID(); // вернет реальный UID или временный
        }

        /// <summary>
        ///     Возвращает значение, указывающее, содержит ли экземпляр данные.
        /// </summary>
        public override bool Empty
        {
            get
            {
                // The entity is empty only if no non-system property carries data. Empty arrays
                // are ignored, and so are ids not found on the entity type. An embedded value
                // counts as data unless it is an entity that is itself Empty; a non-entity value
                // such as null also counts as data.
                foreach (var initialValue in ValuesDictionary.GetInitialValue())
                {
                    var initialPropertyId = initialValue.Key;
                    object value = initialValue.Value;
                    if (value is IArrayType<IEntity> 
                        && (value as IArrayType<IEntity>).Empty())
                    {
                        continue;
                    }
                    var property = EntityType.GetProperty(initialPropertyId);
                    if (property != null && !property.IsSystem())
                    {
                        if (!property.IsEmbeddedProperty())
                        {
                            return false;
                        }
                        else
                        {
                            if (!(value is IEntity) || !((IEntity)value).Empty)
                            {
                                return false;
                            }
                        }
                    }
                }

                // Current values are scanned with the same rules as initial values, except when
                // the dictionary is an UnchangedPropertyValuesDictionary.
                if (!(ValuesDictionary is UnchangedPropertyValuesDictionary))
                {
                    foreach (var currentValue in ValuesDictionary.GetCurrentValue())
                    {
                        var currentPropertyId = currentValue.Key;
                        var value = currentValue.Value;

                        if (value is IArrayType<IEntity> 
                            && (value as IArrayType<IEntity>).Empty())
                        {
                            continue;
                        }

                        var property = EntityType.GetProperty(currentPropertyId);
                        if (property != null && !property.IsSystem())
                        {
                            if (!property.IsEmbeddedProperty())
                            {
                                return false;
                            }
                            else
                            {
                                if (!(value is IEntity) || !((IEntity)value).Empty)
                                {
                                    return false;
                                }
                            }

                        }
                    }
                }

                return true;
            }
        }

        /// <summary>
        ///     Возвращает true, если был изменен, иначе - false.
        /// </summary>
        public override bool IsChanged
        {
            get
            {
                // A non-embedded entity without a UID has never been saved, so it always reports a
                // change. Embedded entities are not judged by UID.
                if (!(this is EmbeddedModelEntity) && UID == null)
                {
                    return true;
                }

                if (base.IsChanged)
                {
                    return true;
                }

                // Beyond the base check, a change in any embedded entity held among the initial
                // values makes this entity changed.
                if (ValuesDictionary.GetInitialValue().Values.OfType<EmbeddedModelEntity>().ToArray().Any((it) => it.IsChanged))
                {
                    return true;
                }

                // Any array among the initial values that reports pending element changes also
                // makes the entity changed.
                return ValuesDictionary.GetInitialValue().Values.OfType<IArrayType<IEntity>>().ToArray().Any((arr) => arr.GetArrayChanges().Count > 0);
            }
        }

        /// <summary>
        ///     Инициализирует объект значениями по умолчанию.
        /// </summary>
        /// <param name="currentUser">
        ///     Контекст безопасности пользователя. От его имени будет производиться обращение к методам
        ///     структуры данных и бизнес-процессам.
        ///     Для структуры SpecialUsers средствами DPL. 
        /// </param>
        public virtual void InitDefaults(SysUser currentUser)
        {
            // Runs in loading mode, so every value set below becomes an initial value, is not
            // tracked as a change, and skips AfterSetPropertValue.
            BeginLoad();

            if (!EntityType.IsAdditionalEntityType())
            {
                // Only non-additional entity types get the user name in CreatedBy and ModifiedBy.
                SetInitialValue("CreatedBy", currentUser.UserName);
                SetInitialValue("ModifiedBy", currentUser.UserName);
            }

            foreach (var property in EntityType.GetProperties(true))
            {
                InitDefault(property, currentUser);
            }

            EndLoad();
        }

        /// <summary>
        ///     Возвращает значение для указанного свойства. Если оно не загружено - оно загружается из БД.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override object GetValue(IRuntimePropertyInfo property)
        {
            // Returns the converted value; see InternalGetValue for the conversion and lazy-load
            // rules.
            return InternalGetValue(property);
        }

        /// <summary>
        ///     Возвращает необработанное значение для указанного свойства. Если оно не загружено - оно загружается из БД.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public override object GetRawValue(IRuntimePropertyInfo property)
        {
            // Passes false so no conversion is applied, and values that provide a database form
            // are replaced by that form.
            return InternalGetValue(property, false);
        }

        /// <summary>
        ///     Полная ли загрузка всех свойств сущности в случае если она не вставлена. Если вставлена, то делает полную загрузку.
        /// </summary>
        public void LoadIfNotFullLoaded()
        {
            // Skipped during loading so loading code can set values without triggering another
            // load. Skipped for new entities, which have nothing in the database.
            if (IsLoading() || IsNew)
            {
                return;
            }

            if (!IsFullLoaded)
            {
                // Remembered before the load, which resets the deletion flag; it is restored in
                // the finally block.
                var isMarkDeleted = IsDeleted;
                try
                {
                    LoadEntity();
                }
                finally
                {
                    // если сущность была помечена на удаление, то помечаем обратно, т.к. загрузка сбрасывает это свойство
                    if (isMarkDeleted)
                        IsDeleted = true;
                }
            }
        }

        /// <summary>
        ///     Устанавливает значение для указанного свойства. Если свойство не загружено, вызывается ошибка.
        /// </summary>
        public override void SetValue(IRuntimePropertyInfo propInfo, object value)
        {
            SetValue(propInfo, value, true);
        }

        /// <summary>
        ///     Устанавливает значение для указанного свойства. Если свойство не загружено, то вызывается ошибка.
        /// </summary>
        /// <param name="propInfo"></param>
        /// <param name="value"></param>
        /// <param name="processing">
        ///     Необходимо ли при установке значения производить дополнительные действия, например, пересчитывать вычисляемые
        ///     свойства и т.п.
        /// </param>
        public override void SetValue(IRuntimePropertyInfo propInfo, object value, bool processing)
        {
            // Runs first so the change is recorded against complete initial values from the
            // database rather than a partial set.
            LoadIfNotFullLoaded();

            // Lets the property type normalise the incoming value before it is compared and
            // stored.
            value = propInfo.PropertyType.BeforeSetPropertyValue(propInfo, value);

            // On a loaded, existing entity, writing an equal value is a no-op: nothing is tracked
            // and no processing runs.
            if (IsValueEqualTo(propInfo.Id, value) && !IsLoading() && !IsNew)
            {
                return;
            }

            // During loading and on new entities the value becomes the initial value, so it never
            // shows up as a change. Otherwise it is stored as a current value that change tracking
            // can see and CancelEdit can discard.
            if (IsLoading() || IsNew)
            { 
                SetInitialValue(propInfo, value);
            }
            else
            {
                SetCurrentValue(propInfo, value);
            }

            // Keeps PredefinedUID in step whenever the identifier property itself is written.
            if (PropertyHelper.IsIdProperty(propInfo))
            {
                PredefinedUID = UniqueIdentifierGuid.FromObject(value);
            }

            // During loading, processing is suppressed even when requested.
            if (IsLoading())
            {
                return;
            }

            if (processing)
            {
                AfterSetPropertValue(propInfo, value);
            }
        }

        /// <summary>
        ///     Возвращает список свойств, в зависимости от которых пересчитывается указанное свойство.
        /// </summary>
        /// <param name="propInfoName"></param>
        /// <returns></returns>
        public virtual IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
        {
            // The base entity has no dependent properties; derived classes can return names.
            return new List<string>();
        }

        /// <summary>
        ///     Выполняет поддержку начала редактирования.
        /// </summary>
        public virtual void BeginEdit()
        {
            // не требуется
        }

        /// <summary>
        ///     Выполняет поддержку отмены редактирования. 
        ///     Возвращает исходное состояние объекта
        ///     Если редактирование не было начато, то ничего не происходит
        /// </summary>
        public virtual void CancelEdit()
        {
            if(_editCancelling)
            {
                return;
            }

            _editCancelling = true;

            try
            {
                // Stored values are cleared only when the entity reports a change. Embedded
                // entities and arrays below are still rolled back regardless.
                if (IsChangedWithoutValuesCalculation())
                {
                    ClearValues();
                }

                foreach (var property in EntityType.GetProperties(true))
                {
                    if (property.IsEmbeddedProperty())
                    {
                        var child = property.GetValue(this) as IEntity;
                        // Only non-empty children with changes are cancelled, which avoids
                        // touching untouched or blank embedded entities.
                        if (child != null && !child.Empty && child.IsChanged)
                        {
                            child.CancelEdit();
                        }
                    }
                    else if (property.IsArrayTypeProperty())
                    {
                        // Arrays reject their own pending changes; a null array value is skipped.
                        property.AsArrayTypeValue(this)?.RejectChanges();
                    }
                }
            }
            finally
            {
                // Reset in finally so an exception during cancellation does not leave the guard
                // set and block later cancels.
                _editCancelling = false;
            }
        }

        /// <summary>
        ///     Выполняет поддержку окончания редактирования. 
        /// </summary>
        public virtual void EndEdit()
        {
            // Does nothing while loading. Otherwise it ends editing on embedded entities and
            // arrays.
            if (!IsLoading())
            {
                foreach (var property in EntityType.GetProperties(true))
                {
                    // The Empty test here is on this entity, not on the embedded child: children
                    // are ended only when this entity holds data.
                    if (property.IsEmbeddedProperty() && !Empty)
                    {
                        (property.GetValue(this) as ModelEntity)?.EndEdit();
                    }
                    else if (property.IsArrayTypeProperty() && property.AsArrayTypeValue(this) != null)
                    {
                        property.AsArrayTypeValue(this).EndEdit();
                    }
                }
            }
        }

        /// <summary>
        ///     Отменяет все изменения в текущем контексте.
        /// </summary>
        public override void RejectChanges()
        {
            // Rejecting changes is the same operation as cancelling the edit.
            CancelEdit();
        }

        /// <summary>
        ///     Возвращает список всех свойств и их текущих значений.
        /// </summary>
        /// <returns></returns>
        public virtual PropertyValueDictionaryInt GetAllValues()
        {
            return ValuesDictionary.GetAllValues();
        }

        /// <summary>
        ///     Выполняет действия перед удалением сущности.
        /// </summary>
        public virtual void OnBeforeDelete()
        {
            // do nothing
        }

        /// <summary>
        /// Explicit interface implementations forward to the base record's SetUID and protected
        /// AcceptChanges.
        /// </summary>
        void IEntityExpando.SetUID(IUniqueIdentifier uid)
        {
            SetUID(uid);
        }

        void IChangeTracking.AcceptChanges()
        {
            AcceptChanges();
        }

        string IUniqueIdentifiableObject.Key
        {
            get
            {
                // An entity without a UID has the empty string as its key.
                if (UID == null)
                {
                    return string.Empty;
                }

                return UID.ToString();
            }
        }

        #endregion

        #region Protected members

        /// <summary>
        /// Dispose managed and unmanaged resources.
        /// </summary>
        /// <param name="disposing">True if called by Dispose method and false if called from finalizer.</param>
        protected virtual void Dispose(bool disposing)
        {
        }

        #endregion

        #region Private members

        /// <summary>
        /// Sets the default value of a single property while InitDefaults runs in loading mode, so
        /// the write lands as an initial value.
        /// </summary>
        void InitDefault(IRuntimePropertyInfo property, SysUser currentUser)
        {
            // Calculated properties get no default.
            if (MetaPropertyHelper.IsCalculatedProperty(property))
            {
                return;
            }

            // An embedded entity receives defaults recursively with the same user.
            if (MetaPropertyHelper.IsEmbeddedProperty(property))
            {
                ((IEntity)this[property]).InitDefaults(currentUser);
                return;
            }

            var defaultValue = MandatoryMetaProperty.GetDefaultValue(property);

            // With no default value in the metadata, a non-additional type leaves the property
            // untouched. An additional type falls through and has null written explicitly.
            if (string.IsNullOrEmpty(defaultValue)
                &&
                !EntityType.IsAdditionalEntityType())
            {
                return;
            }
            // A non-empty default string is converted by the property type, which also receives
            // the entity, the property and the user.
            var value = string.IsNullOrEmpty(defaultValue)
                            ? null
                            : property.PropertyType.GetDefaultValue(defaultValue, this, property, currentUser);

            this[property] = value;
        }

        /// <summary>
        ///     Если это свойство не установлено и текущий контекст не вновь созданный, то вызывается развертывание (lazy fetch).
        /// </summary>
        protected object LoadIfPropertyNotLoaded(IRuntimePropertyInfo property)
        {
            // New or loading entities return whatever is stored, without going to the database.
            if (IsNew || IsLoading())
            {
                return base.GetValue(property);
            }

            object value;
            // A current (edited) value is returned as it is and never triggers a load.
            if (ValuesDictionary.TryGetCurrentValue(property.Id, out value))
            {
                return value;
            }

            // Missing array or embedded values never trigger a whole-entity load. The property
            // type builds the value from null instead.
            if (property.IsArrayTypeProperty() || property.IsEmbeddedProperty())
            {
                return property.PropertyType.GetPropertyConvertedValue(null, this, property);
            }

            // Any other missing property reloads the owner through the manager, and the stored
            // value is then read again.
            LoadEntity();

            return base.GetValue(property);
        }

        void LoadEntity()
        {
            // Loads through the owner so that an entity whose GetOwner returns another entity is
            // refreshed by loading that entity. The manager is called with true as its third
            // argument.
            var entity = GetOwner();
            EntityManager.GetEntity(entity.UID, entity.EntityType, true);
        }

        /// <summary>
        /// Возвращает объект , ссылкой на который является данная перисущвость
        /// Для EmbeddedModelEntirty , это это владелец массива. Для остальных классов, это сам объект.
        /// </summary>
        /// <returns>Объект, в котором хранится</returns>
        protected virtual IEntity GetOwner()
        {
            // This class returns itself; subclasses may return a different owning entity.
            return this;
        }

        private object InternalGetValue(IRuntimePropertyInfo property, bool loadRawValues = true)
        {
            // The UID property is answered directly from UID and never causes a load.
            if (property.IsUIDProperty)
            {
                return UID;
            }
            var value = LoadIfPropertyNotLoaded(property);

            var propertyType = property.PropertyType;
            // When converting (GetValue), a non-null value that the type can hold in raw form is
            // converted, unless it already provides a database form. The converted value is stored
            // with SetConvertedValue and returned.
            if (loadRawValues && propertyType.CanHaveRawValues && value != null && !(value is IValueInDbProvider))
            {
                var newValue = propertyType.GetPropertyConvertedValue(value, this, property);
                ValuesDictionary.SetConvertedValue(property.Id, newValue);
                return newValue;
            }
            else if (value == null)
            {
                // Null array or embedded values are replaced by what the property type builds from
                // null.
                if ((property.IsArrayTypeProperty() || property.IsEmbeddedProperty()))
                {
                    return property.PropertyType.GetPropertyConvertedValue(null, this, property);
                }
            }

            // For a raw read, a value that provides a database form is replaced by that form. If
            // the form is null, or the value provides none, the value itself is returned. For
            // example, a raw read of a reference to a deleted entity gets null from GetValueForDb
            // and so returns the entity object.
            var newV = loadRawValues ? value : (value as IValueInDbProvider)?.GetValueForDb();
            if (newV == null)
            {
                return value;
            }

            return newV;
        }


        /// <summary>
        /// Действие после установки значения для пропертей. Используется для установки флагов и т.д.
        /// </summary>
        protected virtual void AfterSetPropertValue(IRuntimePropertyInfo propInfo, object value)
        { }

        /// <summary>
        ///     Помечает объект как не измененный.
        /// </summary>
        protected override void AcceptChanges()
        {
            // EndEdit runs first. While loading, nothing else is done.
            EndEdit();
            if (IsLoading())
            {
                return;
            }
            // Merges the values and then clears them, so the current state becomes the new
            // unchanged baseline.
            ValuesDictionary.Merge(true);

            ClearValues();

            foreach (var property in EntityType.GetProperties(true))
            {
                // Embedded children are accepted only when this entity is not Empty.
                if (property.IsEmbeddedProperty() && !Empty)
                {
                    (property.GetValue(this) as ModelEntity)?.AcceptChanges();
                }
                else if (property.IsArrayTypeProperty() && property.AsArrayTypeValue(this) != null)
                {
                    // Arrays accept their own changes. For additional-type elements, each element
                    // also accepts its own changes.
                    property.AsArrayTypeValue(this).AcceptChanges();
                    if (property.GetArrayElementType().IsAdditionalEntityType())
                    {
                        foreach (var element in property.AsArrayTypeValue(this))
                        {
                            ((IChangeTracking)element).AcceptChanges();
                        }
                    }
                }
            }
        }

        public override string ToString()
        {
            // Returns a fixed caption from resources; derived types can override it.
            return Resources.Model_EmptyEntityCaption;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ModelEntity);
        }

        private bool Equals(ModelEntity other)
        {
            if(other == null)
            {
                return false;
            }

            if(ReferenceEquals(this, other))
            {
                return true;
            }

            // Two different instances that both lack a UID are never equal. Otherwise equality is
            // decided by UID alone.
            if (other.UID == null && UID == null)
            {
                return false;
            }

            return Equals(other.UID, UID);
        }

        public override int GetHashCode()
        {
            // Uses the UID hash, then the predefined UID (one is generated if needed), and 0 only
            // if neither is available.
            return UID?.GetHashCode() ?? GetOrGeneratePredefinedUID()?.GetHashCode() ?? 0;
        }

        #endregion
        #region ILoadableObject

        ///<summary>
        /// Начало процесса предварительной загрузки. Отменяет все вызовы SetInitialValue на изменения флагов Modified 
        /// и процедур, связанных с изменениями флагов
        ///</summary>
        public void BeginLoad()
        {
            // Switches the entity into loading mode, which SetValue, LoadIfNotFullLoaded and
            // LoadIfPropertyNotLoaded all check.
            SetIsLoading(true);
        }

        /// <summary>
        ///  Конец процесса предварительной загрузки. Возобновляет все вызовы SetInitialValue на изменения флагов Modified 
        /// и процедур, связанных с изменениями флагов
        /// </summary>
        public virtual void EndLoad()
        {
            // Virtual, so subclasses can run extra work when loading ends.
            SetIsLoading(false);
        }
        #endregion


        #region IValidationRulesProvider

        /// <summary>
        ///     Возвращает список правил валиации сущности. 
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerable<IEntityValidationRule> GetValidationRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            // The common record rule is appended by the collection initializer after all of the
            // entity type's own rules.
            var rules = new List<IEntityValidationRule>(EntityType.GetEntityValidationRules(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator))
              {
                  //Вставляем общее правило для записи
                  new CommonEntityValidationRule(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator)
              };

            return rules;
        }
        /// <summary>
        ///     Возвращает контекст валидации сущности. 
        /// </summary>
        /// <returns></returns>
        public virtual ValidationContext GetValidationContext(bool deepScan = false)
        {
            // Each call creates a new context carrying the deepScan flag.
            return new ValidationContext(deepScan);
        }
        #endregion


        #region ISavableObject
        /// <summary>
        ///     Выполняется перед Save всех комплектующих объекта
        /// </summary>
        public void OnBeforeSave()
        {
            // Public entry point that forwards to the protected hook derived classes override.
            InternalOnBeforeSave();
        }

        /// <summary>
        /// Внутренний метод перед сохранением объекта.
        /// </summary>
        protected virtual void InternalOnBeforeSave()
        { }


        /// <summary>
        ///     Действия, выполнение после сохранения объекта
        /// </summary>
        /// <param name="activityType">Тип Активности</param>
        public virtual void OnAfterSave(EntityManagerActivityType activityType)
        { }
        #endregion

        #region IEntityDataReader - EntityReader as Dictionary<structureName, value>

        /// <summary>
        /// Присваивает значения полей из IEntityReader (словарь значений)
        /// загружает объект его полями и создает локальный объект(если расширенный)
        /// </summary>
        public virtual void FillEntityFromDictionary(DbDataReader values, List<ModelEntityFillStructureElement> columnsOrder)
        {
            // The whole fill runs in loading mode, and EndLoad is in finally so loading mode is
            // always left, even on failure.
            BeginLoad();
            try
            {
                foreach (var element in columnsOrder)
                {
                    // The entity-type-name column itself is skipped here. It is read only when a
                    // reference column points at it through EntityTypeElement.
                    if (!element.IsEntityTypeName)
                    {
                        if (!element.IsArrayProperty)
                        {
                            FillEntityPropertyInfoFromDictionary(values, element.Property.Id, element);

                            // System columns for CreatedBy and ModifiedBy are also copied into the
                            // dedicated properties, unless the column is null or DBNull.
                            if (element.IsSystemProperty)
                            {
                                if (element.Property.Name == "CreatedBy")
                                {
                                    var createdBy = values[element.Order];
                                    if (createdBy != null && createdBy != DBNull.Value)
                                    {
                                        CreatedBy = createdBy.ToString();
                                    }
                                }
                                if (element.Property.Name == "ModifiedBy")
                                {
                                    var modifiedBy = values[element.Order];
                                    if (modifiedBy != null && modifiedBy != DBNull.Value)
                                    {
                                        ModifiedBy = modifiedBy.ToString();
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Array columns carry no data in the reader. If the array has no
                            // initial value, the property type is asked for its value built from
                            // null and the result is discarded.
                            if (!ValuesDictionary.ContainesInitialValue(element.Property.Id))
                            {
                                var prop = new RuntimeEntityPropertyInfo(EntityType, element.Property.GetModelProperty());
                                prop.PropertyType.GetPropertyConvertedValue(null, this, prop);
                            }
                        }
                    }
                }
                // Only non-additional entity types accept changes at the end of the fill.
                if (!EntityType.IsAdditionalEntityType())
                {
                    AcceptChanges();
                }
            }
            finally
            {
                EndLoad();
            }
        }

        private void FillEntityPropertyInfoFromDictionary(DbDataReader values, int propertyId, ModelEntityFillStructureElement element)
        {
            // Embedded columns are filled into the embedded entity from the same reader row, one
            // child element at a time.
            if (element.IsEmbeddedProperty)
            {
                var thisEntity = this[element.Property.Id] as EmbeddedModelEntity;
                foreach (var childElement in element.ChildElements)
                {
                    thisEntity.FillEntityPropertyInfoFromDictionary(values, childElement.Property.Id, childElement);
                }
                return;
            }

            // Reads the column at element.Order, maps DBNull to null, and then converts the value
            // by property type.
            object val = values[element.Order];
            if (val == DBNull.Value)
            {
                val = null;
            }
            val = element.Property.PropertyType.ConvertValueDependingPropertyType(element.Property.PropertyType, val);

            // The database value becomes the initial value, and any pending edit for that property
            // is dropped.
            ValuesDictionary.SetInitialValue(propertyId, val);
            ValuesDictionary.RemoveCurrentValue(propertyId);

            // Null values and non-reference columns stop here, leaving the raw value as the
            // initial value.
            if (val == null)
            {
                return;
            }

            if (!element.IsReferanceProperty)
            {
                return;
            }

            IUniqueIdentifier uid;
            // Reference values become identifiers: through FromObject when the element asks for
            // conversion, by wrapping a Guid, or else a ModelStorageException is thrown.
            if (element.NeedConvertToGuid)
            {
                uid = UniqueIdentifierGuid.FromObject(val);
            }
            else if (val is Guid)
            {
                uid = new UniqueIdentifierGuid((Guid)val);
            }
            else
            {
                throw new ModelStorageException(string.Format("В свойстве ссылочного типа {0} содержатся значения не guid.", element.Property.Name));
            }

            IEntity entity;

            // The element's cache maps identifiers to loaded entities, so a UID already seen for
            // this element reuses the same instance.
            if (element.ListOfLoadedEntities.TryGetValue(uid, out entity))
            {
                ValuesDictionary.SetInitialValue(propertyId, entity);
            }
            else
            {
                EntityType entityType;

                // For a reference whose target type comes from a column, the type name is read
                // from that column. DBNull there means the referenced row is gone, and an
                // ArgumentException is thrown.
                if ( element.EntityTypeElement != null )
                {
                    var value = values[element.EntityTypeElement.Order];

                    if ( !( value is DBNull ) )
                        entityType = EntityType.GetModel().GetEntityType((string) value);
                    else
                    {
                        throw new ArgumentException(
                            $"Сущность с идентификатором {UID} ссылается свойством {PropertyUIHelper.GetCaption(element.Property)} на сущность с идентификатором {val}, которая была удалена."
                            );
                    }
                }
                else
                {
                    // Otherwise the reference property's fixed entity type is used.
                    entityType = element.RefPropertyEntityType;
                }
                if (entityType == null)
                {
                    // If no entity type can be resolved, the raw value stays as the initial value.
                    return;
                }

                // загружаем без дочерних сущностей, затем присваиваем им значения
                entity = EntityManager.GetEntity(uid, entityType, false);

                // The referenced entity is stored as the initial value, filled from the same
                // reader row using the child elements, and then added to the cache.
                ValuesDictionary.SetInitialValue(propertyId, entity);

                entity.FillEntityFromDictionary(values, element.ChildElements);

                element.ListOfLoadedEntities.Add(uid, entity);
            }
        }
        #endregion
    }
}
