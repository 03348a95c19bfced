/*
 * Models a value entity type, which is not a reference type and exposes one property named "Value"
 * whose property type is the type itself. A root type takes its .NET type from the ValueTypes name
 * table, and a derived type reuses its base's SystemType. Setting the base computes a rank one
 * deeper than the base and adds this type to the base's child list. Edit support clones a snapshot
 * when editing begins, restores members and meta values from it on cancel, and discards it on end.
 * GetDefaultValue turns stored default strings into doubles, colours or values converted through
 * TypeDescriptor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using Dalritor.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Extensions;
using Dalritor.ModelServices;
using SysUser = Dalritor.Core.DataStruct.StandardEntities.SysUser;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public class ValueEntityType : EntityType
    {
        /// <summary>
        /// Backing field for BaseEntityType. Clone assigns it directly, which skips the setter's
        /// child registration.
        /// </summary>
        private EntityType _baseType;

        public const string ARRAY_TYPE_CAPTION = "Массив объектов";

        public const string DATE_CAPTION = "Дата";

        public const string DECIMAL_CAPTION = "Десятичный";

        public const string FILE_INFO_CAPTION = "Файл";

        public const string DOUBLE_CAPTION = "С плавающей точкой двойной точности";

        public const string INT16_CAPTION = "Целочисленный 2 байта";

        public const string INT32_CAPTION = "Целочисленный";

        public const string INT64_CAPTION = "Целочисленный 8 байт";

        public const string LOG_CAPTION = "Логирование";

        public const string SINGLE_CAPTION = "С плавающей точкой";

        public const string STRING_CAPTION = "Строковый";

        /// <summary>
        /// Maps a type name to the system type that the loading constructor uses for a root type.
        /// Several names share one .NET type, ARRAY_TYPE maps to the open generic
        /// IArrayType&lt;&gt;, and looking up a name missing from the table throws
        /// KeyNotFoundException.
        /// </summary>
        internal static readonly Dictionary<string, Type> ValueTypes = new Dictionary<string, Type>
        {
            {STRING_TYPE, typeof(string)},
            {DATETIME_TYPE, typeof(DateTime)},
            {SINGLE_TYPE, typeof(double)},
            {INT_TYPE, typeof(int)},
            {BOOLEAN_TYPE, typeof(bool)},
            {ARRAY_TYPE, typeof(IArrayType<>)},
            {LOG_ACTION_TYPE, typeof(LogAction)},
            {DECIMAL_TYPE, typeof(decimal)},
            {RECURRENCE_FREQUENCY_TYPE, typeof(RecurrenceFrequency)},
            {OCCURRENCE_OF_DAY_IN_MONTH_TYPE, typeof(OccurrenceOfDayInMonth)},
            {DASH_STYLE_TYPE, typeof(DashStyle)},
            {DATA_TYPE, typeof(string)},
            {HATCH_STYLE_TYPE, typeof(HatchStyle)},
            {LIST_ITEM_TYPE, typeof(string)},
            {COLOR_TYPE, typeof(int)},
            {TIME_SPAN_TYPE, typeof(double)},
            {BORDER_STYLE_TYPE, typeof(BorderStyle)},
            {FILL_STYLE_TYPE, typeof(FillStyle)},
            {DOUBLE_TYPE, typeof(double)},
            {YEARS_DURATION_TYPE, typeof(Dalritor.DataStruct.Durations.YearsDuration)},
            {INT16_TYPE, typeof(int)},
            {INT64_TYPE, typeof(int)},
            {DAYS_OF_WEEK_TYPE, typeof(DaysOfWeek)},
            {HOURS_DURATION_TYPE, typeof(Dalritor.DataStruct.Durations.HoursDuration)},
            {TIME_TYPE, typeof(double)},
            {FILE_TYPE, typeof(IAttachedFile)},
            {ICON_TYPE, typeof(System.Drawing.Icon)},
        };
        /// <summary>
        /// GetProperty(string) matches this name with string.Equals, which is ordinal and
        /// case-sensitive.
        /// </summary>
        public const string VALUE_PROPERTY_NAME = "Value";
        public const string VALUE_PROPERTY_CAPTION = "Значение";

        /// <summary>
        /// Returned by SystemType. It is set by the constructors and copied into clones.
        /// </summary>
        protected Type SystemNetType;

        /// <summary>
        /// Snapshot taken by InternalBeginEdit, exposed as EditingCopy and cleared when the edit
        /// ends or is cancelled.
        /// </summary>
        private ValueEntityType _copy;

        private IModelPropertyInfo _valueProperty;

        /// <summary>
        /// Depth in the base chain: 0 for a root type, otherwise the base's rank plus one.
        /// </summary>
        private int _rank;

        public ValueEntityType()
        {
        }

        /// <summary>
        /// Builds a type with no base, using systemType directly as SystemType.
        /// </summary>
        public ValueEntityType(IModel model, string name = "", Type systemType = null, bool setBaseTypeNull = false)
            : base(name)
        {
            // The Value property is declared on this type and typed by it, and its display name is
            // set to the caption.
            _valueProperty = new ModelPropertyInfo(this, VALUE_PROPERTY_NAME, this);
            UIMetaProperty.SetDisplayName(CreateRuntimePropertyInfo(_valueProperty), VALUE_PROPERTY_CAPTION);

            Name = name;
            this.Model = model;
            SystemNetType = systemType;
            if(setBaseTypeNull) 
                _baseType = null;
        }

        /// <summary>
        /// Restores a stored type: it takes the id from the definition, derives SystemType, links
        /// the base and applies the stored meta values.
        /// </summary>
        internal ValueEntityType([NotNull] IModel model, [CanBeNull] EntityType baseEntitType, [NotNull] EntityTypeDefinition typeDefinition, IEnumerable<TypeMetaPropertyDefinition> metaPropertyDefinitions)
            : base(typeDefinition.Name)
        {
            this.Model = model;
            ((IEntityMemberExpando)this).SetId(typeDefinition.Id);
            _valueProperty = new ModelPropertyInfo(this, VALUE_PROPERTY_NAME, this);
            UIMetaProperty.SetDisplayName(CreateRuntimePropertyInfo(_valueProperty), VALUE_PROPERTY_CAPTION);

            // Example: a type named "Decimal" with no base gets typeof(decimal). A derived type
            // inherits its base's SystemType whatever its own name is.
            SystemNetType = baseEntitType == null ? ValueTypes[Name] : baseEntitType.SystemType;
            // Assigning through the setter also adds this type to the base's child list.
            BaseEntityType = baseEntitType;
            _rank = BaseEntityType?.Rank + 1 ?? 0;

            // Each stored definition is resolved by name to a DependencyMetaProperty, and its
            // database value is converted before it is stored.
            foreach (TypeMetaPropertyDefinition definition in metaPropertyDefinitions)
            {
                DependencyMetaProperty dependencyMetaProperty = DependencyMetaProperty.GetMetaPropertyByName(definition.Name);
                this.MetaPropertiesValues.Add(dependencyMetaProperty, dependencyMetaProperty.ConvertFromDbValue(this, definition.Value));
            }
        }

        public override int Rank => _rank;

        public override EntityType BaseEntityType
        {
            get { return _baseType; }
            set
            {
                _baseType = value;

                // Example: a base of rank 1 gives rank 2, and a null base gives 0.
                _rank = BaseEntityType?.Rank +1 ?? 0;
                if (value != null)
                {
                    // Only the new base is told about this child. The setter does not remove it
                    // from a previous base's list.
                    value.AddChildType(this);
                }
            }
        }

        public override string PresentationExpression
        {
            get { return ""; }
            set { }
        }

        public override Type SystemType => SystemNetType;

        public override bool IsReferenceType => false;

        public override void Validate(object value)
        {
        }

        public override IRuntimePropertyInfo GetProperty(string name, bool inherit)
        {
            // The single Value property is the only one there is, so any other name returns null
            // whatever inherit is. Each hit creates a new runtime property wrapper.
            if (_valueProperty.Name.Equals(name))
                return CreateRuntimePropertyInfo(_valueProperty);
            return null;
        }

        public override IRuntimePropertyInfo GetProperty(int globalId, bool inherit)
        {
            if (_valueProperty.Id == globalId)
                return CreateRuntimePropertyInfo(_valueProperty);
            return null;
        }

        public override IEnumerable<IRuntimePropertyInfo> GetProperties(bool inherit, Func<IRuntimePropertyInfo, bool> filter = null)
        {
            // A filter returning false gives an empty sequence. No filter, or a filter returning
            // true, gives a one-element list.
            return filter?.Invoke(CreateRuntimePropertyInfo(_valueProperty)) == false ? Enumerable.Empty<IRuntimePropertyInfo>() : new List<IRuntimePropertyInfo>() { CreateRuntimePropertyInfo(_valueProperty) };
        }

        public override object Clone()
        {
            // The base type and rank are copied directly, so the clone keeps the same base and
            // rank but is not added to the base's child list.
            var result = new ValueEntityType(Model, Name, SystemType)
            {
                _baseType = _baseType,
                _rank = _rank
            };
            CloneMembers(result);

            return result;
        }

        public override IEntityMemberInfo Clone(EntityType owner)
        {
            // Unlike Clone(), this copy gets no base or rank, and DeclaringType is set only when
            // an owner is given.
            var result = new ValueEntityType(Model, Name, SystemNetType);
            CloneMembers(result);

            if (owner != null)
            {
                result.DeclaringType = owner;
            }
            return result;
        }

        #region IEditableObject Members

        protected internal override EntityType EditingCopy => _copy;

        protected internal override void InternalBeginEdit()
        {
            // The snapshot is a full clone taken before any edit, so cancelling can restore both
            // members and meta values.
            _copy = Clone() as ValueEntityType;
        }

        /// <summary>
        /// CancelEdit method.
        /// </summary>
        protected override void InternalCancelEdit()
        {
            base.InternalCancelEdit();

            // After restoring, the snapshot is dropped, so a later cancel has nothing left to
            // restore.
            if (_copy != null)
            {
                CopyMembersFrom(_copy);
                CopyMetaPropertiesFrom(_copy);
                _copy = null;
            }
        }

        protected override void InternalEndEdit()
        {
            base.InternalEndEdit();

            _copy = null;
        }

        #endregion

        public override void CopyMetaPropertiesFrom(IObjectMetaPropertyProvider metaPropertyProvider)
        {
            // Only another ValueEntityType is copied from, and any other provider leaves the
            // values as they are. Values that implement ICloneable are cloned, and all others are
            // shared.
            if (!(metaPropertyProvider is ValueEntityType value)) return;
            MetaPropertiesValues.Clear();
            foreach (var pair in value.MetaPropertiesValues)
                MetaPropertiesValues.Add(pair.Key, (pair.Value as ICloneable)?.Clone() ?? pair.Value);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _baseType = null;
            }

            if (disposing)
            {
                _baseType = null;
                _copy = null;
                // The Value property is disposed and cleared.
                _valueProperty.Dispose();
                _valueProperty = null;
            }
            base.Dispose(disposing);
        }

        public override IValueInDbProvider GetPropertyConvertedValue(object result, ModelEntity entity, IRuntimePropertyInfo property)
        {
            return null;
        }

        public override object BeforeSetPropertyValue(IRuntimePropertyInfo propInfo, object value)
        {
            return value;
        }

        public override object GetDefaultValue(string defaultValue, ModelEntity entity, IRuntimePropertyInfo property, SysUser currentUser)
        {
            // A null or empty default string gives null.
            if (defaultValue.IsNullOrEmpty())
                return null;

            // Doubles are parsed with the invariant culture, so "1.5" gives 1.5 on any locale.
            if (property.PropertyType.SystemType == typeof(double))
                return double.Parse(defaultValue, System.Globalization.CultureInfo.InvariantCulture);
            if (property.PropertyType.IsColorType())
                return System.Drawing.Color.FromArgb(int.Parse(defaultValue.Replace("$Color${", "").Replace("}", ""), System.Globalization.NumberStyles.HexNumber));

            // All other types go through the component model converter of the property's system
            // type, which throws on text it cannot convert.
            return System.ComponentModel.TypeDescriptor
                .GetConverter(property.PropertyType.SystemType).ConvertFromString(defaultValue);
        }

        public override object ConvertValueDependingPropertyType(EntityType propertyType, object value)
        {
            return value;
        }

        public const string STRING_TYPE = "String";
        public const string DATETIME_TYPE = "DateTime";
        public const string SINGLE_TYPE = "Single";
        public const string INT_TYPE = "Int32";
        public const string BOOLEAN_TYPE = "Boolean";
        public const string ARRAY_TYPE = "ArrayType";
        public const string LOG_ACTION_TYPE = "LogAction";
        public const string DECIMAL_TYPE = "Decimal";
        public const string RECURRENCE_FREQUENCY_TYPE = "RecurrenceFrequency";
        public const string OCCURRENCE_OF_DAY_IN_MONTH_TYPE = "OccurrenceOfDayInMonth";
        public const string DASH_STYLE_TYPE = "DashStyle";
        public const string DATA_TYPE = "DataType";
        public const string HATCH_STYLE_TYPE = "HatchStyle";
        public const string LIST_ITEM_TYPE = "ListItemType";
        public const string COLOR_TYPE = "Color";
        public const string TIME_SPAN_TYPE = "TimeSpan";
        public const string BORDER_STYLE_TYPE = "BorderStyle";
        public const string FILL_STYLE_TYPE = "FillStyle";
        public const string DOUBLE_TYPE = "Double";
        public const string INT16_TYPE = "Int16";
        public const string INT64_TYPE = "Int64";
        public const string DAYS_OF_WEEK_TYPE = "DaysOfWeek";
        public const string YEARS_DURATION_TYPE = "YearsDuration";
        public const string HOURS_DURATION_TYPE = "HoursDuration";
        public const string TIME_TYPE = "Time";
        public const string FILE_TYPE = "File";
        public const string ICON_TYPE = "Icon";
        // типизированные типы
        public const string TEXT_TYPE = "Text";

        /// <summary>
        /// Filled by AddChildType, which the BaseEntityType setter calls on the base.
        /// GetDirectChildTypes returns this live list, a repeated add stores a duplicate, and
        /// RemoveChildType removes only the first match.
        /// </summary>
        private readonly List<EntityType> _childTypes = new List<EntityType>();

        public const string SCHEDULE_TYPE_NAME = "Schedule";
        public const string EDITOR_FORM_TYPE_NAME = "EditorFormType";
        public const string TIME_SPAN_TYPE_NAME = "TimeSpan";
        public const string DURATION_TYPE_NAME = "EventDuration";
        public const string PASSWORD_TYPE_NAME = "Password";
        public const string DESKTOP_TYPE_NAME = "Desktop";

        public const string REGION_TYPE_NAME = "Region";

        public override void AddChildType(EntityType entityType)
        {
            _childTypes.Add(entityType);
        }

        public override IEnumerable<EntityType> GetDirectChildTypes()
        {
            return _childTypes;
        }

        public override void RemoveChildType(EntityType entityType)
        {
            _childTypes.Remove(entityType);
        }
    }
}
