/*
 * Implements IEntity as a read-only entity whose property values are computed, not stored. The
 * string indexer looks a property up on the entity type, and GetTestValueForType derives a value
 * for that property's type from the entity's number. The other value accessors and explicit
 * indexers forward to that indexer by property name. Most setters and the edit, load, validation
 * and change-tracking members do nothing or return fixed results, so the entity always reports
 * itself as new, fully loaded and unchanged. Reference-typed properties yield a further
 * PreviewEntity built from the same number.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataTree
{
    public class PreviewEntity : IEntity
    {
        /// <summary>
        /// With no name given, the name is built from the number: number 3 gives "Тест 3". Each
        /// instance gets a fresh Guid, so two previews built from the same arguments still have
        /// different UIDs.
        /// </summary>
        public PreviewEntity(EntityType entityType, int number, IEntityManager entityManager, string name= null)
        {
            //Должен наличиствовать UID, т.к. под него заточены корневки
            EntityManager = entityManager;
            _entityType = entityType;
            _number = number;
            _name = name ?? "Тест " + _number;
            UID = new UniqueIdentifierGuid(Guid.NewGuid());
        }

        #region IEntity #Calculations #Validation
        public IEntity ParentEntity { get; set; }
        
        /// <summary>
        /// Checks run in order and the first match wins. A reference type yields a new
        /// PreviewEntity on every call, each with its own fresh UID. Any type not matched falls
        /// through to the entity name.
        /// </summary>
        public object GetTestValueForType(EntityType type)
        {
            if (type.IsReferenceType)
                return new PreviewEntity(type, _number, EntityManager, "Ссылка"+_number);
            if (type.IsColorType())
                return new Color{B = (byte)(_number*10%256), G = 255, R = (byte)(_number*20%256), A = 255}.ToInt32();
            if (type.SystemType == typeof(int))
                return _number;
            if (type.SystemType == typeof(decimal))
                return (decimal)_number*(Convert.ToBoolean(_number%3) ? 1 : -1);
            if (type.SystemType == typeof(double))
                return (double)_number;
            if (type.SystemType == typeof(bool))
                return Convert.ToBoolean(_number % 2);
            if (type.SystemType == typeof(DateTime))
                return DateTime.Today.AddDays(_number);
            if (type.IsFileType())
                return "Файл" + _number;
            return _name;
        }

        public object GetValue(IRuntimePropertyInfo property)
        {
            // GetValue and GetRawValue both go through the name indexer, so processed and raw
            // values are always the same.
            return this[property.Name];
        }

        public object GetRawValue(IRuntimePropertyInfo property)
        {
            return this[property.Name];
        }

        /// <summary>
        /// Both SetValue overloads discard the value, so a later read still returns the generated
        /// value.
        /// </summary>
        public void SetValue(IRuntimePropertyInfo propInfo, object value)
        {
        }

        public void SetValue(IRuntimePropertyInfo propInfo, object value, bool processing)
        {
        }

        public bool IsValueChanged(IEntityPropertyInfo property)
        {
            return false;
        }

        public void BeginEdit()
        {}

        public void EndEdit()
        {}

        public void CancelEdit()
        {}
        
        public void BeginLoad()
        { }

        public void EndLoad()
        { }

        /// <summary>
        /// No validation is supported here, and this method and GetValidationContext both return
        /// null.
        /// </summary>
        public IEnumerable<IEntityValidationRule> GetValidationRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            return null;
        }

        public ValidationContext GetValidationContext(bool deepScan = false)
        {
            return null;
        }
        
        public int CompareTo(object obj)
        {
            // Every comparison returns 0, so previews have no ordering among themselves.
            return 0;
        }

        public EntityType GetEntityType()
        {
            return _entityType;
        }

        #endregion

        #region IEntity #State
        public IUniqueIdentifier UID { get; }

        public bool Empty { get { return false; } }

        private readonly string _name;
        private readonly EntityType _entityType;
        private readonly int _number;

        public EntityType EntityType { get { return _entityType; } }

        public bool IsFullLoaded { get { return true; } }

        /// <summary> Gets or sets entity property value by common property </summary>
        /// <param name="name">Name of the property</param>
        public object this[string name]
        {
            // "EntityIcon" gives null and "ParentEntity" gives the assigned parent. A name
            // declared on the entity type gives a value for that property's type, so an int
            // property on entity number 4 reads 4. Any other name gives the entity name.
            get
            {
                if (name == "EntityIcon")
                    return null;
                if (name == "ParentEntity")
                    return ParentEntity;
                if (_entityType.GetProperty(name, null) != null)
                {
                    var prop = _entityType.GetProperty(name, null);
                    return GetTestValueForType(prop.PropertyType);
                }
                return _name;
            }
            // Writes through any indexer are ignored.
            set { }
        }

        /// <summary>
        /// The typed indexers forward to the name indexer, so every kind of property info resolves
        /// the same way.
        /// </summary>
        object IEntity.this[IRuntimePropertyInfo property]
        {
            get { return this[property.Name]; }
            set { }
        }

        object IEntity.this[IModelPropertyInfo property]
        {
            get { return this[property.Name]; }
            set { }
        }

        object IEntity.this[CombinedEntityPropertyInfo property]
        {
            get { return this[property.Name]; }
            set { }
        }

        public IEntity Owner { get { return null; } }

        public IEntityPropertyInfo OwnerProperty { get { return null; } }


        public bool IsPropertyLoaded(IRuntimePropertyInfo property)
        {
            return true;
        }
        public void InitDefaults(SysUser getCurrentUser)
        {
        } 

        public void CopyFrom(IEntity source, bool copyEmptyValues = true)
        {
        }

        public void RejectChanges()
        { }

        public bool IsChanged { get { return false; } }

        public void RefreshPropertyModification()
        { }

        public void RefreshArray<T>(IArrayType<T> arrayEntity, string propertyName) where T : class, IEntity
        { }

        public void FillEntityFromDictionary(DbDataReader values, List<ModelEntityFillStructureElement> structure)
        { }

        /// <summary>
        /// Each call returns a new empty dictionary, so there are never changed values or stored
        /// values to report.
        /// </summary>
        public PropertyValueDictionaryInt GetChangedValues()
        {
            return new PropertyValueDictionaryInt();
        }

        public PropertyValueDictionaryInt GetAllValues()
        {
            return new PropertyValueDictionaryInt();
        }

        #endregion

        #region  IEntity #Load

        public string CreatedBy { get; set; }

        public DateTime CreatedAt { get; set; }

        /// <summary>
        /// Reads always give false, but assigning the property throws NotSupportedException.
        /// </summary>
        public bool IsDeleted { get { return false; }
            set { throw new NotSupportedException(); }
        }

        public bool IsNew
        {
            get { return true; }
        }

        public IUniqueIdentifier PredefinedUID
        {
            get;
            set;
        }

        /// <summary>
        /// Both methods return null whatever UID and PredefinedUID hold.
        /// </summary>
        public IUniqueIdentifier GetUIDOrPredefinedUID()
        {
            return null;
        }

        public IUniqueIdentifier GetOrGeneratePredefinedUID()
        {
            return null;
        }

        public string GetPresentationString()
        {
            return _name;
        }

        #endregion

        #region  IEntity #Operatoins
        public IEntityManager EntityManager { get; }

        public ImageSource IconImageSource { get { return null; }}

        public void OnBeforeDelete()
        {
        }

        #endregion

        #region Валидация и сборка графа вычислений

        public IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
        {
            return new List<string>();
        }
        #endregion

        #region Modifications

        public string ModifiedBy { get; set; }

        public DateTime ModifiedAt { get; set; }

        #endregion

        public override string ToString()
        {
            return GetPresentationString();
        }

        /// <summary>
        /// The database value of a preview is its UID object.
        /// </summary>
        public object GetValueForDb()
        {
            return UID;
        }

        public void LoadIfNotFullLoaded()
        {
        }

        public void SetValue(CombinedEntityPropertyInfo propInfo, object value, bool processing = true)
        {
        }
    }
}
