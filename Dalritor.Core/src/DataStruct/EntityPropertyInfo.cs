/*
 * Describes one property of a model entity type and registers, as static fields, the
 * meta-properties that can be attached to such properties. Each registration supplies a name, a
 * predicate choosing which providers it applies to, a default value and, for some, a Validate
 * callback, a save-time conversion or database conversions. The Validate callbacks share one
 * pattern: cast the provider to IRuntimePropertyInfo, skip values that are empty or not explicitly
 * set, then parse or look up the value and turn each problem into a ValidationModelResult. Each
 * result is tagged with a location path of model, type caption, property caption and meta-property
 * name. The instance part resolves the model and owning entity type and leaves value access to
 * subclasses through abstract members.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Dalritor.Core.Common.UI;
using  Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using  Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using  Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.DataStruct.Meta;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Описание свойства для сущности
    /// </summary>
    [UIObjectInfoProvider(typeof(ModelUIObjectInfoProvider))]
    public abstract class EntityPropertyInfo : EntityMemberInfo, IEntityPropertyInfo
    {
        #region Свойства

        /// <summary>
        /// True when the declaring type differs from the type this property is reflected through,
        /// as with members seen through a derived type in .NET reflection; the comparison uses
        /// Equals, so EntityType equality decides, not reference identity.
        /// </summary>
        public bool IsInherited => !DeclaringType.Equals(ReflectedType);

        /// <summary>
        /// The path is only the property's own name, with no prefix of the reflected type or of any
        /// owning property.
        /// </summary>
        public string Path
        {
            get { return Name; }
        }

        /// <summary>
        /// Defaults to the raw name; subclasses may override it to return a display caption, and
        /// the validators below use GetCaption for their messages.
        /// </summary>
        public virtual string Caption
        {
            get { return Name; }
        }

        /// <summary>
        /// Тип свойства сущности
        /// </summary>
        public abstract EntityType PropertyType { get; set; }

        /// <summary>
        /// Cвойство является свойством, определяющим UID
        /// </summary>
        public virtual bool IsUIDProperty { get; }

        #endregion

        #region Статика

        #region Метасвойства по умолчанию

        /// <summary>
        /// Разделитель для элементов массива.
        /// </summary>
        public const string DEFAULT_ITEM_SEPARATOR = ";";

        /// <summary>
        /// Имя метасвойства, задающего тип для массива.
        /// </summary>
        public const string ARRAY_ENTITY_TYPE_NAME_PROPERTY_NAME = "ArrayEntityTypeName";

        /// <summary>
        /// Имя метасвойства, определяющего необходимость проведения проверки уникальности элементов массива
        /// </summary>
        public const string UNIQUE_ITEMS_ONLY_PROPERTY_NAME = "UniqueItemsOnlyPropertyName";

        /// <summary>
        /// Имя метасвойства, определяющего разделитель для элементов массива.
        /// </summary>
        public const string ITEM_SEPARATOR_PROPERTY_NAME = "ItemSeparatorPropertyName";

        /// <summary>
        /// Имя метасвойства, определяющего фильтр для свойства
        /// </summary>
        public const string DATA_PROPERTY_NAME = "DataProperty";

        /// <summary>
        /// Имя мета-свойства с фильтром для дочерних типов сущности
        /// </summary>
        public const string CHILD_TYPES_PROPERTY_NAME = "ChildTypes";

        /// <summary>
        /// Имя мета-свойства - создавать ли индексы для COM-час_связи с данным свойством
        /// </summary>
        public const string CREATE_INDEX_PROPERY_NAME = "CreateIndex";

        /// <summary>
        /// Имя метасвойства - DeletePolicy
        /// </summary>
        public const string DELETE_POLICY_PROPERTY_NAME = "DeletePolicy";

        /// <summary>
        /// Имя метасвойства, определяющего тип контейнера
        /// </summary>
        public const string CONTAINER_TYPE_PROPERTY = "ContainerType";

        /// <summary>
        /// Имя метасвойства, определяющего тип результата
        /// </summary>
        public const string RESULT_TYPE_PROPERTY = "ResultType";

        /// <summary>     
        /// Значение по умолчанию
        /// </summary>
        public const string DEFAULT_VALUE_PROPERTY = "DefaultValue";


        /// <summary>     
        /// Метасвойство, указывающее на обязательность свойства
        /// </summary>
        public const string MANDATORY_PROPERTY = "Mandatory";

        /// <summary>     
        /// Регулярное выражение для свойства с типом, производным от String
        /// </summary>
        public const string PATTERN_PROPERTY = "Pattern";

        /// <summary>     
        /// Необходимо ли применять регулярное выражение для свойства с типом, производным от String
        /// </summary>
        public const string USE_PATTERN_PROPERTY = "UsePattern";

        /// <summary>     
        /// Необходимо ли сохранять рассчитанные по формуле значения свойства.
        /// </summary>
        public const string SAVE_CALCULATED_VALUE_PROPERTY = "SaveCalculatedValue";

        #endregion  

        /// <summary>
        /// Регистрация свойства, определяющего имя типа для элементов массива
        /// </summary>
        public static readonly DependencyMetaProperty<string> ArrayEntityTypeNameMetaProperty =
            DependencyMetaProperty.Register(ARRAY_ENTITY_TYPE_NAME_PROPERTY_NAME, true, provider => provider is IRuntimePropertyInfo && ((IRuntimePropertyInfo)provider).IsArrayTypeProperty(),
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        // An empty returned list means the meta-property is valid for this
                        // provider; each problem found adds one entry.
                        var list = new List<ValidationModelResult>();

                        // The registration predicate already admits only IRuntimePropertyInfo
                        // providers, but Validate receives the general provider, so the cast is
                        // repeated and any other provider is treated as valid.
                        var runtimeProvider = provider as IRuntimePropertyInfo;
                        if (runtimeProvider == null)
                            return list;

                        // An error is raised only when all three checks fail together: the
                        // declaring type is not a value entity type, the stored value is null or
                        // empty, and the value was explicitly set. For example, a value set to ""
                        // on a property of a non-value type yields one error, while an unset value
                        // (default string.Empty) yields none.
                        if (runtimeProvider.DeclaringType.IsValueEntityType() ||
                            !ArrayEntityTypeNameMetaProperty.GetValue(runtimeProvider).IsNullOrEmpty() ||
                            !ArrayEntityTypeNameMetaProperty.IsSet(runtimeProvider))
                            return list;

                        // The message uses the caption of the declaring type, while the location
                        // path below uses the reflected type, so for an inherited property the two
                        // captions can differ.
                        var declaringTypeCaption = runtimeProvider.DeclaringType.GetCaption();
                        // The string array is the location path shown with the error (model, type,
                        // property, meta-property), and the last argument ties the result to the
                        // property by its name.
                        list.Add(new ValidationModelResult(ValidationResultLevel.Error,
                                                           string.Format(
                                                                         Dalritor.Common.Resource.Properties.Resources.ArrayEntityTypeMetaProperty_RequireEntityType,
                                                                         declaringTypeCaption, runtimeProvider.GetCaption()),
                                                           new[]
                                                           {
                                                               "Модель",
                                                               "Тип:" + runtimeProvider.ReflectedType.GetCaption(),
                                                               "Свойство:" + runtimeProvider.GetCaption(),
                                                               "Метасвойство:" + ARRAY_ENTITY_TYPE_NAME_PROPERTY_NAME
                                                           },
                                                           runtimeProvider.Name));

                        // At most one result is ever added by this validator.
                        return list;
                    },
                    NeedPsWhenChanged = true,
                });

        /// <summary>
        /// Регистрация свойства, определяющего необходимость проведения проверки уникальности элементов массива
        /// </summary>
        public static readonly DependencyMetaProperty<bool> UniqueItemsOnlyMetaProperty =
            DependencyMetaProperty.Register(UNIQUE_ITEMS_ONLY_PROPERTY_NAME, true, provider => provider is IRuntimePropertyInfo && ((IRuntimePropertyInfo)provider).IsArrayTypeProperty(),
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => true,
                });

        /// <summary>
        /// Регистрация свойства, определяющего разделитель для элементов массива
        /// </summary>
        public static readonly DependencyMetaProperty<string> ItemSeparatorMetaProperty =
            DependencyMetaProperty.Register(ITEM_SEPARATOR_PROPERTY_NAME, true, provider => provider is IRuntimePropertyInfo && ((IRuntimePropertyInfo)provider).IsArrayTypeProperty(),
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => DEFAULT_ITEM_SEPARATOR,
                });

        /// <summary>
        /// Регистрация свойства, определяющего фильтр для свойства
        /// </summary>
        public static readonly DependencyMetaProperty<string> FilterMetaProperty =
            DependencyMetaProperty.Register(DATA_PROPERTY_NAME, true,
                                            provider =>
                                            provider is IRuntimePropertyInfo && (((IRuntimePropertyInfo)provider).PropertyType.IsReferenceType || ArrayHelper.IsArrayType(((IRuntimePropertyInfo)provider).PropertyType)),
                                            new DependencyMetaPropertySettings<string>
                                                {
                                                    DefaultValue = provider => String.Empty,
                                                    Validate = (provider, parsing, expressionValidator) =>
                                                        {                                                            
                                                            // Applies only to properties whose type is a
                                                            // reference type or an array type, as chosen by the
                                                            // registration predicate.
                                                            var list = new List<ValidationModelResult>();

                                                            var runtimeProvider = provider as IRuntimePropertyInfo;
                                                            if (runtimeProvider == null)
                                                                return list;

                                                            // The default is String.Empty, and both empty and
                                                            // unset values return early, so the parser sees only
                                                            // a filter that was explicitly given text.
                                                            var filter = FilterMetaProperty.GetValue(runtimeProvider);
                                                            if (string.IsNullOrEmpty(filter) || !FilterMetaProperty.IsSet(runtimeProvider))
                                                                return list;

                                                            // The parser reports problems by adding them to this
                                                            // list; the loop below reads them back after the
                                                            // call returns.
                                                            var context = new List<ExpressionError>();
                                                            // The parsing context is built from the property
                                                            // itself, whereas the Mandatory and Pattern
                                                            // validators build theirs from the reflected type,
                                                            // so names in this filter are resolved relative to
                                                            // the property.
                                                            var entityTypeContext = new EntityTypeContext(runtimeProvider);
                                                            parsing.ParseFilter(filter, entityTypeContext, context, expressionValidator);

                                                            // Each parse problem becomes exactly one result and
                                                            // keeps its own level, so warnings stay warnings and
                                                            // errors stay errors.
                                                            foreach (ExpressionError er in context)
                                                            {
                                                                list.Add(new ValidationModelResult(er.Level, er.ToString(),
                                                                                                   new[]
                                                                                                       {
                                                                                                           "Модель",
                                                                                                           "Тип:" +
                                                                                                           runtimeProvider.ReflectedType.GetCaption(),
                                                                                                           "Свойство:" +
                                                                                                           runtimeProvider.GetCaption(),
                                                                                                           "Метасвойство:" +
                                                                                                           DATA_PROPERTY_NAME
                                                                                                       }, runtimeProvider.Name));
                                                            }
                                                            // The list holds as many results as the parser
                                                            // reported, possibly none.
                                                            return list;
                                                        }
                                                });

        /// <summary>
        /// Регистрация свойства, определяющего дочерние типы
        /// </summary>
        public static readonly DependencyMetaProperty<string> ChildTypesMetaProperty =
            DependencyMetaProperty.Register(CHILD_TYPES_PROPERTY_NAME, true,
                                            provider =>
                                            provider is IRuntimePropertyInfo && (((IRuntimePropertyInfo)provider).PropertyType.IsReferenceType || ArrayHelper.IsArrayType(((IRuntimePropertyInfo)provider).PropertyType)),
                                            new DependencyMetaPropertySettings<string>
                                            {
                                                DefaultValue = provider => null,
                                                Validate = (provider, parsing, expressionValidator) =>
                                                    {
                                                        // Applies, like the filter, only to reference-typed
                                                        // or array-typed properties.
                                                        var list = new List<ValidationModelResult>();

                                                        var runtimeProvider = provider as IRuntimePropertyInfo;
                                                        if (runtimeProvider == null)
                                                            return list;

                                                        // The default is null, so an unset value reads as
                                                        // null and is skipped by the next check.
                                                        var typesList = ChildTypesMetaProperty.GetValue(runtimeProvider);
                                                        if (string.IsNullOrEmpty(typesList) || !ChildTypesMetaProperty.IsSet(runtimeProvider))
                                                            return list;

                                                        // Names are split on ";" with empty entries dropped,
                                                        // so "A;;B;" checks only A and B; entries are not
                                                        // trimmed, so " B" is looked up with its leading
                                                        // space, and a missing name listed twice gives two
                                                        // errors.
                                                        foreach (string name in typesList.Split(new[] { DEFAULT_ITEM_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
                                                        {
                                                            // Each name is resolved in the model of the
                                                            // reflected type; a null lookup means no such entity
                                                            // type exists and adds one error for that name.
                                                            if (runtimeProvider.ReflectedType.Model.GetEntityType(name) == null)
                                                            {
                                                                list.Add(new ValidationModelResult(ValidationResultLevel.Error,
                                                                                                   string.Format("Несуществующий тип в Дочерних типах:{0}", name),
                                                                                                   new[] { "Модель",
                                                                                                           "Тип:" + runtimeProvider.ReflectedType.GetCaption(),
                                                                                                           "Свойство:" + runtimeProvider.GetCaption(),
                                                                                                           "Метасвойство:" + CHILD_TYPES_PROPERTY_NAME }, 
                                                                                                   runtimeProvider.Name));
                                                            }
                                                        }

                                                        // The list holds one error per unresolved name.
                                                        return list;
                                                    },
                                                GetValueOnSave = (provider, value) =>
                                                    {
                                                        // Normalises the value before it is saved; a null or
                                                        // empty string, or a non-string value (which casts
                                                        // to null), is returned unchanged.
                                                        var objValue = value as String;
                                                        if (string.IsNullOrEmpty(objValue))
                                                            return objValue;

                                                        // The cast may give null when the provider is not a
                                                        // runtime property; the result is used only in the
                                                        // fallback below.
                                                        var metaPropertyInfo = provider as IRuntimePropertyInfo;
                                                        // The converter turns the stored text into entity
                                                        // types, looked up in the provider's model.
                                                        EntityType[] entityTypes = Reflection.ChildTypesListTypeConverter.GetEntityTypes(objValue, provider.GetModel());
                                                        // When nothing resolves (null or empty result), the
                                                        // saved list falls back to the property's exact data
                                                        // type, so a non-empty input is never saved as an
                                                        // empty list; for example, "Unknown" with no
                                                        // matching type is saved as that single data type.
                                                        if(entityTypes == null || entityTypes.Empty())
                                                            entityTypes = new [] { MetaPropertyHelper.GetExactDataType(metaPropertyInfo)};

                                                        // The value is re-serialised through the converter,
                                                        // so what is saved is the converter's form of the
                                                        // resolved types, not the raw input text.
                                                        return Reflection.ChildTypesListTypeConverter.ToString(entityTypes);
                                                    },
                                                NeedPsWhenChanged = true,
                                            });


        /// <summary>
        /// Регистрация мета-свойства, показывающего необходимость создавать индекс итератора для свойства
        /// </summary>
        public static readonly DependencyMetaProperty<bool> CreateIndexMetaProperty =
            DependencyMetaProperty.Register(CREATE_INDEX_PROPERY_NAME, true,
                                            provider =>
                                            provider is IRuntimePropertyInfo && 
                                            (((IRuntimePropertyInfo)provider).PropertyType.IsReferenceType || ArrayHelper.IsArrayType(((IRuntimePropertyInfo)provider).PropertyType)),
                                            new DependencyMetaPropertySettings<bool>
                                            {
                                                DefaultValue = provider => true,
                                                NeedPsWhenChanged = true,
                                            });

        /// <summary>
        /// Регистрация мета-свойства Delete Policy
        /// </summary>
        public static readonly DependencyMetaProperty<DeletePolicy> DeletePolicyEnumMetaProperty =
            DependencyMetaProperty.Register(DELETE_POLICY_PROPERTY_NAME, true,
                                            provider =>
                                            provider is IRuntimePropertyInfo && 
                                            (((IRuntimePropertyInfo)provider).PropertyType.IsReferenceType || ((IRuntimePropertyInfo)provider).IsArrayTypeProperty()),
                                            new DependencyMetaPropertySettings<DeletePolicy>
                                            {
                                                // Default value
                                                DefaultValue =
                                                    provider => DeletePolicy.Restrict,
                                                ConvertFromDbValue = (provider, s) => (DeletePolicy)Enum.Parse(typeof(DeletePolicy), s),
                                                ConvertToDbValue = (provider, policy) => policy.ToString(),
                                                NeedPsWhenChanged = true,
                                            });

        /// <summary>
        /// Регистрация мета-свойства с типом контейнера
        /// </summary>
        public static readonly DependencyMetaProperty<string> ContainerTypeMetaProperty =
            DependencyMetaProperty.Register(CONTAINER_TYPE_PROPERTY, true, provider => provider is IRuntimePropertyInfo && 
                                                ((IRuntimePropertyInfo)provider).PropertyType.SystemType == typeof (String) &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "DataType" &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "EditorFormType" &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "ListItemType",
                new DependencyMetaPropertySettings<string>
            {
                DefaultValue = provider => string.Empty,
                Validate = (provider, parsing, expressionValidator) =>
                {
                    // Applies only to properties whose system type is String and whose entity type
                    // is not named "DataType", "EditorFormType" or "ListItemType", per the
                    // registration predicate.
                    var list = new List<ValidationModelResult>();

                    var runtimeProvider = provider as IRuntimePropertyInfo;
                    if (runtimeProvider == null)
                        return list;

                    // Despite the variable name, this holds the container-type expression, not a
                    // filter.
                    var filter = ContainerTypeMetaProperty.GetValue(runtimeProvider);
                    if (string.IsNullOrEmpty(filter) || !ContainerTypeMetaProperty.IsSet(runtimeProvider))
                        return list;

                    var context = new List<ExpressionError>();
                    // The expression must produce a value of the model's entity type named
                    // "DataType"; that type is looked up in the provider's model and wrapped as
                    // the expected expression result type.
                    string context_rule = "DataType";
                    var expressionType = ExpressionType.EntityType(provider.GetModel().GetEntityType(context_rule));

                    // The expression is parsed against the reflected type's context and checked
                    // against the expected result type, with problems collected in the list.
                    parsing.Parse(filter, new EntityTypeContext(runtimeProvider.ReflectedType), expressionType, context, expressionValidator);


                    // Each reported problem becomes one result carrying its own level and the
                    // container-type meta-property in its path.
                    foreach (ExpressionError er in context)
                    {
                        list.Add(new ValidationModelResult(er.Level, er.ToString(),
                                                           new[]
                                                                                   {
                                                                                       "Модель",
                                                                                       "Тип:" +
                                                                                       runtimeProvider.ReflectedType.GetCaption(),
                                                                                       "Свойство:" +
                                                                                       runtimeProvider.GetCaption(),
                                                                                       "Метасвойство:" +
                                                                                       CONTAINER_TYPE_PROPERTY
                                                                                   }, runtimeProvider.Name));
                    }
                    return list;
                },
            });

        /// <summary>
        /// Регистрация мета-свойства с типом результата
        /// </summary>
        public static readonly DependencyMetaProperty<string> ResultTypeMetaProperty =
            DependencyMetaProperty.Register(RESULT_TYPE_PROPERTY, true,
                                            provider => provider is IRuntimePropertyInfo &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.SystemType == typeof(String) &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "DataType" &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "EditorFormType" &&
                                                ((IRuntimePropertyInfo)provider).PropertyType.Name != "ListItemType",
                new DependencyMetaPropertySettings<string>
                {
                    DefaultValue = provider => string.Empty,
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        // Same applicability as the container type: string-based properties other
                        // than the three excluded type names.
                        var list = new List<ValidationModelResult>();

                        var runtimeProvider = provider as IRuntimePropertyInfo;
                        if (runtimeProvider == null)
                            return list;

                        // No result when the value is empty, not explicitly set, or names an
                        // entity type that exists in the reflected type's model; for example, a
                        // set value "Foo" with no such type gives exactly one error. This lookup
                        // uses ReflectedType.GetModel(), while the container-type validator uses
                        // provider.GetModel().
                        var resultType = ResultTypeMetaProperty.GetValue(runtimeProvider);
                        if (string.IsNullOrEmpty(resultType) || !ResultTypeMetaProperty.IsSet(runtimeProvider) ||
                            runtimeProvider.ReflectedType.GetModel().GetEntityType(resultType) != null)
                            return list;

                        // The message quotes the unresolved type name so it can be found in the
                        // model.
                        list.Add(new ValidationModelResult(ValidationResultLevel.Error,string.Format("В типе-результате задан несуществующий тип '{0}'", resultType),
                                                                new[] {"Модель","Тип:" + runtimeProvider.ReflectedType.GetCaption(), "Свойство:" + runtimeProvider.GetCaption(),
                                                                        "Метасвойство:" + RESULT_TYPE_PROPERTY},
                                                                runtimeProvider.Name));
                        // The list holds either no result or one.
                        return list;
                    },
                });

        /// <summary>
        /// Регистрация мета-свойства со значением по умолчанию
        /// </summary>
        public static readonly DependencyMetaProperty<string> DefaultValueMetaProperty =
            DependencyMetaProperty.Register(DEFAULT_VALUE_PROPERTY, true, provider => provider is IRuntimePropertyInfo,
                                            new DependencyMetaPropertySettings<string>
                                            {
                                                DefaultValue = provider => null
                                            });

        /// <summary>
        /// Регистрация Обязательное поле
        /// </summary>
        public static readonly DependencyMetaProperty<string> MandatoryStringMetaProperty =
            DependencyMetaProperty.Register(MANDATORY_PROPERTY, true,
                                            provider => provider is IRuntimePropertyInfo,
                                            new DependencyMetaPropertySettings<string>
                                                {
                                                    DefaultValue = provider => false.ToString(),
                                                    Validate = (provider, parsing, expressionValidator) =>
                                                        {
                                                            // Mandatory is stored as a string, not a bool, and
                                                            // is validated as a filter expression; the default
                                                            // false.ToString() applies only when unset, and
                                                            // unset values are skipped, so only an explicitly
                                                            // set value reaches the parser.
                                                            var list = new List<ValidationModelResult>();

                                                            var runtimeProvider = provider as IRuntimePropertyInfo;
                                                            if (runtimeProvider == null)
                                                                return list;

                                                            var filter = MandatoryStringMetaProperty.GetValue(runtimeProvider);
                                                            if(string.IsNullOrEmpty(filter) || !MandatoryStringMetaProperty.IsSet(runtimeProvider))
                                                                return list;

                                                            // Unlike the filter validator, the context here is
                                                            // the reflected type, so names in the condition
                                                            // resolve against the owning entity type.
                                                            var context = new List<ExpressionError>();
                                                            var entityTypeContext = new EntityTypeContext(runtimeProvider.ReflectedType);
                                                            parsing.ParseFilter(filter, entityTypeContext, context, expressionValidator);

                                                            // Each parse problem becomes one result with its own
                                                            // level and the mandatory meta-property in its path.
                                                            foreach (ExpressionError er in context)
                                                            {
                                                                list.Add(new ValidationModelResult(er.Level, er.ToString(),
                                                                                                   new[]
                                                                                                       {
                                                                                                           "Модель",
                                                                                                           "Тип:" +
                                                                                                           runtimeProvider.ReflectedType.GetCaption(),
                                                                                                           "Свойство:" +
                                                                                                           runtimeProvider.GetCaption(),
                                                                                                           "Метасвойство:" +
                                                                                                           MANDATORY_PROPERTY
                                                                                                       }, runtimeProvider.Name));
                                                            }
                                                            return list;
                                                        }
                                                });

        /// <summary>
        /// Регистрация поля для регулярного выражения
        /// </summary>
        public static readonly DependencyMetaProperty<string> PatternStringMetaProperty =
            DependencyMetaProperty.Register(PATTERN_PROPERTY, true,
                                            provider => provider is IRuntimePropertyInfo,
                                            new DependencyMetaPropertySettings<string>
                                            {
                                                DefaultValue = provider => string.Empty,
                                                Validate = (provider, parsing, expressionValidator) =>
                                                {
                                                    // Applies to every runtime property; the predicate
                                                    // does not restrict the property's type.
                                                    var list = new List<ValidationModelResult>();

                                                    var runtimeProvider = provider as IRuntimePropertyInfo;
                                                    if (runtimeProvider == null)
                                                        return list;

                                                    var filter = PatternStringMetaProperty.GetValue(runtimeProvider);
                                                    if (string.IsNullOrEmpty(filter) || !PatternStringMetaProperty.IsSet(runtimeProvider))
                                                        return list;

                                                    var context = new List<ExpressionError>();
                                                    // The expected result type is whatever the helper
                                                    // reports as the object type of this property, so
                                                    // the pattern expression is checked against the
                                                    // property's own value type.
                                                    var expressionHelper = new ExpressionHelper(provider.GetModel());
                                                    var expressionType = expressionHelper.GetObjectType(runtimeProvider);
                                                    
                                                    // As in the mandatory check, names resolve against
                                                    // the reflected type.
                                                    var entityTypeContext = new EntityTypeContext(runtimeProvider.ReflectedType);
                                                    parsing.Parse(filter, entityTypeContext, expressionType, context, expressionValidator);

                                                    // Each parse problem becomes one result with its own
                                                    // level and the pattern meta-property in its path.
                                                    foreach (ExpressionError er in context)
                                                    {
                                                        list.Add(new ValidationModelResult(er.Level, er.ToString(),
                                                                                                new[] {"Модель",
                                                                                                    "Тип:" + runtimeProvider.ReflectedType.GetCaption(),
                                                                                                    "Свойство:" +runtimeProvider.GetCaption(),
                                                                                                    "Метасвойство:" + PATTERN_PROPERTY
                                                                                                },
                                                                                                runtimeProvider.Name));
                                                    }
                                                    // The list holds as many results as the parser
                                                    // reported, possibly none.
                                                    return list;
                                                },
                                                NeedPsWhenChanged = true,
                                            });

        
        /// <summary>
        /// Регистрация поля для признака использовать ли регулярное выражение
        /// </summary>
        public static readonly DependencyMetaProperty<bool> UsePatternMetaProperty =
            DependencyMetaProperty.Register(USE_PATTERN_PROPERTY, true,
                                            provider => provider is IRuntimePropertyInfo,
                                            new DependencyMetaPropertySettings<bool>
                                            {
                                                DefaultValue = provider => true,
                                                NeedPsWhenChanged = true,
                                            });

        /// <summary>
        /// Регистрация метасвойства для признака определяющего, сохранять ли рассчитанное значение.
        /// </summary>
        public static readonly DependencyMetaProperty<bool> SaveCalculatedValueMetaProperty =
            DependencyMetaProperty.Register(SAVE_CALCULATED_VALUE_PROPERTY, true,
                                            provider => provider is IRuntimePropertyInfo,
                                            new DependencyMetaPropertySettings<bool>
                                                {
                                                    NeedPsWhenChanged = true
                                                });

        #endregion

        #region Публичные методы

        /// <summary>
        /// The model comes from the property's type, not from the reflected type; this needs
        /// PropertyType to be non-null, so calling it after Dispose(true) has cleared PropertyType
        /// throws NullReferenceException.
        /// </summary>
        public override IModel GetModel()
        {
            return PropertyType.Model;
        }

        /// <summary>
        /// Subclasses supply how the value is read from an entity; no contract for a null entity is
        /// set here.
        /// </summary>
        public abstract object GetValue(IEntity entity);

        /// <summary>
        /// Returns the reflected type, so for an inherited property this is the type it is viewed
        /// through rather than DeclaringType.
        /// </summary>
        public override EntityType GetEntityType()
        {
            return ReflectedType;
        }

        #endregion

        #region Определения

        /// <summary>
        /// Standard dispose pattern: managed references are released only when disposing is true,
        /// and the base is called in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Clearing goes through the abstract setter, so each subclass decides what
                // releasing the property type involves.
                this.PropertyType = null;
            }
            // The base class runs its own cleanup after this class has cleared its reference,
            // whatever the value of disposing.
            base.Dispose(disposing);
        }

        #endregion
        /// <summary>
        /// Protected, so instances exist only through concrete subclasses that implement the
        /// abstract value members.
        /// </summary>
        protected EntityPropertyInfo()
        {
        }

        /// <summary>
        /// Takes a plain object rather than IEntity; together with ResetValue and IsValueChanged it
        /// lets subclasses compare or restore a value against the one first read.
        /// </summary>
        protected abstract object GetOriginalValue(object obj);

        /// <summary>
        /// Subclasses define what "reset" restores for the given object.
        /// </summary>
        public abstract void ResetValue(object obj);

        /// <summary>
        /// Subclasses report whether the current value differs from the one they track for the
        /// object.
        /// </summary>
        public abstract bool IsValueChanged(object obj);

        /// <summary>
        /// Validation runs unless disableValidation is passed as true; false is the default.
        /// </summary>
        public abstract void SetValue(IEntity obj, object value, bool disableValidation = false);
    }
}
