/*
 * Defines expression-tree nodes for the entity filter language: a one-argument function producing
 * a string link for an entity, a one-argument string-typed function, a literal constant node,
 * zero-argument functions for the container entity and the current user, a shared empty node, and
 * an enum constant. Each node reports its result type from an EntityTypeContext and serializes
 * itself through ToString into a textual syntax. It also builds a localized display string and
 * supports Accept for visitors, Clone for duplication and Copy for rebuilding from new arguments.
 * ConstantExpression's GetExpressionType, ToString and GetDisplayValue each test the runtime type
 * of the value in a fixed order, so the first matching branch wins.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
	/// <summary>
	/// Function node with exactly one argument, the entity expression, whose result is typed as a
	/// string.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_GetObjectLink")]
    [LocalizedDescription("ExpressionDescription_GetObjectLink", true)]
    [LocalizedDescriptionList("ExpressionArg_GetObjectLink_1")]
    public class GetObjectLinkFunction : FunctionExpression
    {
        /// <summary>
        /// The params constructor is the one Clone and Copy use to rebuild the node from an
        /// argument array.
        /// </summary>
        public GetObjectLinkFunction(Expression entity) : base(entity) { }
        public GetObjectLinkFunction(params Expression[] arguments) : base(arguments) { }

        /// <summary>
        /// The result type is the model's string type whatever the argument's type is.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// ToString finds this static property by name through reflection on the runtime type, so
        /// renaming it would make GetProperty return null and the call fail.
        /// </summary>
        public static string OperationCode => "GetObjectLink";

        public static string DisplayOperationCode => Resources.Expressions_GetObjectLink;

        /// <summary>
        /// Reads the first slot of the base argument array; ArgumentsCount fixes that array at one
        /// element.
        /// </summary>
        public Expression Entity => Arguments[0];

        /// <summary>
        /// Builds a new node from CloneArguments(), so the copy does not share the argument array
        /// with this node.
        /// </summary>
        public override object Clone()
        {
            return new GetObjectLinkFunction(CloneArguments());
        }

        protected override int ArgumentsCount
        {
            get { return 1; }
        }

        public override string ToString()
        {
            // GetValue ignores the instance for a static property; if the argument's ToString
            // gives X, the result is "GetObjectLink(X)".
            return String.Format("{0}({1})", GetType().GetProperty("OperationCode").GetValue(this, null), Entity);
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            // Same shape as ToString, but uses the localized operation name and the argument's own
            // display string.
            return String.Format("{0}({1})", GetType().GetProperty("DisplayOperationCode").GetValue(this, null), Entity.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable));
        }

        /// <summary>
        /// Adds only the context's This type; types reached through the argument are not collected
        /// here.
        /// </summary>
        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
            result.Add(entityTypes.This);
        }

        /// <summary>
        /// A null argument yields an empty dictionary; otherwise the argument's dictionary itself
        /// is returned rather than a new one.
        /// </summary>
        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            if (Entity != null)
                result = Entity.CollectUsedProperties(entityTypes, entityManager);
            return result;
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            // Only a direct property reference over exactly one entity type yields an entry; with
            // two entity types, or a nested expression as argument, the list stays empty.
            if (entityTypes.Count == 1 && Entity is EntityPropertyExpression expr)
            {
                result.Add(new CombinedEntityPropertyInfo(entityTypes[0], expr.FieldName));
            }
            return result;
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Uses the given arguments as they are, without cloning them.
        /// </summary>
        public override Expression Copy(params Expression[] args)
        {
            return new GetObjectLinkFunction(args);
        }
    }

    
    /// <summary>
    /// Function node with one argument whose result is typed as the model's string type.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FromModel")]
    [LocalizedDescription("ExpressionDescription_FromModel", true)]
    [LocalizedDescriptionList("ExpressionArg_FromModel_1")]
    public class FromModelFunction : FunctionExpression
    {
        public FromModelFunction(params Expression[] arguments) : base(arguments) { }
        /// <summary>
        /// Wraps the single argument into an array and chains to the params constructor.
        /// </summary>
        public FromModelFunction(Expression argument1) : this(new[] { argument1 }) { }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetStringType(typeContext.Model);
        }
        
        public static string OperationCode => "FromModel";

        public static string DisplayOperationCode => Resources.Expressions_FromModel;

        protected override int ArgumentsCount
        {
            get { return 1; }
        }

        public Expression Argument => Arguments[0];

        /// <summary>
        /// Clones only the single argument; Argument must be non-null here or the call throws.
        /// </summary>
        public override object Clone()
        {
            return new FromModelFunction((Expression)Argument.Clone());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new FromModelFunction(args);
        }
    }
    
    /// <summary>
    /// Leaf node holding a literal value of any supported kind; the value can be replaced later
    /// through ChangeValue.
    /// </summary>
    [NoInformation]
    public class ConstantExpression : Expression, IListDefinitionExpression
    {
        #region Constants

        /// <summary>
        /// Four fixed decimals with no grouping, e.g. 2.5 becomes "2.5000" and 1234.5 becomes
        /// "1234.5000"; used for doubles, TimeSpan seconds and TimeClass seconds.
        /// </summary>
        public const string DOUBLE_FORMAT = "#0.0000";
        #endregion

        private object _value;
		
		/// <summary>
		/// Leaves the value null, which GetExpressionType reports as AnyType.
		/// </summary>
		internal ConstantExpression() { }

        public ConstantExpression(object value)
        {
            _value = value;
        }

        public override IEnumerable<Expression> GetSubExpressions()
        {
            return Enumerable.Empty<Expression>();
        }

        /// <summary>
        /// Wrappers are tested first so they report their own type; a null value gives AnyType and
        /// any unmatched kind, such as a long, falls back to the string type.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            if (_value is IConstantExpressionWrapper wrapper)
            {
                return wrapper.GetEntityType(typeContext.Model);
            } 
            if (_value is string)
            {
                return ExpressionType.GetStringType(typeContext.Model);
            }
            if (_value is DateTime)
            {
                return ExpressionType.GetDateType(typeContext.Model);
            }
            if (_value is double)
            {
                return ExpressionType.GetFloatType(typeContext.Model);
            }
            if (_value is decimal)
            {
                return ExpressionType.GetDecimalType(typeContext.Model);
            }
            if (_value is int)
            {
                return ExpressionType.GetIntType(typeContext.Model);
            }
            if (_value is bool)
            {
                return ExpressionType.GetBooleanType(typeContext.Model);
            }
            if (_value is IEntity constEntity)
            {
                return ExpressionType.EntityType(constEntity.EntityType);
            }
            if (_value is ModelEntityUniqueIdentifierGuid meuid)
            {
                // Resolves the type by name without loading the entity, using the attached
                // EntityType's name when present and the stored type name otherwise.
                return ExpressionType.EntityType(typeContext.Model.GetEntityType(meuid.EntityType?.Name ?? meuid.EntityTypeName));
            }
            if (_value is IUniqueIdentifier uid)
            {
                // A general identifier is resolved through the entity manager; if no entity is
                // found the type is Empty.
                var entity = entityManager.GetEntity(uid);
                var entityType = entity?.EntityType;
                if (entityType == null)
                {
                    return ExpressionType.Empty();
                }
                return ExpressionType.EntityType(entityType);
            }
            if (_value is EntityType dataType)
            {
                // An EntityType value stands for the type itself, so it is wrapped as a
                // data-entity type rather than an entity of that type.
                return ExpressionType.DataEntityType(ExpressionType.EntityType(dataType));
            }
            if (_value is Color)
            {
                return ExpressionType.GetColorType(typeContext.Model);
            }
            if (_value is IArrayType<IEntity> arr)
            {
                // Collects the distinct entity types of the elements; an empty array passes an
                // empty sequence.
                return ExpressionType.ArrayEntityType(ExpressionType.EntityTypeWithChildTypes(arr.Select(it => it.EntityType).Distinct()));
            }
            if (_value is TimeSpan)
            {
                return ExpressionType.GetTimeSpanType(typeContext.Model);
            }
            if (Value is TimeClass)
            {
                return ExpressionType.GetTimeType(typeContext.Model);
            }
            if (_value is HoursDuration)
            {
                return ExpressionType.GetHoursDurationType(typeContext.Model);
            }
            if (_value is YearsDuration)
            {
                return ExpressionType.GetYearsDurationType(typeContext.Model);
            }
            if (_value is IEntityIcon)
            {
                return ExpressionType.GetIconType(typeContext.Model);
            }
            if (_value == null)
            {
                return ExpressionType.AnyType();
            }
            return ExpressionType.GetStringType(typeContext.Model);
        }

        public object Value
        {
            get { return _value; }
        }
        
        /// <summary>
        /// Mutates the node in place; since Equals and GetHashCode depend on the value, a node held
        /// in a hashed collection must not be changed.
        /// </summary>
        public void ChangeValue(object newValue)
        {
            _value = newValue;
        }
        
		/// <summary>
		/// True for an entity, a UniqueIdentifierGuid, or any value GuidUtility.IsGuid accepts.
		/// </summary>
		public bool IsEntityOrGuid => _value is IEntity || _value is UniqueIdentifierGuid ||
			GuidUtility.IsGuid(_value);

		public override object Clone()
        {
            // The new node shares the same value object reference; only the node is new.
            return new ConstantExpression(_value);
        }
        
        /// <summary>
        /// Produces the serialized text form; each branch writes a distinct prefix or delimiter so
        /// the kind of the value can be told from the text.
        /// </summary>
        public override string ToString()
        {
            if (Value is string value)
            {
                // Embedded quotes are escaped with a backslash, so a"b is written as "a\"b"
                // including the outer quotes.
                value = value.Replace("\"", @"\""");
                return string.Format("\"{0}\"", value);
            }
            if (_value is DateTime dateTime)
            {
                // Components are written without zero padding and separated by dots; milliseconds
                // are dropped.
                return String.Format("#{0}.{1}.{2}.{3}.{4}.{5}", dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second);
            }
            if (_value is double doubleValue)
            {
                // The en-US culture forces '.' as the decimal separator whatever the current
                // culture is, so 2.5 is always "2.5000".
                return doubleValue.ToString(DOUBLE_FORMAT, CultureInfo.GetCultureInfo("en-US").NumberFormat);
            }
            if (_value is decimal decimalValue)
            {
                // "F" with en-US gives two decimals, so 3.14159m becomes "3.14".
                return decimalValue.ToString("F", CultureInfo.GetCultureInfo("en-US").NumberFormat);
            }
            if (_value is IEntity e)
            {
                // An entity with a UID is written as {uid/TypeName}; one without a UID becomes
                // {NULL}.
                var entityUid = e.UID;
                if (entityUid != null)
                {
                    return "{" + entityUid + "/" + e.EntityType.Name + "}";
                }
                return "{NULL}";
            }
            if (_value is ModelEntityUniqueIdentifierGuid meuid)
            {
                return "{" + meuid.Guid + "/" + (meuid.EntityType?.Name ?? meuid.EntityTypeName) + "}";
            }
            if (_value is IUniqueIdentifier uid)
            {
                // Plain identifiers carry no type name, unlike the two branches above.
                return "{" + uid + "}";
            }
            if (Value is EntityType entityType)
            {
                // Doubled braces emit literal braces, so a type named Order becomes
                // $DataType${Order}.
                return string.Format("{0}{{{1}}}", "$DataType$", entityType.Name);
            }
            if (_value is EntityTypeConstantWrapper entityTypeCW)
            {
                return string.Format("{0}{{{1}}}", "$DataType$", entityTypeCW.EntityTypeName);
            }
            if (_value is Color color)
            {
                // ToArgb printed as eight hex digits, e.g. opaque red becomes $Color${FFFF0000}.
                return string.Format("{0}{{{1}}}", "$Color$", color.ToArgb().ToString("X8"));
            }
            if (_value is IArrayType<IEntity> arr)
            {
                return string.Format("{0}{{{1}.{2}}}", "$ArrayConst$", arr.EntityType.Name, arr.ToSystemString());
            }
            if (_value is ArrayConstWrapper arrCW)
            {
                // Identifiers are concatenated with no separator between them.
                var joinedIds = string.Join("", arrCW.Ids.Select(it => it.ToString()));
                return string.Format("{0}{{{1}.{2}}}", "$ArrayConst$", arrCW.EntityTypeName, joinedIds);
            }
            if (_value is TimeSpan timeSpanValue)
            {
                // Stored as total seconds, e.g. ninety seconds becomes $TimeSpan${90.0000}.
                return string.Format("{0}{{{1}}}", "$TimeSpan$", timeSpanValue.TotalSeconds.ToString(DOUBLE_FORMAT, CultureInfo.GetCultureInfo("en-US").NumberFormat));
            }
            if (Value is TimeClass)
            {
                return string.Format("{0}{{{1}}}", "$Time$", ((TimeClass)_value).TotalSeconds.ToString(DOUBLE_FORMAT, CultureInfo.GetCultureInfo("en-US").NumberFormat));
            }
            if (_value is HoursDuration hoursDurationValue)
            {
                return string.Format("{0}{{{1}}}", "$HoursDuration$", hoursDurationValue.TotalSeconds);
			}
            if (_value is YearsDuration yearsDurationValue)
            {
                return string.Format("{0}{{{1}}}", "$YearsDuration$", yearsDurationValue.GetDbValue());
            }
            if (_value is IEntityIcon iconValue)
            {
                // Doubled braces in the interpolated string emit literal braces around the icon
                // id.
                return $"$Icon${{{iconValue.Id}}}";
            }
            if (_value is IconConstWrapper iconConst)
            {
                return $"$Icon${{{iconConst.IconId}}}";
            }
            // Null is written as NULL; any other unmatched value, including bool, uses its own
            // ToString, so true becomes "True".
            if (_value == null)
            {
                return "NULL";
            }
            return _value.ToString();
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            // Strings are quoted and not converted in the display form of a constant.
            return GetDisplayValue(_value, true, false, entityTypes.Model, entityManager, entityIconTable);
        }

        /// <summary>
        /// Builds the user-facing text of a value; when stringQuotes is true it wins over
        /// convertText for strings.
        /// </summary>
        public static string GetDisplayValue(object value, bool stringQuotes, bool convertText, IModel model, IEntityManager entityManager, IEntityIconTable table)
        {
            if (value is string strValue)
            {
                return stringQuotes ? String.Format("\"{0}\"", strValue) : (convertText ? TextTypeConverter.ConvertTo(strValue, true) : strValue);
            }
            if (value is DateTime dateTime)
            {
                // "G" and the double format below use the current culture, unlike ToString, which
                // fixes en-US.
                return dateTime.ToString("G");
            }
            if (value is bool bl)
            {
                // Booleans show the localized true and false words.
                return bl ? Resources.Expressions_True : Resources.Expressions_False;
            }
            if (value is double dv)
            {
                return dv.ToString(DOUBLE_FORMAT);
            }
            if (value is EntityType et)
            {
                return et.GetCaption();
            }
            if (value is Color color)
            {
                return color.ToHexString();
            }
            if (value is IArrayType<IEntity> arr)
            {
                return arr.ToString();
            }
            if (value is TimeSpan timeSpan)
            {
                return TimeSpanDoubleTypeConverter.ConvertTo(timeSpan);
            }
            if (value is TimeClass time)
            {
                return time.ToString();
            }
            if (value is HoursDuration hoursDuration)
            {
                return hoursDuration.GetDisplayValue();
            }
            if (value is YearsDuration yearsDuration)
            {
                return yearsDuration.GetDisplayValue();
            }
            if (value is IUniqueIdentifier uid)
            {
                // Looks the entity up and shows its presentation string; a missing entity shows
                // the empty-entity caption.
                var entity = entityManager.GetEntity(uid, null, true);
                if (entity != null)
                {
                    return entity.GetPresentationString();
                }
                return Resources.Model_EmptyEntityCaption;
            }
            if (value is IConstantExpressionWrapper cew)
            {
                // A wrapper's resolved value is shown through its ToString; a null result shows
                // the empty-entity caption.
                return cew.GetValue(entityManager, model, table)?.ToString() ?? Resources.Model_EmptyEntityCaption;
            }
            if (value == null)
            {
                // Null shows as an empty string here, while ToString writes NULL.
                return string.Empty;
            }
            return value.ToString();
        }

        /// <summary>
        /// Any ConstantExpression, including EnumConstantExpression, is compared only by value, so
        /// an enum constant holding 3 equals a plain constant holding the int 3.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (!(obj is ConstantExpression c))
            {
                return false;
            }
            if (c._value == null)
            {
                return _value == null;
            }
            return c._value.Equals(_value);
        }

        public override int GetHashCode()
        {
            // A null value hashes to the runtime type's hash, matching Equals, where two null
            // values are equal.
            return Value?.GetHashCode() ?? GetType().GetHashCode();
        }
        

        /// <summary>
        /// A literal references no types or properties, so these collectors return empty results.
        /// </summary>
        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            return new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            return new List<CombinedEntityPropertyInfo>();
        }

        #region IListDefinitionExpression Members

        /// <summary>
        /// An EntityType value names the list item type; any other value leaves the given type
        /// unchanged.
        /// </summary>
        public EntityType GetListItemType(EntityType type)
        {
            return (Value as EntityType) ?? type;
        }

        public EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            // The new context has the item type as This and keeps the given context as its parent.
            return new EntityTypeContext(GetListItemType(types.This), types);
        }

        #endregion
        
        public override Expression Optimize(EntityTypeContext context)
        {
            // An empty entity array is rewritten as NullFunction; every other value goes through
            // the base optimization.
            if (_value is IArrayType<IEntity> arr && !EnumerableExtension.Any(arr))
            {
                return new NullFunction();
            }
            return base.Optimize(context);
        }
        
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        
        public override Expression Copy(params Expression[] args)
        {
            // Arguments are ignored because a constant has no sub-expressions; the value reference
            // is shared.
            return new ConstantExpression(_value);
        }
    }
    
    /// <summary>
    /// Zero-argument function whose result is the container entity of the current context.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_Container")]
    [LocalizedDescription("ExpressionDescription_Container", true)]
    public class ContainerFunction : FunctionExpression
    {
        public ContainerFunction() : this(new Expression[0]) { }
        public ContainerFunction(params Expression[] arguments) : base(arguments) { }
        
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // Child types at index 0 plus the context's This type; if there are no child types,
            // the result holds only This.
            return ExpressionType.EntityTypeWithChildTypes(EnumerableExtension.Append(typeContext.GetChildTypes(0) ?? new EntityType[0], typeContext.This));
        }
        
        public static string OperationCode => "ContainerEntity";

        public static string DisplayOperationCode => Resources.Expressions_ContainerEntity;

        public override object Clone()
        {
            // Has no arguments, so a fresh instance is an equivalent copy.
            return new ContainerFunction();
        }

        protected override int ArgumentsCount
        {
            get { return 0; }
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new ContainerFunction(args);
        }
    }
    
    /// <summary>
    /// Zero-argument function whose result is an entity of the model's SysUser type.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_CurrentUser")]
    [LocalizedDescription("ExpressionDescription_CurrentUser", true)]
    public class CurrentUserFunction : FunctionExpression
    {
        public CurrentUserFunction() : this(new Expression[0]) { }
        public CurrentUserFunction(params Expression[] arguments) : base(arguments) { }
        
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // Looks up the type by the fixed name SysUser in the model of the context.
            return ExpressionType.EntityType(typeContext.Model.GetEntityType("SysUser"));
        }
        
        public static string OperationCode => "CurrentUser";

        public static string DisplayOperationCode => Resources.Expressions_CurrentUser;

        public override object Clone()
        {
            return new CurrentUserFunction();
        }

        protected override int ArgumentsCount
        {
            get { return 0; }
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new CurrentUserFunction(args);
        }
    }
    
    /// <summary>
    /// Node meaning an absent expression; its constructors are private and callers use the shared
    /// Instance.
    /// </summary>
    [NoInformation]
    public class EmptyExpression : Expression
    {
        private EmptyExpression()
        {
        }

        /// <summary>
        /// Arguments are ignored; this overload exists so that Copy can pass through its args.
        /// </summary>
        private EmptyExpression(params Expression[] values) : this() { }
        
        public override IEnumerable<Expression> GetSubExpressions()
        {
            return Enumerable.Empty<Expression>();
        }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.Empty();
        }
        
        public override object Clone()
        {
            // Returns the shared instance instead of creating a new one.
            return Instance;
        }
        
        public override string ToString()
        {
            // Serializes to an empty string, and GetDisplayString reuses this.
            return "";
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            return ToString();
        }

        /// <summary>
        /// The single shared instance returned by Clone.
        /// </summary>
        public static readonly EmptyExpression Instance = new EmptyExpression();

        protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
        {
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
        {
            return new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
        {
            return new List<CombinedEntityPropertyInfo>();
        }
        
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }
        
        public override Expression Copy(params Expression[] args)
        {
            // Creates a new instance rather than returning Instance, with args ignored.
            return new EmptyExpression(args);
        }
    }
    
    /// <summary>
    /// Константа со ссылкой на тип перечисления
    /// </summary>
    public class EnumConstantExpression : ConstantExpression
    {
        /// <summary>
        /// The CLR enum type; the base stores the member as an int value.
        /// </summary>
        private readonly Type _enumType;

        public EnumConstantExpression(int value, Type enumType) : base(value)
        {
            _enumType = enumType;
        }

        /// <summary>
        /// Expects args[0] to be a constant holding the int value and args[1] a constant holding
        /// the Type, the layout Copy passes through.
        /// </summary>
        public EnumConstantExpression(params Expression[] args) : this((int)(args[0] as ConstantExpression).Value, (Type)(args[1] as ConstantExpression).Value)
        {
        }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // A null enum type gives Empty; otherwise lookup by type name comes first, then by
            // matching SystemType, and the int type is the fallback.
            if (EnumType == null)
            {
                return ExpressionType.Empty();
            }
            if (typeContext.Model.GetEntityType(EnumType.Name) != null)
            {
                return ExpressionType.EntityType(typeContext.Model.GetEntityType(EnumType.Name));
            }
            var type = typeContext.Model.GetEntityTypes().FirstOrDefault(it => it.SystemType == EnumType);
            if (type != null)
            {
                return ExpressionType.EntityType(type);
            }
            return ExpressionType.GetIntType(typeContext.Model);
        }

        public Type EnumType
        {
            get { return _enumType; }
        }

        public override object Clone()
        {
            return new EnumConstantExpression((int)Value, _enumType);
        }

        public override string ToString()
        {
            // Writes the assembly-qualified type name and the int value, e.g. $Enum${TypeName}:3.
            return String.Format("{0}{{{1}}}:{2}", "$Enum$", _enumType.AssemblyQualifiedName, (int)Value);
        }

        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            // The display form is the localized enum member text from LocalEnumConverter rather
            // than the number.
            return LocalEnumConverter.ToString(_enumType, Value);
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new EnumConstantExpression(args);
        }
    }
}
