/*
 * Defines an abstract model entity type that carries an inheritance link, a rank, a presentation
 * expression, its own members, meta-property values and a list of direct child types. The static
 * constructor registers two dependency meta-properties for these types: a sort-order string, which
 * is validated and normalized on save, and a copy-enabled flag. Changes follow an edit protocol.
 * BeginEdit leads to InternalBeginEdit, which snapshots state through the subclass's
 * CreateCopyBeforeEdit. Cancel restores from that snapshot through CancelEditMembers, and commit
 * just drops it. Property lookups take a private lock and search own members first, then recurse
 * into the base type; while editing they go through GetProperties instead.
 */
using Dalritor.Common;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Dalritor.Core.Security;
using System.Linq;
using SysUser = Dalritor.Core.DataStruct.StandardEntities.SysUser;

namespace Dalritor.Core.DataStruct.CustomModel
{
    /// <summary> Сущность </summary>
    [SecurityObjectProvider(typeof(DataSecurityObjectProvider))]
    public abstract class BaseReferenceEntityType : EntityType, IEntityTypeExpando
    {
        /// <summary>
        /// Taken only by the GetProperty and GetProperties overloads. Monitor locks are reentrant,
        /// so those methods can call each other on the same thread.
        /// </summary>
        private readonly object _forLock = new object();
        /// <summary>
        /// Hides the same-named constant of EntityType. It is the registered name of
        /// EntityOrderStringMetaProperty and appears in its validation messages.
        /// </summary>
        public new const string ENTITY_ORDER_PROPERTY_NAME = "EntityOrder";
        public const string IS_UNDER_VERSION_CONTROL_NAME = "IsUnderVersionControl";
        /// <summary>
        /// Наследник.
        /// </summary>
        private readonly List<EntityType> _childTypes = new List<EntityType>();

        /// <summary>
        /// Both fields are assigned once in the static constructor, and their registration
        /// predicate limits them to BaseReferenceEntityType providers.
        /// </summary>
        public static Dalritor.Core.DataStruct.Meta.DependencyMetaProperty<string> EntityOrderStringMetaProperty;
        public static Dalritor.Core.DataStruct.Meta.DependencyMetaProperty<bool> CopyEnabledMetaProperty;
        static BaseReferenceEntityType()
        {
            // Defaults to an empty string, meaning no sort order is configured.
            EntityOrderStringMetaProperty = Dalritor.Core.DataStruct.Meta.DependencyMetaProperty.Register<string>(ENTITY_ORDER_PROPERTY_NAME, true, provider => provider is BaseReferenceEntityType,
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        // Problems are collected rather than thrown, so an empty list means the
                        // value is valid.
                        List<ValidationModelResult> errors = new List<ValidationModelResult>();
                        // A provider that is not an EntityType yields no errors.
                        if(!(provider is EntityType et))
                        {
                            return errors;
                        }
                        var value = EntityOrderStringMetaProperty.GetValue(et);
                        // An empty value, or one that is only the default and not explicitly set,
                        // skips validation.
                        if (string.IsNullOrEmpty(value) || !EntityOrderStringMetaProperty.IsSet(provider))
                        {
                            return errors;
                        }
                        // Split on ";" into entries, each a property name with an optional "-"
                        // and direction. For example, "Name-asc;Code" gives ["Name","asc"] and
                        // ["Code"], and only "Name" and "Code" are looked up.
                        foreach (var rule in value.Split(';'))
                        {
                            // Only the first piece is checked. Each entry whose name is not found
                            // adds its own error, so a missing name listed twice gives two errors.
                            var props = rule.SplitAndTrim("-");
                            if (props.Length > 0 && EntityTypeExtension.GetProperty(et, props[0]) == null)
                            {
                                // The error carries the path model, type, meta-property, with the
                                // entity type name as its target.
                                errors.Add(new ValidationModelResult(ValidationResultLevel.Error,
                                    string.Format("Несуществующее свойство {0} в настройках сортировки", props[0]),
                                    new[] { "Модель", "Тип:" + et, "Метасвойство:" + ENTITY_ORDER_PROPERTY_NAME },
                                    et.Name));
                            }
                        }
                        return errors;
                    },
                    GetValueOnSave = (provider, value) =>
                    {
                        // Normalizes before storing. Null or empty passes through unchanged;
                        // anything else is parsed against this entity type and re-serialized, so
                        // the stored text is the converter's form, not the user's input.
                        var expression = value as string;
                        if (string.IsNullOrEmpty(expression))
                            return expression;

                        return EntityOrderTypeConverter.ToString(EntityOrderTypeConverter.ParseEntityOrderString(provider as EntityType, expression));
                    },
                    NeedPsWhenChanged = true,
                });
            // Defaults to true. Unlike the sort-order property, NeedPsWhenChanged is false.
            CopyEnabledMetaProperty = Dalritor.Core.DataStruct.Meta.DependencyMetaProperty.Register(COPY_ENABLED_PROPERTY, true, provider => provider is BaseReferenceEntityType,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => true,
                    NeedPsWhenChanged = false,
                });
        }
        /// <summary>
        /// Leaves the base type null, so rank stays 0 and no meta values are loaded.
        /// </summary>
        protected BaseReferenceEntityType(String name)
            : base(name)
        {
        }
        /// <summary>
        /// Builds a type from stored definitions and converts each meta-property value from its
        /// database form, with this type as the provider.
        /// </summary>
        protected BaseReferenceEntityType(IModel model, EntityType baseEntityType, EntityTypeDefinition entityTypeDefinition,
            IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
            : base(entityTypeDefinition.Name)
        {
            PresentationExpression = DISPLAY_NAME_PROPERTY;
            ((IEntityMemberExpando)this).SetId(entityTypeDefinition.Id);
            Model = model;
            // Goes through the property setter, not the field. That opens an edit and adds this
            // type to the base's child list.
            BaseEntityType = baseEntityType;
            // For example, a base of rank 1 gives rank 2, and a type without a base has rank 0.
            _rank = BaseEntityType == null ? 0 : BaseEntityType.Rank + 1;
            foreach (var propertyDefinition in metaPropertyDefinitions)
            {
                var p = DependencyMetaProperty.GetMetaPropertyByName(propertyDefinition.Name);
                MetaPropertiesValues.Add(p, p.ConvertFromDbValue(this, propertyDefinition.Value));
            }
        }

        /// <summary>
        /// Depth in the inheritance chain. It is recomputed only when this type's base is assigned
        /// or an edit is cancelled, not when an ancestor's rank changes later.
        /// </summary>
        private int _rank;
        public override Int32 Rank
        {
            get { return _rank; }
        }
        #region EntityType Members

        private EntityType _baseType;
        public override EntityType BaseEntityType
        {
            get { return _baseType; }
            set
            {
                // Opens the edit before replacing the field, so the snapshot records the previous
                // base.
                BeginEdit();
                _baseType = value;
                _rank = BaseEntityType == null ? 0 : BaseEntityType.Rank + 1;
                if (value != null)
                {
                    // Registers this type as a direct child of the new base. Nothing in this
                    // setter touches the previous base's child list.
                    value.AddChildType(this);
                }
            }
        }

        private String _presentationExpression;
        public override String PresentationExpression
        {
            get
            {
                // Inheritance applies only when the own value is null. With base "Name" and own
                // null the result is "Name"; with own "" it stays "".
                if (_presentationExpression == null && _baseType != null)
                {
                    return _baseType.PresentationExpression;
                }

                // A type with no base and no expression yields String.Empty, never null.
                return _presentationExpression ?? String.Empty;
            }
            set
            {
                BeginEdit();
                _presentationExpression = value;
            }
        }

        public override Type SystemType
        {
            get
            {
                // Walks up the chain to the root, and a root type reports IEntity.
                if (_baseType != null)
                {
                    return _baseType.SystemType;
                }

                return typeof(IEntity);
            }
        }

        public override Boolean IsReferenceType
        {
            get { return SystemType == typeof(IEntity); }
        }

        /// <summary>
        /// The null check runs before BeginEdit, so a rejected call leaves no edit open. The id
        /// comes from the caller, and the result is wrapped as a runtime property of this type.
        /// </summary>
        public virtual IRuntimePropertyInfo AddProperty(string name, EntityType propertyType, Int32 newId)
        {
            if (propertyType == null)
            {
                throw new EntityTypeNotExistsException("Тип не может быть NULL.");
            }

            BeginEdit();

            var propInfo = CreatePropertyInfo(name, propertyType);
            ((IEntityMemberExpando)propInfo).SetId(newId);

            Members.Add(propInfo);

            return CreateRuntimePropertyInfo(propInfo);
        }

        /// <summary>
        /// An unknown name is a silent no-op and opens no edit. A found property also loses its
        /// per-property meta values.
        /// </summary>
        public virtual void RemoveProperty(String propertyName)
        {
            var propInfo = Members.GetMember(propertyName);
            if (propInfo == null)
            {
                return;
            }

            BeginEdit();

            Members.Remove(propInfo);
            RemoveMetaPropertiesOfMember(propInfo);
        }
        private void RemoveMetaPropertiesOfMember(IModelPropertyInfo propInfo)
        {
            PropertiesMetaPropertiesValues.Remove(propInfo);
        }

        public void SetName(String name)
        {
            Name = name;
        }

        /// <summary>
        /// Adds the given property as is. Unlike the other overload, it opens no edit, assigns no
        /// id and returns nothing.
        /// </summary>
        public void AddProperty(IModelPropertyInfo property)
        {
            Members.Add(property);
        }

        /// <summary>
        /// Null always passes. Reference-style types accept a string, Guid or IUniqueIdentifier,
        /// and a Char[] type accepts any string.
        /// </summary>
        public override void Validate(Object value)
        {
            if (value == null)
            {
                return;
            }

            if (SystemType == typeof(Char[]))
            {
                if (value is String)
                {
                    return;
                }
            }
            else if (SystemType == typeof(IEntity))
            {
                if (value is String || value is Guid || value is IUniqueIdentifier)
                {
                    return;
                }
            }

            // The converter is looked up for the value's own runtime type and asked whether it can
            // produce SystemType.
            if (SystemType.IsInstanceOfType(value) || TypeDescriptor.GetConverter(value).CanConvertTo(SystemType))
            {
                return;
            }

            // Convert.ToDecimal throws on failure. So "abc" fails with a FormatException rather
            // than ModelValidationException, while a convertible value returns normally.
            if (SystemType == typeof(Decimal))
            {
                Convert.ToDecimal(value);
                return;
            }
            throw new ModelValidationException(String.Format("Значение должно быть с типом {0}", SystemType.Name));
        }

        public override String ToString()
        {

            // Shows the display name from the UI meta-property rather than Name.
            return UIMetaProperty.GetDisplayName(this);
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Rejects a null type with a message naming both the type and the property, then creates a
        /// property info owned by this type.
        /// </summary>
        protected virtual IModelPropertyInfo CreatePropertyInfo(String name, EntityType propertyType)
        {
            if (propertyType == null)
            {
                throw new EntityTypeNotExistsException(string.Format("Нельзя указать неизвестный тип для свойства {0}.{1}", Name, name));
            }

            return new ModelPropertyInfo(this, name, propertyType);
        }

        /// <summary>
        /// Fills the snapshot `to` from this instance. Member objects are shared, not cloned, and
        /// meta-properties are copied through CopyMetaPropertiesFrom. Rank is not copied.
        /// </summary>
        protected void BeginEditMembers(BaseReferenceEntityType to)
        {
            if (to == null)
            {
                return;
            }
            to._baseType = _baseType;
            to._presentationExpression = _presentationExpression;
            foreach (var i in Members)
                to.Members.Add(i);
            to.CopyMetaPropertiesFrom(this);
        }

        /// <summary>
        /// Reverts from the snapshot: members, base, rank and presentation expression.
        /// Meta-property values are not restored here.
        /// </summary>
        protected void CancelEditMembers(BaseReferenceEntityType from)
        {
            if (from == null)
            {
                return;
            }

            Members.Clear();
            if (_baseType != from._baseType)
            {
                // For example, if an edit moved the base from A to B, this removes the type from
                // B's child list before the base reverts to A.
                _baseType?.RemoveChildType(this);
            }
            _baseType = from._baseType;
            _rank = _baseType == null ? 0 : _baseType.Rank + 1;
            _presentationExpression = from._presentationExpression;
            foreach (var i in from.Members)
                Members.Add(i);
        }

        private BaseReferenceEntityType _copy;

        /// <summary>
        /// Called on every InternalBeginEdit to produce the snapshot that a cancel restores from.
        /// </summary>
        protected abstract BaseReferenceEntityType CreateCopyBeforeEdit();
        protected internal override EntityType EditingCopy
        {
            get { return _copy; }
        }

        /// <summary>
        /// The snapshot is taken before the members enter their own edit, so it reflects their
        /// pre-edit state.
        /// </summary>
        protected internal override void InternalBeginEdit()
        {
            _copy = CreateCopyBeforeEdit();
            foreach (var item in Members)
            {
                item.BeginEdit();
            }
        }

        /// <summary>
        /// If no snapshot exists, only the base cancel runs. Otherwise the member list is reverted
        /// first, and then each restored member cancels its own edit.
        /// </summary>
        protected override void InternalCancelEdit()
        {
            base.InternalCancelEdit();
            if (_copy != null)
            {
                CancelEditMembers(_copy);
                foreach (var item in Members)
                {
                    item.CancelEdit();
                }
                _copy = null;
            }
        }

        /// <summary>
        /// Commits by dropping the snapshot, leaving the current state in place.
        /// </summary>
        protected override void InternalEndEdit()
        {
            base.InternalEndEdit();
            _copy = null;
        }

        public override IRuntimePropertyInfo GetProperty(String name, Boolean inherit)
        {
            // A blank name returns null without taking the lock.
            if (String.IsNullOrWhiteSpace(name))
            {
                return null;
            }

            lock (_forLock)
            {
                if (IsEditing)
                {
                    // While editing, it defers to GetProperties, which re-enters the same lock on
                    // this thread.
                    return GetProperties(inherit).FirstOrDefault(p => p.Name == name);
                }

                // Name matching is exact and case-sensitive. A property of this type shadows a
                // same-named inherited one, because the base is searched only when nothing matches
                // here.
                var prop = Members.FirstOrDefault(p => p.Name == name);

                if (inherit && prop == null && BaseEntityType != null)
                {
                    // The base returns its own runtime wrapper. This unwraps it to the model
                    // property and then re-wraps it for this type.
                    prop = BaseEntityType.GetProperty(name, true)?.GetModelProperty();
                }
                return prop == null ? null : CreateRuntimePropertyInfo(prop);
            }
        }

        /// <summary>
        /// Same search as the name overload, keyed by global id, with no guard on the id value.
        /// </summary>
        public override IRuntimePropertyInfo GetProperty(Int32 globalId, Boolean inherit)
        {
            lock (_forLock)
            {
                if (IsEditing)
                {
                    return GetProperties(inherit).FirstOrDefault(p => p.Id == globalId);
                }

                var prop = Members.FirstOrDefault(p => p.Id == globalId);

                if (inherit && prop == null && BaseEntityType != null)
                {
                    prop = BaseEntityType.GetProperty(globalId, true)?.GetModelProperty();
                }
                return prop == null ? null : CreateRuntimePropertyInfo(prop);
            }
        }

        public override IEnumerable<IRuntimePropertyInfo> GetProperties(Boolean inherit, Func<IRuntimePropertyInfo, Boolean> filter = null)
        {
            lock (_forLock)
            {
                if (IsEditing)
                {
                    return this.GetMembers(inherit, CreateRuntimePropertyInfo, filter);
                }

                // Without a filter the members are used directly. With one, each is wrapped,
                // tested and unwrapped back to its model property.
                var pr = filter == null ? Members : Members.Select(CreateRuntimePropertyInfo).Where(filter).Select(it => it.GetModelProperty());

                if (inherit && BaseEntityType != null)
                {
                    // The same filter is passed to the base. Union keeps own members first and
                    // drops model properties already present.
                    pr = pr.Union(BaseEntityType.GetProperties(inherit, filter).Select(it => it.GetModelProperty()));
                }

                // The sequence is deferred, so it is enumerated after this method returns and the
                // lock is released.
                return pr.Select(CreateRuntimePropertyInfo);
            }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Copies base, presentation expression, members and meta-properties from another type. It
        /// does not update rank or any child list.
        /// </summary>
        protected void CopyFrom(BaseReferenceEntityType from)
        {
            _baseType = from.BaseEntityType;
            _presentationExpression = from._presentationExpression;
            CopyMembersFrom(from);
            CopyMetaPropertiesFrom(from);
        }

        public override object Clone()
        {
            return Clone(null);
        }

        #endregion

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            // Any provider that is not a BaseReferenceEntityType leaves the current values
            // untouched.
            var entityType = metaPropertyProvider as BaseReferenceEntityType;
            if (entityType == null)
                return;

            MetaPropertiesValues.Clear();

            foreach (var metaPropertyValue in entityType.MetaPropertiesValues)
            {
                // ICloneable values are cloned; all others are shared with the source.
                MetaPropertiesValues.Add(metaPropertyValue.Key, (metaPropertyValue.Value as ICloneable)?.Clone() ?? metaPropertyValue.Value);
            }

            PropertiesMetaPropertiesValues.Clear();

            // Copies per-property values only for properties visible on this type, inherited ones
            // included, that the source has entries for. Matching is by model property object, so
            // the two types must share the same member instances.
            foreach (var propInfo in GetProperties(true).Select(p => p.GetModelProperty()).Where(p => entityType.PropertiesMetaPropertiesValues.ContainsKey(p)))
            {
                var dictMP = new Dictionary<DependencyMetaProperty, object>();
                PropertiesMetaPropertiesValues.Add(propInfo, dictMP);
                foreach (var metaPropertyValue in entityType.PropertiesMetaPropertiesValues[propInfo])
                {
                    dictMP.Add(metaPropertyValue.Key, (metaPropertyValue.Value as ICloneable)?.Clone() ?? metaPropertyValue.Value);
                }
            }
        }

        /// <summary>
        /// Drops the references to the base type and the snapshot. This type's entry in the base's
        /// child list is not removed here.
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                _baseType = null;
                _copy = null;
            }
            base.Dispose(disposing);
        }

        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            // Values pass through unchanged.
            return value;
        }

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, SysUser currentUser)
        {
            // No default value is produced, whatever the arguments.
            return null;
        }

        public override object ConvertValueDependingPropertyType(EntityType propertyType, object value)
        {
            return value;
        }

        /// <summary>
        /// Keeps the base rules first and appends a rule for user-defined validation.
        /// </summary>
        public override IEnumerable<IEntityValidationRule> GetEntityValidationRules(IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            List<IEntityValidationRule> rules = new List<IEntityValidationRule>();
            rules.AddRange(base.GetEntityValidationRules(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator));
            rules.Add(new UserDefinedValidationRule(expressionEvaluator, expressionParsing, expressionConverter, expressionValidator));

            return rules;
        }

        internal void InitPropertyMetaProperties(IEnumerable<PropertyMetaPropertyDefinition> propertyMetaPropertyDefinitions)
        {
            // One dictionary is built per property name, and the lookup includes inherited
            // properties. Each value is converted with that property as its provider.
            foreach (var pmpDefinitions in propertyMetaPropertyDefinitions.GroupBy(it => it.EntityProperty.Name))
            {
                var prop = GetProperty(pmpDefinitions.Key, true);
                var dictMP = new Dictionary<DependencyMetaProperty, object>();
                PropertiesMetaPropertiesValues.Add(prop.GetModelProperty(), dictMP);
                foreach (var propertyDefinition in pmpDefinitions)
                {
                    var p = DependencyMetaProperty.GetMetaPropertyByName(propertyDefinition.Name);
                    dictMP.Add(p, p.ConvertFromDbValue(prop, propertyDefinition.Value));
                }
            }
        }

        public override bool CanHaveRawValues => true;


        public override void AddChildType(EntityType entityType)
        {
            // List.Add accepts duplicates, and RemoveChildType removes only the first matching
            // entry.
            _childTypes.Add(entityType);
        }

        public override IEnumerable<EntityType> GetDirectChildTypes()
        {
            // Returns the live list itself, so later additions and removals show through to
            // callers.
            return _childTypes;
        }

        public override void RemoveChildType(EntityType entityType)
        {
            _childTypes.Remove(entityType);
        }
    }
}
