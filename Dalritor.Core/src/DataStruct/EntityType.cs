/*
 * Abstract base for model entity types. It holds the property infos declared on this type,
 * meta-property values for the type and meta-property values for each property, and a recursive
 * reader-writer lock guards the meta-value dictionaries. A meta-value lookup checks this type's
 * dictionaries first and then walks up the BaseEntityType chain; MetaProperty.UnsetValue means
 * nothing was found. Editing runs through BeginEdit, EndEdit and CancelEdit: subclasses supply an
 * EditingCopy snapshot, IsChanged and GetDifference compare that snapshot with this instance, and
 * EndEdit raises Changed with the differences. Listing, sorting and validating properties all rely
 * on the abstract GetProperties, which subclasses can build with GetMembers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Threading;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Events;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct
{
    [UIObjectInfoProvider(typeof (ModelUIObjectInfoProvider))]
    public abstract class EntityType : EntityMemberInfo,
        IEntityPropertyInfoProvider,
        IEntityTypeChangeable,
        IRevertibleChangeTracking,
        IKeyObject,
        IValueInDbProvider,
        IObjectMetaPropertyProvider,
        IDalritorDependency
    {
        public const string IMAGE_PROPERTY = "Image";
        /// <summary>
        /// Name passed to DependencyMetaProperty.Register for IconMetaProperty at the end of the
        /// class.
        /// </summary>
        public const string ICON_METAPROPERTY = "Icon";
        public const string IS_ABSTRACT_TYPE = "IsAbstract";
        public const string IS_TABLE_TYPE = "IsTableType";
        public const string CLUSTERED_INDEX = "ClusteredIndex";
        public const string CLUSTERED_INDEX_UNIQUE = "ClusteredIndexUnique";

        /// <summary>
        /// Recursion support is required. SetMetaValue with localized=true calls GetMetaValue,
        /// which takes a read lock while the write lock is still held, and a non-recursive lock
        /// would throw there.
        /// </summary>
        private readonly ReaderWriterLockSlim _metaValuesLock =
            new ReaderWriterLockSlim(LockRecursionPolicy.SupportsRecursion);

        /// <summary>
        /// Only the properties declared on this type. Inherited ones are appended by GetMembers
        /// when it walks BaseEntityType. CloneMembers and CopyMembersFrom copy this collection, and
        /// Dispose disposes its items.
        /// </summary>
        protected readonly
            EntityPropertyInfoCollection
          Members = new EntityPropertyInfoCollection();

        /// <summary>
        /// Values set directly on this type. A missing key is not the same as a stored null: a
        /// missing key lets GetMetaValue fall through to the base type.
        /// </summary>
        protected readonly Dictionary<DependencyMetaProperty,object> MetaPropertiesValues =
            new Dictionary<DependencyMetaProperty, object>();

        /// <summary>
        /// Keyed by property info instance, so the key must be the same object the caller passes
        /// in. CloneMembers re-keys the entries to the cloned members for exactly this reason.
        /// </summary>
        protected readonly Dictionary<IModelPropertyInfo, Dictionary<DependencyMetaProperty, object>>
            PropertiesMetaPropertiesValues = new Dictionary<IModelPropertyInfo, Dictionary<DependencyMetaProperty, object>>();

        protected EntityType()
        {
        }

        protected EntityType(string name)
        {
            Name = name;
        }

        /// <summary>
        /// Description, Browsable and DisplayName are not stored here; each one is delegated to a
        /// UIMetaProperty helper.
        /// </summary>
        public string Description
        {
            get { return UIMetaProperty.GetDescription(this); }
        }

        /// <summary>
        /// The setter is internal; subclasses set the model through SetModel.
        /// </summary>
        public virtual IModel Model { get; internal set; }

        /// <summary>
        /// Whether an edit is open depends only on EditingCopy being non-null. BeginEdit, EndEdit
        /// and CancelEdit each check this flag first.
        /// </summary>
        protected bool IsEditing
        {
            get { return EditingCopy != null; }
        }

        public bool Browsable
        {
            get { return UIMetaProperty.GetBrowsable(this); }
        }

        public string DisplayName
        {
            get { return UIMetaProperty.GetDisplayName(this); }
        }

        /// <summary>
        /// Lets EndEdit skip computing a difference when nobody has subscribed to Changed.
        /// </summary>
        private bool NeedToNotifyAboutChanges
        {
            get { return Changed != null; }
        }

        #region IChangeTracking Members

        /// <summary>
        /// IRevertibleChangeTracking is mapped onto the edit cycle: rejecting changes cancels the
        /// edit, and accepting them ends it.
        /// </summary>
        public void RejectChanges()
        {
            CancelEdit();
        }

        public void AcceptChanges()
        {
            EndEdit();
        }

        /// <summary>
        /// Always false when no edit is open. During an edit it is true as soon as the snapshot and
        /// the current state differ in at least one entry.
        /// </summary>
        public virtual bool IsChanged
        {
            get
            {
                return EditingCopy != null &&
                       EntityTypeDiff.GetDifference(EditingCopy, this).Any();
            }
        }

        #endregion

        /// <summary>
        /// The name is the identity of the type here, and GetValueForDb also returns it as the
        /// database value.
        /// </summary>
        public string Key
        {
            get { return Name; }
        }

        public virtual bool CanHaveRawValues
        {
            get { return false; }
        }

        /// <summary>
        /// Flattens only this type's local values, without inherited ones. Type-level values are
        /// keyed by the meta-property name and per-property values by "property.meta"; for example,
        /// meta property Caption on property Title gives the key "Title.Caption".
        /// </summary>
        public override Dictionary<string, object> GetRawMetaValues()
        {
            var rawValues = new Dictionary<string, object>();
            rawValues.AddRange(MetaPropertiesValues.ToDictionary(pair => pair.Key.Name, pair => pair.Value));
            rawValues.AddRange(PropertiesMetaPropertiesValues.SelectMany(
                pair => pair.Value.ToDictionary(it => pair.Key.Name + "." + it.Key.Name, it => it.Value)));
            return rawValues;
        }

        public override IModel GetModel()
        {
            return Model;
        }

        protected void SetModel(IModel model)
        {
            Model = model;
        }

        /// <summary>
        /// Calling this a second time during an open edit does not take a new snapshot. Nested
        /// BeginEdit calls therefore keep comparing against the first one.
        /// </summary>
        public override void BeginEdit()
        {
            if (!IsEditing)
            {
                InternalBeginEdit();
            }
        }

        /// <summary>
        /// The difference is only requested when Changed has subscribers. The event fires after
        /// InternalEndEdit, and only when the difference holds at least one entry, so an edit with
        /// no changes raises nothing.
        /// </summary>
        public override void EndEdit()
        {
            if (IsEditing)
            {
                bool needToNotify = NeedToNotifyAboutChanges;
 IEnumerable<EntityTypeDiff> difference = null;
                if (needToNotify)
                {
                    difference = GetDifference();
                }
                InternalEndEdit();
                if (difference != null && difference.Any())
                {
                    OnChanged(difference);
                }
            }
        }

        public override void CancelEdit()
        {
            if (IsEditing)
            {
                InternalCancelEdit();
            }
        }

        public event EventHandler<EntityTypeChangedEventArgs> Changed;

        /// <summary>
        /// Passes EditingCopy as the "before" side, and EditingCopy is null outside an edit. Call
        /// this only while IsEditing is true.
        /// </summary>
        public IEnumerable<EntityTypeDiff> GetDifference()
        {
            return EntityTypeDiff.GetDifference(EditingCopy, this);
        }

        /// <summary>
        /// Categories are collected from inherited properties as well. The comparer orders
        /// properties using that category order.
        /// </summary>
        public IEnumerable<IRuntimePropertyInfo> GetSortedProperties(bool allowObjectProperties)
        {
            IEnumerable<string> categoryNames = GetCategoriesInOrder(true);

            return GetSortedProperties(allowObjectProperties, new PropertyInfoSequenceComparer(categoryNames));
        }

        /// <summary>
        /// Distinct category names, sorted alphabetically with the default string comparer.
        /// </summary>
        public IEnumerable<string> GetCategoriesInOrder(bool includeInheritance)
        {
            // переходим в массив, иначе далее будет перезапрос, так что свойства создадутся заново
            return GetProperties(includeInheritance).Select(UIMetaProperty.GetCategory).Distinct().OrderBy(p => p).ToArray();
        }

        /// <summary>
        /// The admin check uses the identity held by the authentication service. Non-admins, and
        /// everyone when the type is an additional entity type, get the list without properties for
        /// which IsSystem() is true.
        /// </summary>
        public IEnumerable<IRuntimePropertyInfo> GetSortedNotSystemProperties(ISecurityService securityService)
        {
            IEnumerable<IRuntimePropertyInfo> sortedProperty = GetSortedProperties(false);
            if (!securityService.AuthorizationManager.IsAdmin(securityService.AuthenticationService.Identity) || EntityTypeExtension.IsAdditionalEntityType(this))
            {
                sortedProperty = sortedProperty.Where(p => !p.IsSystem()).ToList();
            }
            return sortedProperty;
        }

        /// <summary>
        /// With allowObjectProperties false, properties for which IsSystem() is true are dropped.
        /// Array.Sort is not stable, so properties the comparer ranks as equal may come out in any
        /// order.
        /// </summary>
        public IEnumerable<IRuntimePropertyInfo> GetSortedProperties(bool allowObjectProperties, IComparer<IRuntimePropertyInfo> sortMethod)
        {
            // переходим в массив, иначе далее будет перезапрос, так что свойства создадутся заново
            IEnumerable<IRuntimePropertyInfo> prop = GetProperties(true);
            IRuntimePropertyInfo[] properties;
            if (!allowObjectProperties)
            {
                properties = prop.Where(propertyInfo => !propertyInfo.IsSystem()).ToArray();
            }
            else
            {
                properties = prop.ToArray();
            }
            Array.Sort(properties, sortMethod);
            return properties;
        }

        public abstract IRuntimePropertyInfo GetProperty(string name, bool inherit);

        #region GetMetaValue Methods

        public object GetMetaValue(DependencyMetaProperty metaProperty)
        {
            return GetMetaValue(metaProperty, false, true);
        }

        public void SetMetaValue(DependencyMetaProperty metaProperty, object value)
        {
            SetMetaValue(metaProperty, value, false);
        }

        /// <summary>
        /// For localized strings, the new text is merged into the current value through
        /// LocalizedStringParser.SetValue. That current value is read with inheritance on, so when
        /// nothing is set locally the base type's string is the starting point.
        /// </summary>
        public virtual void SetMetaValue(DependencyMetaProperty metaProperty, object value,
            bool localized)
        {
            using (_metaValuesLock.GetWriterLock())
            {
                if (localized && value is string)
                    value = LocalizedStringParser.SetValue((string)value, (string)GetMetaValue(metaProperty, false, true));
                if (MetaPropertiesValues.ContainsKey(metaProperty))
                {
                    MetaPropertiesValues[metaProperty] = value;
                }
                else
                {
                    MetaPropertiesValues.Add(metaProperty, value);
                }
            }
        }

        /// <summary>
        /// The inner dictionary for a property is created on its first write; after that, a value
        /// is added or overwritten.
        /// </summary>
        public void SetMetaValue(IModelPropertyInfo propertyInfo, DependencyMetaProperty metaProperty, object value, bool localized)
        {
            using (_metaValuesLock.GetWriterLock())
            {
                if (localized && value is string)
                    value = LocalizedStringParser.SetValue((string)value, (string)GetMetaValue(propertyInfo, metaProperty, false, true));
                Dictionary<DependencyMetaProperty, object> propMetaValues;
                if (!PropertiesMetaPropertiesValues.TryGetValue(propertyInfo, out propMetaValues))
                {
                    propMetaValues = new Dictionary<DependencyMetaProperty, object>();
                    PropertiesMetaPropertiesValues.Add(propertyInfo, propMetaValues);
                }
                if (propMetaValues.ContainsKey(metaProperty))
                {
                    propMetaValues[metaProperty] = value;
                }
                else
                {
                    propMetaValues.Add(metaProperty, value);
                }
            }
        }

        /// <summary>
        /// The local dictionary is read under the read lock. The lock is released before recursing,
        /// so each base type takes only its own lock. canInheritFromBase=false stops the search at
        /// this type. With localized=true, strings pass through LocalizedStringParser.GetValue.
        /// </summary>
        public virtual object GetMetaValue(DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase)
        {
            using (_metaValuesLock.GetReaderLock())
            {
                object result;
                if (MetaPropertiesValues.TryGetValue(metaProperty, out result))
                {
                    if (localized && result is string)
                        return LocalizedStringParser.GetValue((string)result);
                    
                    return result;
                }
            }
            if (BaseEntityType != null && canInheritFromBase)
            {
                return BaseEntityType.GetMetaValue(metaProperty, localized, true);
            }
            return MetaProperty.UnsetValue;
        }

        /// <summary>
        /// A property declared on this type has no entry on the base type to fall back to, so the
        /// walk stops there. Otherwise the same property instance is looked up on the base type,
        /// recursively.
        /// </summary>
        public object GetMetaValue(IModelPropertyInfo propertyInfo, DependencyMetaProperty metaProperty, bool localized, bool canInheritFromBase)
        {
            using (_metaValuesLock.GetReaderLock())
            {
                Dictionary<DependencyMetaProperty, object> propMetaValues;
                object result;
                if (PropertiesMetaPropertiesValues.TryGetValue(propertyInfo, out propMetaValues) &&
                    propMetaValues.TryGetValue(metaProperty, out result))
                {
                    if (localized && result is string)
                        return LocalizedStringParser.GetValue((string)result);

                    return result;
                }
            }
            if (BaseEntityType != null && propertyInfo.DeclaringType != this && canInheritFromBase)
            {
                return BaseEntityType.GetMetaValue(propertyInfo, metaProperty, localized, true);
            }
            return MetaProperty.UnsetValue;
        }
        
        /// <summary>
        /// Skips this type's own value and starts at the base type. For type-level values, the
        /// result equals what GetMetaValue would return after ClearMetaValue removed the local
        /// entry.
        /// </summary>
        public virtual object GetParentMetaValue(DependencyMetaProperty metaProperty, bool localized)
        {
            if (BaseEntityType != null)
            {
                return BaseEntityType.GetMetaValue(metaProperty, localized, true);
            }
            return MetaProperty.UnsetValue;
        }
        public object GetParentMetaValue(IModelPropertyInfo propertyInfo, DependencyMetaProperty metaProperty, bool localized)
        {
            if (BaseEntityType != null)
            {
                return BaseEntityType.GetMetaValue(propertyInfo, metaProperty, localized, true);
            }
            return MetaProperty.UnsetValue;
        }

        #endregion

        #region ClearMetaValue Methods

        /// <summary>
        /// Removing the entry is how a type goes back to inheriting. Clearing a key that was never
        /// set does nothing.
        /// </summary>
        public virtual void ClearMetaValue(DependencyMetaProperty metaProperty)
        {
            ClearMetaValue(metaProperty, false);
        }
        public void ClearMetaValue(IModelPropertyInfo propertyInfo, DependencyMetaProperty metaProperty)
        {
            ClearMetaValue(propertyInfo, metaProperty, false);
        }
        /// <summary>
        /// With alreadyLocked the lock is taken through UpgradeToWriterLock instead of
        /// GetWriterLock; the removal itself is the same either way.
        /// </summary>
        private void ClearMetaValue(DependencyMetaProperty name, bool alreadyLocked)
        {
            if (alreadyLocked)
            {
                using (_metaValuesLock.UpgradeToWriterLock())
                    MetaPropertiesValues.Remove(name);
            }
            else
            {
                using (_metaValuesLock.GetWriterLock())
                    MetaPropertiesValues.Remove(name);
            }
        }

        /// <summary>
        /// When the property has no inner dictionary, nothing happens. Removing the last value
        /// leaves an empty inner dictionary in place, and a read then falls through to inheritance
        /// as if unset.
        /// </summary>
        private void ClearMetaValue(IModelPropertyInfo propertyInfo, DependencyMetaProperty name, bool alreadyLocked)
        {
            if (alreadyLocked)
            {
                using (_metaValuesLock.UpgradeToWriterLock())
                {
                    Dictionary<DependencyMetaProperty, object> propMetaValues;
                    if (PropertiesMetaPropertiesValues.TryGetValue(propertyInfo, out propMetaValues))
                    {
                        propMetaValues.Remove(name);
                    }
                }
            }
            else
            {
                using (_metaValuesLock.GetWriterLock())
                {
                    Dictionary<DependencyMetaProperty, object> propMetaValues;
                    if (PropertiesMetaPropertiesValues.TryGetValue(propertyInfo, out propMetaValues))
                    {
                        propMetaValues.Remove(name);
                    }
                }
            }
        }
        
        #endregion

        /// <summary>
        /// Example: DisplayName "Customer" with Name "Cust" gives "Customer (Cust)". A blank
        /// display name gives just the name.
        /// </summary>
        public override string ToString()
        {
            if (!DisplayName.IsNullOrWhiteSpace())
            {
                return "{0} ({1})".FormatStr(DisplayName, Name);
            }
            return Name;
        }

        public object GetValueForDb()
        {
            return Name;
        }

        public override EntityType GetEntityType()
        {
            return this;
        }

        /// <summary>
        /// Implementations must leave EditingCopy non-null. Otherwise IsEditing stays false, and
        /// EndEdit and CancelEdit silently do nothing.
        /// </summary>
        protected internal abstract void InternalBeginEdit();

        /// <summary>
        /// Ends editing on the members declared on this type only, not on inherited members.
        /// </summary>
        protected virtual void InternalEndEdit()
        {
            foreach (IModelPropertyInfo propertyInfo in Members)
            {
                propertyInfo.EndEdit();
            }
        }

        /// <summary>
        /// Replaces both local meta-value dictionaries with the snapshot's contents under the write
        /// lock. Members themselves are not restored here.
        /// </summary>
        protected virtual void InternalCancelEdit()
        {
            using (_metaValuesLock.GetWriterLock())
            {
                if (EditingCopy != null)
                {//Метод принадлежит и корневому классу так что возможен вариант, когда редактирование отменяется на корневом классе.
                    MetaPropertiesValues.Clear();
                    MetaPropertiesValues.AddRange(EditingCopy.MetaPropertiesValues);
                    PropertiesMetaPropertiesValues.Clear();
                    PropertiesMetaPropertiesValues.AddRange(EditingCopy.PropertiesMetaPropertiesValues);
                }
            }
        }

        /// <summary>
        /// The delegate is copied to a local before the null check, so a handler unsubscribing on
        /// another thread cannot cause a null invocation.
        /// </summary>
        private void OnChanged(IEnumerable<EntityTypeDiff> difference)
        {
            EventHandler<EntityTypeChangedEventArgs> handler = Changed;
            if (handler != null)
                handler(this, new EntityTypeChangedEventArgs(this, difference));
        }

        

        #region IObjectMetaPropertyProvider Members

        /// <summary>
        /// Nothing to prepare before saving at this level.
        /// </summary>
        public void OnBeforeSave()
        {
        }

        /// <summary>
        /// Validation runs in three passes. First, the type's own meta properties. Second, the
        /// properties declared here that have no PropertyType, each reported as an Error with a
        /// path of model, type, property and meta property. Third, the meta properties of every
        /// property, inherited ones included.
        /// </summary>
        public IEnumerable<ValidationModelResult> Validate(
            IExpressionParsing expressionParsing, IExpressionValidator expressionValidator)
        {
            var result = new List<ValidationModelResult>();
            foreach (DependencyMetaProperty metaProperty in
                DependencyMetaProperty.GetMetaProperties(this))
            {
                result.AddRange(metaProperty.Validate(this, expressionParsing, expressionValidator));
            }
            foreach (IRuntimePropertyInfo propertyInfo in GetProperties(false))
            {
                if (propertyInfo.PropertyType == null)
                {
                    result.Add(new ValidationModelResult(ValidationResultLevel.Error,
                        string.Format("У свойства {0} не задан тип.", propertyInfo.Caption),
                        new[]
                        {"Модель", "Тип:" +  EntityTypeUIExtension.GetCaption(propertyInfo.ReflectedType),
                        "Свойство:" + PropertyUIHelper.GetCaption(propertyInfo), "Метасвойство:RegEx"}));
                }
            }
            foreach (IRuntimePropertyInfo propertyInfo in GetProperties(true))
            {
                foreach (DependencyMetaProperty metaProperty in
                    DependencyMetaProperty.GetMetaProperties(propertyInfo))
                {
                    result.AddRange(metaProperty.Validate(propertyInfo, expressionParsing, expressionValidator));
                }
            }
            return result;
        }

        #endregion


        /// <summary>
        /// Type-level values are copied first. Each member is then cloned, and its per-property
        /// values are re-keyed to the clone so lookups on copyTo find them. Values that implement
        /// ICloneable are cloned; all others are shared with the source.
        /// </summary>
        protected void CloneMembers(EntityType copyTo)
        {
            copyTo.CopyMetaPropertiesFrom(this);
            foreach (IModelPropertyInfo member in Members)
            {
                var clone = (IModelPropertyInfo)member.Clone();
                copyTo.Members.Add(clone);
                if (PropertiesMetaPropertiesValues.ContainsKey(member))
                {
                    Dictionary<DependencyMetaProperty, object> propertyMetaPropertyValues =
                        PropertiesMetaPropertiesValues[member].ToDictionary(it => it.Key, it => (it.Value as ICloneable)?.Clone() ?? it.Value);
                    copyTo.PropertiesMetaPropertiesValues.Add(clone, propertyMetaPropertyValues);
                }
            }
        }

        #region IEntityPropertyInfoProvider Members

        public abstract IRuntimePropertyInfo GetProperty(int globalId, bool inherit = true);

        public abstract IEnumerable<IRuntimePropertyInfo> GetProperties(bool inherit = true, Func<IRuntimePropertyInfo, bool> filter = null);

        #endregion

        /// <summary>
        /// By default a type contributes no entity validation rules.
        /// </summary>
        public virtual IEnumerable<IEntityValidationRule> GetEntityValidationRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            return new IEntityValidationRule[0];
        }

        #region Members Methods

        /// <summary>
        /// The filter sees runtime wrappers but is applied to model properties. A member that
        /// passes is wrapped again afterwards, so createRuntimeMemberFunc runs twice for it.
        /// Base-type members are appended after the type's own. For example, B : A with x on B and
        /// y on A gives [x, y], with no merging by name.
        /// </summary>
        protected IEnumerable<T> GetMembers<T>(bool inherit, Func<IModelPropertyInfo, T> createRuntimeMemberFunc, Func<IRuntimePropertyInfo, bool> filter = null)
            where T : IRuntimePropertyInfo
        {
            IEnumerable<IModelPropertyInfo> members = Members.GetMembers();
            if (filter != null)
            {
                members = members.Select(createRuntimeMemberFunc).Where(
                    it => filter(it)).Select(it => it.GetModelProperty());
            }
            var result = members.Select(createRuntimeMemberFunc).ToList();
            if (inherit && BaseEntityType != null)
            {
                foreach (T memberInfo in BaseEntityType.GetMembers(true, createRuntimeMemberFunc, filter))
                {
                    result.Add(memberInfo);
                }
            }
            return result;
        }

        #endregion

        #region IEntityTypeChangeable Members

        /// <summary>
        /// Snapshot taken by InternalBeginEdit; it is null when no edit is open.
        /// </summary>
        protected internal abstract EntityType EditingCopy { get; }

        /// <summary>
        /// Appends clones of the source's members with this type as their new owner. Existing
        /// members are kept, and meta values are not copied.
        /// </summary>
        protected internal void CopyMembersFrom(EntityType copyFrom)
        {
            foreach (IModelPropertyInfo propInfo in copyFrom.Members)
            {
                Members.Add((IModelPropertyInfo)((IEntityPropertyInfo)propInfo).Clone(this));
            }
        }

        #endregion

        /// <summary>
        /// Only the type's own members are disposed and cleared; base types are left alone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (IModelPropertyInfo info in Members)
                {
                    info.Dispose();
                }
                Members.Clear();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The source type is the provider itself when it is an EntityType, otherwise the
        /// ReflectedType of the runtime property. The local entry is always removed first. A new
        /// copy is added only when the source has values for the same property instance, and
        /// ICloneable values are cloned.
        /// </summary>
        public void CopyMetaPropertiesForPropertyFrom(IModelPropertyInfo property, IObjectMetaPropertyProvider metaPropertyProvider)
        {
            EntityType entityType = metaPropertyProvider as EntityType;
            if (entityType == null)
                entityType = (metaPropertyProvider as IRuntimePropertyInfo).ReflectedType;
            PropertiesMetaPropertiesValues.Remove(property);
            var dictionary = new Dictionary<DependencyMetaProperty, object>();
            if (entityType.PropertiesMetaPropertiesValues.ContainsKey(property))
            {
                PropertiesMetaPropertiesValues.Add(property, dictionary);
                foreach (var pair in entityType.PropertiesMetaPropertiesValues[property])
                {
                    dictionary.Add(pair.Key, (pair.Value as ICloneable)?.Clone() ?? pair.Value);
                }
            }
        }

        #region Inheritance Methods

        public abstract object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, SysUser currentUser);

        public abstract object ConvertValueDependingPropertyType(EntityType propertyType, object value);

        public abstract void AddChildType(EntityType entityType);

        public abstract IEnumerable<EntityType> GetDirectChildTypes();

        public abstract void RemoveChildType(EntityType entityType);

        /// <summary>
        /// Ищет среди возможных родителей данной сущности, либо саму сущность, с рангом который указан в аргументе.
        /// </summary>
        /// <param name="minRank">Искомое значение ранга</param>
        /// <returns>Сущность или сущность-родитель, ранг которой равен переданному значению</returns>
        public EntityType GetParentOrSelfWithRank(int minRank)
        {
            // Matches on exact equality while walking upward. For example, with the chain
            // C(2)→B(1)→A(0), minRank 1 returns B and minRank 5 returns null.
            if (Rank == minRank)
                return this;
            if (BaseEntityType != null)
                return BaseEntityType.GetParentOrSelfWithRank(minRank);
            return null;
        }

        public abstract int Rank { get; }

        /// <summary>
        /// Null at the root type, which ends every inheritance walk in this class.
        /// </summary>
        public abstract EntityType BaseEntityType { get; set; }

        #endregion

        public abstract string PresentationExpression { get; set; }

        public abstract Type SystemType { get; }
        public abstract bool IsReferenceType { get; }

        public abstract void Validate(object value);

        public abstract IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property);

        public abstract object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value);

        #region MetaProperties

        /// <summary>
        /// Applies only to EntityType providers, and its default is null. A null or empty database
        /// string reads as null, and any other string goes through int.Parse, which throws on text
        /// that is not an integer. Values are written as invariant-culture digits.
        /// </summary>
        public static DependencyMetaProperty<int?> IconMetaProperty =
DependencyMetaProperty.Register(ICON_METAPROPERTY, true, provider => provider is EntityType,
    new DependencyMetaPropertySettings<int?>
    {
        DefaultValue = provider => null,
        ConvertFromDbValue = (provider, s) => s.IsNullOrEmpty() ? null : (int?) int.Parse(s),
        ConvertToDbValue =
            (provider, i) => !i.HasValue ? null : i.Value.ToString(CultureInfo.InvariantCulture)
    });

        #endregion

        /// <summary>
        /// Default wrapper that pairs a model property with this type; subclasses can override it
        /// to supply their own runtime property type.
        /// </summary>
        protected virtual IRuntimePropertyInfo CreateRuntimePropertyInfo(IModelPropertyInfo propInfo)
        {
            return new RuntimeEntityPropertyInfo(this, propInfo);
        }
    }
}
