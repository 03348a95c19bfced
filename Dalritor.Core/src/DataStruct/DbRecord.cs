/*
 * Holds one database record's property values for its EntityType. Values live in ValuesDictionary,
 * which separates initial values (as loaded or first set) from current values (later edits). Name
 * and id lookups go through EntityType to a numeric property id, and the id property itself is
 * answered from UID. New records, whose UID is null, write initial values. Existing records write
 * current values, and those drive IsChanged and IsValueChanged. AcceptChanges and RejectChanges
 * reset the dictionary through ClearValues, and subclasses call SetIsLoading to have the audit
 * setters write initial values while loading.
 */
using System;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Класс представляет собой запись в базе данных. 
    /// </summary>
    public class DbRecord  
    {
        /// <summary>
        /// Starts as an UnchangedPropertyValuesDictionary. SetCurrentValue(int) replaces it with a
        /// PropertyValuesDictionary on the first current-value write, and
        /// IsChangedWithoutValuesCalculation treats the unchanged type as having no changes.
        /// </summary>
        internal virtual IPropertyValuesDictionary ValuesDictionary { get; set; } = new UnchangedPropertyValuesDictionary();

        /// <summary>
        /// While true, the CreatedBy, ModifiedBy, ModifiedAt and CreatedAt setters store initial
        /// values instead of current ones, so loaded data does not count as an edit.
        /// </summary>
        private bool _isLoading;

        /// <summary>
        /// The entity type is fixed here and used for every name or id lookup the record makes.
        /// </summary>
        internal DbRecord(EntityType entityType)
        {
            _entityType = entityType;
        }
        
        /// <summary>
        /// Set Is Record Loading From Db
        /// </summary>
        protected void SetIsLoading(bool value)
        {
            _isLoading = value;
        }
        
        protected internal virtual bool IsLoading()
        {
            return _isLoading;
        }

        /// <summary>
        /// Получить уникальный идентификатор сущности, а при его отсутствии - предопределенный. Необходим для кэширования сложных сущностей при их отсутствии в БД.
        /// </summary>
        /// <returns>Уникальный идентификатор</returns>
        public IUniqueIdentifier GetUIDOrPredefinedUID() => UID ?? GetOrGeneratePredefinedUID();

        /// <summary>
        /// Set #UID PROPERTY if it differs
        /// </summary>
        internal void SetUID(IUniqueIdentifier uid)
        {
            // Static object.Equals handles null on either side, so an equal identifier, including
            // null replacing null, never reaches the virtual UID setter.
            if (Equals(UID, uid))
                return;

            UID = uid;
        }

        /// <summary>
        /// Get Or Generate #PredefinedUID PROPERTY
        /// </summary>
        public IUniqueIdentifier GetOrGeneratePredefinedUID()
        {
            // Generated lazily and cached, so repeated calls return the same identifier until
            // PredefinedUID is assigned through its public setter.
            if (PredefinedUID != null) 
                return PredefinedUID;

            PredefinedUID = new UniqueIdentifierGuid(EntityManagerHelper.NewSequentialGuid());
            return PredefinedUID;
        }

        /// <summary>
        /// Очищает словарь
        /// </summary>
        protected virtual void ClearValues()
        {
            // Replaces the dictionary with the one GetUnchangedValuesDictionary returns, which
            // also puts IsChangedWithoutValuesCalculation back on its unchanged branch.
            ValuesDictionary = ValuesDictionary.GetUnchangedValuesDictionary();
        }

        internal virtual object GetCurrentValue(IEntityPropertyInfo property)
        {
            return GetCurrentValue(property.Id);
        }

        /// <summary>
        /// Возвращает значение свойства.
        /// </summary>
        /// <returns>Значение свойства</returns>
        protected object GetCurrentValue(string name)
        {
            var id = GetFullPropertyId(name);
            return GetCurrentValue(id);
        }

        protected object GetCurrentValue(int id)
        {
            object value;
            // A missing id and a stored null both come back as null, so callers cannot tell them
            // apart.
            if (ValuesDictionary.TryGetCurrentValue(id, out value))
                return value;
            return null;
        }

        /// <summary>
        /// Get full id by property name.
        /// </summary>
        protected int GetFullPropertyId(string propertyName)
        {
            // Id is read from the result directly, so the name must resolve to a property of
            // EntityType.
            var property = EntityType.GetProperty(propertyName);
            return property.Id;
        }

        protected void SetCurrentValue(IEntityPropertyInfo property, object value)
        {
            SetCurrentValue(property.Id, value);
        }

        /// <summary>
        /// Задает текущее значение свойства.
        /// </summary>
        /// <param name="propertyName">Имя свойства</param>
        /// <param name="value">Значение свойства</param>
        protected void SetCurrentValue(string propertyName, object value)
        {
            var id = GetFullPropertyId(propertyName);
            SetCurrentValue(id, value);
        }

        protected void SetCurrentValue(int propertyName, object value)
        {
            // The first current-value write upgrades the dictionary by passing the existing one to
            // the PropertyValuesDictionary constructor. Initial-value writes never upgrade it.
            if (ValuesDictionary is UnchangedPropertyValuesDictionary)
                ValuesDictionary = new PropertyValuesDictionary((UnchangedPropertyValuesDictionary)ValuesDictionary);
            ValuesDictionary.SetCurrentValue(propertyName, value);
        }

        protected bool IsInitialValueEqualTo(int propertyName, object value)
        {
            return ValuesDictionary.IsInitialValueEqualTo(propertyName, value);
        }

        protected bool IsValueEqualTo(int propertyName, object value)
        {
            return ValuesDictionary.IsValueEqualToCurrentValue(propertyName, value);
        }

        /// <summary>
        /// Возвращает значение свойства.
        /// </summary>
        /// <param name="property"></param>
        /// <returns></returns>
        public virtual object GetValue(IRuntimePropertyInfo property)
        {
            // The id property is never stored in the dictionary; its value is the record's UID.
            return !property.IsIdProperty() ? GetCurrentValue(property) : UID;
        }

        public virtual object GetRawValue(IRuntimePropertyInfo property)
        {
            return !property.IsIdProperty() ? GetCurrentRawValue(property) : UID;
        }

        private object GetCurrentRawValue(IRuntimePropertyInfo property)
        {
            object value;
            // Same contract as GetCurrentValue(int), but through the dictionary's raw lookup: an
            // absent id yields null.
            if (ValuesDictionary.TryGetCurrentValueRaw(property.Id, out value))
                return value;
            return null;
        }

        protected void SetInitialValue(IEntityPropertyInfo property, object value)
        {
            SetInitialValue(property.Id, value);
        }

        /// <summary>
        /// Задает исходное значение свойства.
        /// </summary>
        /// <param name="name">Имя свойства</param>
        /// <param name="value">Значение свойства</param>
        protected void SetInitialValue(string name, object value)
        {
            var id = GetFullPropertyId(name);
            SetInitialValue(id, value);
        }

        protected void SetInitialValue(int name, object value)
        {
            // Writes straight into the current dictionary without upgrading it, so on an existing
            // record only current-value writes mark it changed.
            ValuesDictionary.SetInitialValue(name, value);
        }

        public virtual void SetValue(IRuntimePropertyInfo propInfo, object value)
        {
            // A new record (UID null) stores values as initial values. An existing one stores them
            // as current values, which IsValueChanged and IsChanged then report. Example: on a
            // record with a UID, SetValue on Name makes IsValueChanged(Name) true.
            if (IsNew)
                SetInitialValue(propInfo, value);
            else
                SetCurrentValue(propInfo, value);
        }

        /// <summary>
        /// The processing flag is ignored at this level, so this behaves like the two-argument
        /// overload unless a subclass overrides it.
        /// </summary>
        public virtual void SetValue(IRuntimePropertyInfo propInfo, object value, bool processing)
        {
            SetValue(propInfo, value);
        }

        public bool IsValueChanged(IEntityPropertyInfo property)
        {
            // ModifiedAt, matched by property name, is never reported as changed, even when it has
            // a current value.
            if (property.Name.Equals(nameof(ModifiedAt)))
                return false;
            // Answers only from whether a current value exists for the property id.
            return ValuesDictionary.ContainesCurrentValue(property.Id);
        }

        public EntityType GetEntityType()
        {
            return _entityType;
        }

        /// <summary>
        /// Уникальный идентификатор.
        /// </summary>
        public virtual IUniqueIdentifier UID { get; protected set; }

        /// <summary>
        /// Возвращает логическое значение, указывающие, являются ли данные пустыми.
        /// (Актуально для встроенных сущностей).
        /// </summary>
        public virtual bool Empty
        {
            get
            {
                // The record counts as non-empty as soon as one dictionary key resolves to a
                // property that is neither system nor embedded. Keys that do not resolve are
                // skipped. An empty dictionary, or one holding only system-property keys, gives
                // true.
                foreach (var propertyName in ValuesDictionary.GetKeys())
                {
                    var property = EntityType.GetProperty(propertyName);
                    if (property == null || property.IsSystem() || property.IsEmbeddedProperty())
                        continue;

                    return false;
                }

                return true;
            }
        }

        private readonly EntityType _entityType;
        /// <summary>
        /// Return This Db Entity Type
        /// </summary>
        public virtual EntityType EntityType => _entityType;

        /// <summary>
        /// Get Is This Entity Full Loaded.  (Актуально для встроенных сущностей)
        /// </summary>
        public virtual bool IsFullLoaded
        {
            get
            {
                // A new record (UID null) always counts as fully loaded. Otherwise every property
                // that is not system, dynamically calculated or embedded must have an initial
                // value; current values alone do not count.
                var initValues = ValuesDictionary.GetInitialValue();
                return UID == null || EntityType.GetProperties().Where(
                    property => !property.IsSystem() && !property.IsDynamicallyCalculatedProperty() && !property.IsEmbeddedProperty())
                    .All(property => initValues.ContainsKey(property.Id));
            }
        }

        public virtual object this[string name]
        {
            get
            {
                // Resolves the name through EntityType and delegates to the property indexer. The
                // id indexer below does the same.
                IRuntimePropertyInfo property = EntityType.GetProperty(name);
                return this[property];
            }
            set
            {
                IRuntimePropertyInfo property = EntityType.GetProperty(name);
                this[property] = value;
            }
        }

        public virtual object this[int id]
        {
            get
            {
                IRuntimePropertyInfo property = EntityType.GetProperty(id);
                return this[property];
            }
            set
            {
                IRuntimePropertyInfo property = EntityType.GetProperty(id);
                this[property] = value;
            }
        }

        public virtual object this[IRuntimePropertyInfo property]
        {
            get
            {
                // Embedded properties are invisible through the indexers: reads give null and
                // writes are ignored.
                if (property.IsEmbeddedProperty()) 
                    return null;

                object result = GetValue(property);
                // An entity-valued property is exposed as that entity's identifier, its UID or
                // else its predefined UID, never as the entity object.
                var entity = result as IEntity;
                return entity != null ? entity.GetUIDOrPredefinedUID() : result;
            }
            set
            {
                if (property.IsEmbeddedProperty())
                    return;

                var entity = value as IEntity;
                // Assigning an entity stores its identifier. For an entity without a UID this
                // generates and caches that entity's predefined UID.
                SetValue(property, entity != null ? entity.GetUIDOrPredefinedUID() : value);
            }
        }

        /// <summary>
        /// Возвращает логическое значение, указывающие, 
        /// был ли запущен процесс удаления данного объекта.
        /// </summary>
        public bool IsDeleted { get; set; }

        /// <summary>
        /// Отменяет все локальные изменения объекта, 
        /// восстанавливая значения всех свойств.
        /// </summary>
        public virtual void RejectChanges()
        {
            // New records and records without changes are left as they are. Otherwise ClearValues
            // resets the dictionary.
            if (IsNew || !IsChanged) 
                return;
            
            ClearValues();
        }

        /// <summary>
        /// Обновляет базовые значения свойств данными из значений текущих свойств.
        /// </summary>
        protected virtual void AcceptChanges()
        {
            // ClearValues replaces the dictionary, so Merge has to run on the current one first.
            ValuesDictionary.Merge();
            ClearValues();
        }

        /// <summary>
        /// Возвращает логическое значение, указывающие, 
        /// были ли изменены значения свойств данными пользователя.
        /// </summary>
        public virtual bool IsChanged
        {
            get 
            {
                return IsChangedWithoutValuesCalculation();
            }
        }

        protected bool IsChangedWithoutValuesCalculation()
        {
            // New records always count as changed. An existing record counts only after its
            // dictionary has been upgraded and still holds current values. Example: a loaded
            // record with no edits gives false, and after one SetCurrentValue it gives true.
            return IsNew
                || !(ValuesDictionary is UnchangedPropertyValuesDictionary) && ValuesDictionary.HasCurrentValues();
        }

        /// <summary>
        /// Возвращает логическое значение, указывающие, является ли объект новым.
        /// </summary>
        public virtual bool IsNew => UID == null;

        internal object GetOriginalValue(IEntityPropertyInfo property)
        {
            object value;
            // Reads only initial values, ignoring pending edits; an absent id yields null.
            if (ValuesDictionary.TryGetInitialValue(property.Id, out value))
                return value;
            return null;
        }

        public string GetPresentationString()
        {
            // The empty-entity caption is used when the entity type has no presentation property,
            // or when that property's value is null.
            string presentationString = Resources.Model_EmptyEntityCaption;
            IRuntimePropertyInfo presentationProperty = EntityTypeHelper.GetPresentationProperty(EntityType);
            if (presentationProperty == null) return presentationString;
            
            return GetValue(presentationProperty)?.ToString() ?? presentationString;
        }

        /// <summary>
        /// PredefinedUID of this record
        /// </summary>
        public IUniqueIdentifier PredefinedUID { get; set; }

        /// <summary>
        /// CreatedBy of this record
        /// </summary>
        public string CreatedBy
        {
            get => (string)GetCurrentValue(nameof(CreatedBy));
            set
            {
                // While loading, and for new or deleted records, the value goes to initial values
                // so no change is recorded. Otherwise it becomes a pending current value. The
                // three audit setters below follow the same rule.
                if (_isLoading || IsNew || IsDeleted)
                    SetInitialValue(nameof(CreatedBy), value);
                else
                    SetCurrentValue(nameof(CreatedBy), value);
            }
        }

        /// <summary>
        /// ModifiedBy of this record
        /// </summary>
        public string ModifiedBy
        {
            get => (string)GetCurrentValue(nameof(ModifiedBy));
            set
            {
                if (_isLoading || IsNew || IsDeleted)
                    SetInitialValue(nameof(ModifiedBy), value);
                else
                    SetCurrentValue(nameof(ModifiedBy), value);
            }
        }

        /// <summary>
        /// ModifiedAt of this record
        /// </summary>
        public DateTime ModifiedAt
        {
            // A value must be present: GetCurrentValue returns null for an absent one, and
            // unboxing null to DateTime throws.
            get => (DateTime) GetCurrentValue(nameof(ModifiedAt));
            set
            {
                if (_isLoading || IsNew || IsDeleted)
                    SetInitialValue(nameof(ModifiedAt), value);
                else
                    SetCurrentValue(nameof(ModifiedAt), value);
            }
        }

        /// <summary>
        /// CreatedAt of this record
        /// </summary>
        public DateTime CreatedAt
        {
            // Falls back to ModifiedAt when CreatedAt is absent. Example: CreatedAt unset and
            // ModifiedAt 10:00 gives 10:00; both unset throws on the unboxing.
            get => (DateTime)(GetCurrentValue(nameof(CreatedAt)) ?? GetCurrentValue(nameof(ModifiedAt)));
            set
            {
                if (_isLoading || IsNew || IsDeleted)
                    SetInitialValue(nameof(CreatedAt), value);
                else
                    SetCurrentValue(nameof(CreatedAt), value);
            }
        }
    }
}
