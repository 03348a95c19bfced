/*
 * Describes the set of entity types an editor expression may have, plus a category (regular, any,
 * aggregate type, aggregate property or data type), two flags that forbid property or constant
 * operands, and nested element types for arrays, lists and data-type values. Factory methods build
 * instances from model types, and instances are combined only through the & operator (keep only
 * types both sides share through their base types) and the | operator (union). GetConvertFromType
 * widens a type to everything that converts into it. Equals compares the category, flags, nested
 * kinds and type sets, and the caption methods render the result for display.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    public class ExpressionType : IEnumerable<EntityType>
    {
        #region

        /// <summary>
        /// Any acts as a wildcard. The two aggregate categories carry no entity types, and DataType
        /// marks an expression whose value is itself a data type, with its element kinds in
        /// DataTypeType.
        /// </summary>
        private enum ExpressionTypeCategory
        {
            Regular,
            Any,
            AggregateType,
            AggregateProperty,
            DataType
        }

        /// <summary>
        /// Instances come only from the factories and operators below. The category keeps its
        /// default, Regular, because that is the first enum member.
        /// </summary>
        private ExpressionType()
        {
            PropertyDisabled = false;
            ConstantDisabled = false;
            ArrayType = null;
            ListType = null;
        }

        /// <summary>
        /// A set, so a type that reaches a union from both sides is kept once.
        /// </summary>
        private readonly HashSet<EntityType> _types = new HashSet<EntityType>();

        #endregion

        private ExpressionTypeCategory _typeCategory;

        public bool PropertyDisabled { get; private set; }

        public bool ConstantDisabled { get; private set; }

        public ExpressionType ArrayType { get; private set;  }

        public ExpressionType ListType { get;  private set; }

        public ExpressionType DataTypeType { get;  private set; }

        public IEnumerator<EntityType> GetEnumerator()
        {
            return _types.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Looks at the own types first, then the array, list and data-type element sets in that
        /// order, and returns GetCommonType of the first one that is not empty. It returns null for
        /// Any or aggregate categories, or when every set is empty.
        /// </summary>
        public EntityType GetEntityType()
        {
            if (_typeCategory != ExpressionTypeCategory.Regular && _typeCategory != ExpressionTypeCategory.DataType)
                return null;

            if (_types.Any())
                return _types.GetCommonType();
               
            // Any() here counts only the nested instance's own entity types, so a nested Any or
            // aggregate element with no types is passed over.
            if (ArrayType != null && ArrayType.Any())
                return ArrayType.GetCommonType();

            if (ListType != null && ListType.Any())
                return ListType.GetCommonType();

            if (DataTypeType != null && DataTypeType.Any())
                return DataTypeType.GetCommonType();

            return null;
        }

        public bool IsRegular => _typeCategory==ExpressionTypeCategory.Regular;

        public bool IsArray => ArrayType!=null && ArrayType.Any();

        public bool IsList => ListType != null && ListType.Any(); 

        public bool IsDataType => _typeCategory == ExpressionTypeCategory.DataType|| (DataTypeType != null && DataTypeType.Any());

        /// <summary>
        /// Null counts as empty, and so does a Regular or DataType instance whose own set and all
        /// nested sets are empty, checked recursively. An Any or aggregate instance is never empty.
        /// </summary>
        public static bool IsEmpty(ExpressionType type)
        {
            return type == null || (type._typeCategory == ExpressionTypeCategory.Regular ||
                                   type._typeCategory == ExpressionTypeCategory.DataType) &&
                                    type._types.Count == 0 && IsEmpty(type.ArrayType) && IsEmpty(type.ListType) && IsEmpty(type.DataTypeType);
        }

        /// <summary>
        /// Intersection. A null on either side gives null, unlike the | operator, which keeps the
        /// other side.
        /// </summary>
        public static ExpressionType operator &(ExpressionType a, ExpressionType b)
        {
            if (a == null || b == null)
                return null;

            var result = new ExpressionType();

            // Any is the identity for &, so the other side comes back with its category, types and
            // nested sets. Only the disable flags are merged.
            if (a._typeCategory == ExpressionTypeCategory.Any && b._typeCategory == ExpressionTypeCategory.Any)
                result._typeCategory = ExpressionTypeCategory.Any;
            else if (a._typeCategory == ExpressionTypeCategory.Any)
            {
                // Here the types, flags and category of b are taken, so a b in an aggregate or
                // DataType category keeps that category.
                result._typeCategory = b._typeCategory;
                foreach (var type in b._types)
                    result._types.Add(type);

                result.PropertyDisabled = a.PropertyDisabled || b.PropertyDisabled;
                result.ConstantDisabled = a.ConstantDisabled || b.ConstantDisabled;

                result.ArrayType = b.ArrayType;
                result.ListType = b.ListType;
                result.DataTypeType = b.DataTypeType;
            }
            else if (b._typeCategory == ExpressionTypeCategory.Any)
            {
                result._typeCategory = a._typeCategory;
                foreach (var type in a._types)
                    result._types.Add(type);

                result.PropertyDisabled = a.PropertyDisabled || b.PropertyDisabled;
                result.ConstantDisabled = a.ConstantDisabled || b.ConstantDisabled;

                result.ArrayType = a.ArrayType;
                result.ListType = a.ListType;
                result.DataTypeType = a.DataTypeType;
            }
            else if(a._typeCategory == ExpressionTypeCategory.AggregateType && b._typeCategory == ExpressionTypeCategory.AggregateType)
            {
                result._typeCategory = ExpressionTypeCategory.AggregateType;
            }
            else if (a._typeCategory == ExpressionTypeCategory.AggregateProperty && b._typeCategory == ExpressionTypeCategory.AggregateProperty)
            {
                result._typeCategory = ExpressionTypeCategory.AggregateProperty;
            }
            else
            {
                // Each type of a contributes every type that appears both in its own base-type
                // chain and in the chain of some type of b. For example, if a is {Employee},
                // Employee derives from Person, and b is {Person}, then Person and any base type
                // they share are kept.
                var baseTypesForB = b._types.SelectMany(t => t.GetBaseTypesAndSelf());

                // The result stays DataType only when both sides are DataType. Otherwise it is
                // Regular.
                if(a._typeCategory == ExpressionTypeCategory.DataType && b._typeCategory == ExpressionTypeCategory.DataType)  
                    result._typeCategory = ExpressionTypeCategory.DataType;

                foreach (var type in a._types)
                {
                    var typeToAdd = baseTypesForB.Intersect(type.GetBaseTypesAndSelf());

                    result._types.AddRange(typeToAdd);
                }

                // When a is exactly one type named Object and b is one type, b's type is added as
                // well, so Object & X keeps X and not only the shared base. Only a is tested for
                // the name.
                if (a._types.Count == 1 && b._types.Count == 1)
                {
                    if (a._types.Any(item=>item.Name== "Object"))
                        result._types.AddRange(b._types);
                }

                result.PropertyDisabled = a.PropertyDisabled || b.PropertyDisabled;
                result.ConstantDisabled = a.ConstantDisabled || b.ConstantDisabled;

                // The nested sets are intersected recursively, and a null nested set on either
                // side leaves null.
                result.ArrayType = a.ArrayType & b.ArrayType;
                result.ListType = a.ListType & b.ListType;
                result.DataTypeType = a.DataTypeType & b.DataTypeType;
            }

            return result;
        }


        /// <summary>
        /// Union. When one side is null, the result is a copy of the other side, so the result
        /// never shares an instance with either operand.
        /// </summary>
        public static ExpressionType operator |(ExpressionType a, ExpressionType b)
        {
            if (a == null && b == null)
                return null;

            if (a == null)
                return Clone(b);

            if (b == null)
                return Clone(a);

            var result = new ExpressionType();

            // Any absorbs the other side, so no types are copied in that case, but the flags and
            // nested sets below are still merged.
            if (a._typeCategory == ExpressionTypeCategory.Any || b._typeCategory == ExpressionTypeCategory.Any)
                result._typeCategory = ExpressionTypeCategory.Any;
            else
            {
                foreach (var type in a._types)
                    result._types.Add(type);
                foreach (var type in b._types)
                    result._types.Add(type);
            }

            // DataType is kept only if both sides are DataType. A mix of DataType and Regular
            // gives Regular.
            if (a._typeCategory == ExpressionTypeCategory.DataType && b._typeCategory == ExpressionTypeCategory.DataType)
                result._typeCategory = ExpressionTypeCategory.DataType; 

            result.PropertyDisabled = a.PropertyDisabled || b.PropertyDisabled;
            result.ConstantDisabled = a.ConstantDisabled || b.ConstantDisabled;

            // Nested unions follow the same null rule, so an array element type present on only
            // one side is copied over.
            result.ArrayType = a.ArrayType | b.ArrayType;
            result.ListType = a.ListType | b.ListType;
            result.DataTypeType = a.DataTypeType | b.DataTypeType;

            return result; 
        }

        public static ExpressionType Empty()
        {
            return new ExpressionType();
        }

        public static ExpressionType AnyType()
        {
            return new ExpressionType { _typeCategory=ExpressionTypeCategory.Any };
        }

        public static ExpressionType AggregateType()
        {
            return new ExpressionType { _typeCategory = ExpressionTypeCategory.AggregateType };
        }

        public static ExpressionType AggregateProperty()
        {
            return new ExpressionType { _typeCategory = ExpressionTypeCategory.AggregateProperty };
        }

        /// <summary>
        /// A new instance on every read: Regular with no types and only ConstantDisabled set.
        /// Combined with &amp; it switches the flag on in the result.
        /// </summary>
        public static ExpressionType DisableConstant => new ExpressionType { ConstantDisabled = true };

        /// <summary>
        /// Prefers the list element type when both are set.
        /// </summary>
        public ExpressionType ListOrArrayType => ListType ?? ArrayType;

        /// <summary>
        /// A property of the DataType type becomes a data type of Any. An id property yields its
        /// reflected type and that type's children. Any other property yields its declared type
        /// plus the types from GetChildTypes.
        /// </summary>
        public static ExpressionType PropertyTypeWithChildTypes(IRuntimePropertyInfo property)
        {
            if (property.PropertyType.Name == "DataType")
                return DataEntityType(AnyType());

            if (property.IsIdProperty())
                return EntityTypeWithChildTypes(property.ReflectedType.GetChildTypesAndSelf());

            var type = new ExpressionType();

            type._types.AddRange(property.GetChildTypes());

            type._types.Add(property.PropertyType);

            return type;
        }

        public static ExpressionType EntityTypeWithChildTypes(IEnumerable<EntityType> types)
        {
            var type = new ExpressionType();

            type._types.AddRange(types);

            return type;


        }

        /// <summary>
        /// A null entity type gives an empty instance instead of null, so the | chains in the model
        /// helpers below keep working when the model lacks a type.
        /// </summary>
        public static ExpressionType EntityType(EntityType entityType)
        {
            if (entityType == null)
                return Empty();

            if (entityType.Name == "DataType")
                return DataEntityType(AnyType());

            return new ExpressionType{_types = {entityType}};
        }

        /// <summary>
        /// The element set is copied, so changing the argument later does not affect the array type
        /// built here. ListEntityType and DataEntityType below do the same.
        /// </summary>
        public static ExpressionType ArrayEntityType(ExpressionType arrayType)
        {
            return new ExpressionType { ArrayType = Clone(arrayType) }; 
        }

        public static ExpressionType ListEntityType(ExpressionType listType)
        {
            return new ExpressionType { ListType = Clone(listType) };
        }

        public static ExpressionType DataEntityType(ExpressionType datatTypeType)
        {
            return new ExpressionType { DataTypeType = Clone(datatTypeType), _typeCategory=ExpressionTypeCategory.DataType };
        }

        /// <summary>
        /// Gathers every model entity type whose IsReferenceType is true into one Regular set.
        /// </summary>
        public static ExpressionType AnyObject(IModel model)
        {
            var objectType = new ExpressionType();

            foreach (var entityType in model.GetEntityTypes())
                if (entityType.IsReferenceType)
                    objectType._types.Add(entityType);

            return objectType;
        }

        /// <summary>
        /// Any and aggregate inputs are returned as the same instance, not a copy. For the rest,
        /// each own type is replaced by itself plus its child types, while the nested element sets
        /// are copied unchanged and not widened.
        /// </summary>
        public static ExpressionType GetConvertFromType(ExpressionType expressionType)
        {
            if (expressionType._typeCategory == ExpressionTypeCategory.Any ||
                expressionType._typeCategory == ExpressionTypeCategory.AggregateType || 
                expressionType._typeCategory == ExpressionTypeCategory.AggregateProperty)
                return expressionType; 

          

            var result = new ExpressionType
            {
                ConstantDisabled = expressionType.ConstantDisabled,
                PropertyDisabled = expressionType.PropertyDisabled,
            };

            if(expressionType._typeCategory == ExpressionTypeCategory.DataType)
                result._typeCategory = ExpressionTypeCategory.DataType;

            foreach (var type in expressionType)
                result._types.AddRange(type.GetChildTypesAndSelf());

            result.ArrayType = Clone(expressionType.ArrayType);
            result.ListType = Clone(expressionType.ListType);
            result.DataTypeType=Clone(expressionType.DataTypeType);

            return result;
        }

        /// <summary>
        /// The categories Any, AggregateType and AggregateProperty are equal to themselves whatever
        /// their flags. After that, the type counts, flags and nested kinds must match.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is ExpressionType other))
                return false;

            if (this._typeCategory == ExpressionTypeCategory.Any && other._typeCategory == ExpressionTypeCategory.Any)
                return true;

            if (this._typeCategory == ExpressionTypeCategory.AggregateType && other._typeCategory == ExpressionTypeCategory.AggregateType)
                return true;

            if (this._typeCategory == ExpressionTypeCategory.AggregateProperty && other._typeCategory == ExpressionTypeCategory.AggregateProperty)
                return true;

            if (this._types.Count != other._types.Count)
                return false;

            if (this.PropertyDisabled != other.PropertyDisabled || this.ConstantDisabled != other.ConstantDisabled)
                return false;

            if (other.IsArray != this.IsArray || other.IsList != this.IsList || other.IsDataType != this.IsDataType)
                return false;

            // Once both sides have the same nested kinds, the first nested kind present (array,
            // then data type, then list) decides the result alone.
            if (other.IsArray && this.IsArray)
                return this.ArrayType.Equals(other.ArrayType);

            if (other.IsDataType && this.IsDataType)
                return this.DataTypeType.Equals(other.DataTypeType);

            if (other.IsList && this.IsList)
                return this.ListType.Equals(other.ListType);

            if (IsEmpty(this) && IsEmpty(other))
                return true;                    

            // Two non-empty own sets are equal when each holds every member of the other, in any
            // order.
            if (this._types.Any() && this._types.All(other._types.Contains) && other._types.All(this._types.Contains))
                    return true;

            return false; 
        }

        public override int GetHashCode()
        {
            return _types?.GetHashCode() ?? 0;
        }

        /// <summary>
        /// Deep copy of the nested element sets. The EntityType references themselves are shared
        /// with the source.
        /// </summary>
        public static ExpressionType Clone(ExpressionType type)
        {
            if (type == null)
                return null;

            var clone = new ExpressionType { _typeCategory = type._typeCategory };

            foreach (var type1 in type._types)
                clone._types.Add(type1);

            clone.ConstantDisabled = type.ConstantDisabled;
            clone.PropertyDisabled = type.PropertyDisabled;
            clone.ArrayType = Clone(type.ArrayType);
            clone.ListType = Clone(type.ListType);
            clone.DataTypeType = Clone(type.DataTypeType);

            return clone;
        }

        /// <summary>
        /// Fixed resource strings for Any and the aggregate categories. Otherwise the text is built
        /// from the data-type prefix, then the array, list and data-type element captions, then the
        /// own types ordered by Rank and separated by "|". For types A (Rank 1) and B (Rank 2) with
        /// no nested sets, it gives "A|B".
        /// </summary>
        public string GetCaption()
        {
            if(_typeCategory == ExpressionTypeCategory.Any)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_Any;

            if (_typeCategory == ExpressionTypeCategory.AggregateType)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_AggregateType;

            if (_typeCategory == ExpressionTypeCategory.AggregateProperty)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_AggregateProperty;

            var result = new StringBuilder();

            if (_typeCategory == ExpressionTypeCategory.DataType)
                result.Append("Тип данных:");

            if (!IsEmpty(ArrayType))
                result.AppendFormat(Dalritor.Common.Resource.Properties.Resources.ExpressionType_ArrayType, ArrayType.GetCaption());

            if (!IsEmpty(ListType))
                result.AppendFormat(Dalritor.Common.Resource.Properties.Resources.ExpressionType_List, ListType.GetCaption());

            if (!IsEmpty(DataTypeType))
                result.AppendFormat(DataTypeType.GetCaption());

            foreach (var entityTypeCaption in _types.OrderBy(it => it.Rank).Select(it => it.GetCaption()))
            {
                // The separator also comes after any nested caption written above, not only
                // between own types.
                if (result.Length>0)
                    result.Append("|");

                result.Append(entityTypeCaption);
            }

            return result.ToString();
        }

        /// <summary>
        /// Same layout as GetCaption, but the own types shrink to the caption of their common type,
        /// with no "|" separator.
        /// </summary>
        public string GetShortCaption()
        {
            if (_typeCategory == ExpressionTypeCategory.Any)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_Any;

            if (_typeCategory == ExpressionTypeCategory.AggregateType)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_AggregateType;

            if (_typeCategory == ExpressionTypeCategory.AggregateProperty)
                return Dalritor.Common.Resource.Properties.Resources.ExpressionType_AggregateProperty;

            var result = new StringBuilder();

            if (_typeCategory == ExpressionTypeCategory.DataType)
                result.Append("Тип данных:");

            if (!IsEmpty(ArrayType))
                result.AppendFormat(Dalritor.Common.Resource.Properties.Resources.ExpressionType_ArrayType, ArrayType.GetShortCaption());

            if (!IsEmpty(ListType))
                result.AppendFormat(Dalritor.Common.Resource.Properties.Resources.ExpressionType_List, ListType.GetShortCaption());

            if (!IsEmpty(DataTypeType))
                result.AppendFormat(DataTypeType.GetShortCaption());

            if (_types.Any())
                result.Append(_types.GetCommonType().GetCaption());

            return result.ToString();
        }

        /// <summary>
        /// Builds the union of the model types named after the CLR short, int and long types
        /// (Int16, Int32, Int64), then widens it to their child types. A type missing from the
        /// model adds nothing.
        /// </summary>
        public static ExpressionType GetIntType(IModel model)
        {
           return GetConvertFromType(
                EntityType(model.GetEntityType(typeof(short).Name))|
                EntityType(model.GetEntityType(typeof(int).Name))|
                EntityType(model.GetEntityType(typeof(long).Name)));
        }

        public static ExpressionType GetFloatType(IModel model)
        {
            return GetConvertFromType(
                 EntityType(model.GetEntityType(typeof(float).Name)) |
                 EntityType(model.GetEntityType(typeof(double).Name)));
        }

        public static ExpressionType GetDecimalType(IModel model)
        {
            // Also widened with child types, like the int, float and string sets.
            return GetConvertFromType(EntityType(model.GetEntityType(typeof(decimal).Name)));
        }

        public static ExpressionType GetNumberType(IModel model)
        {
            // The union of the int, float and decimal sets, each already widened.
            return GetIntType(model) | GetFloatType(model) | GetDecimalType(model);
        }

        public static ExpressionType GetBooleanType(IModel model)
        {
            // Not widened, unlike the numeric and string sets, so only the exact Boolean model
            // type matches. The date, time and other named-type helpers below also skip widening.
            return EntityType(model.GetEntityType(typeof(bool).Name));
        }

        public static ExpressionType GetStringType(IModel model)
        {
            return GetConvertFromType(EntityType(model.GetEntityType(typeof(string).Name)));
        }

        public static ExpressionType GetDateType(IModel model)
        {
            return EntityType(model.GetEntityType(typeof(DateTime).Name));
        }

        public static ExpressionType GetTimeType(IModel model)
        {
            return EntityType(model.GetEntityType("Time"));
        }

        public static ExpressionType GetColorType(IModel model)
        {
            return EntityType(model.GetEntityType("Color"));
        }

        public static ExpressionType GetScheduleType(IModel model)
        {
            return EntityType(model.GetEntityType("Schedule"));
        }

        public static ExpressionType GetEditorFormType(IModel model)
        {
            return EntityType(model.GetEntityType("EditorFormType"));
        }

        public static ExpressionType GetTimeSpanType(IModel model)
        {
            return EntityType(model.GetEntityType("TimeSpan"));
        }

        public static ExpressionType GetIconType(IModel model)
        {
            return EntityType(model.GetEntityType("Icon"));
        }

        public static ExpressionType GetDurationType(IModel model)
        {
            return EntityType(model.GetEntityType("EventDuration"));
        }

        public static ExpressionType GetFileType(IModel model)
        {
            return EntityType(model.GetEntityType("File"));
        }

        public static ExpressionType GetHoursDurationType(IModel model)
        {
            return EntityType(model.GetEntityType("HoursDuration"));
        }

        public static ExpressionType GetYearsDurationType(IModel model)
        {
            return EntityType(model.GetEntityType("YearsDuration"));
        }

        public static ExpressionType GetEventDurationType(IModel model)
        {
            return EntityType(model.GetEntityType("EventDuration"));

        }

        public static ExpressionType GetComparableType(IModel model)
        {
            // The union of the number, date, string and time sets.
            return GetNumberType(model) | GetDateType(model) | GetStringType(model) | GetTimeType(model);
        }

        public static ExpressionType GetValueType(IModel model)
        {
            // Adds Boolean and the two duration types to the comparable set.
            return GetComparableType(model) | GetBooleanType(model) |GetHoursDurationType(model)|GetYearsDurationType(model);
        }

        #region Магическая переменная

        private static Dictionary<string, (Type, Func<EntityTypeContext, ExpressionType>)> _data = new Dictionary<string, (Type, Func<EntityTypeContext, ExpressionType>)>();

        #endregion

    }
}
