/*
 * Defines the abstract base for entity members: each carries an Id, a Name, a declaring type and a
 * reflected type, plus a shared static table of meta-properties built with
 * DependencyMetaProperty.Register. Each registration pairs a property-name constant with a
 * predicate on the provider (an IRuntimePropertyInfo or an entity type), mostly keyed on the
 * underlying SystemType. It then adds settings for default values, parsing of stored strings and
 * model validation. The validators read values back through the same static fields and return a
 * list of ValidationModelResult, which stays empty when there is nothing to report. Derived
 * classes supply the entity type, cloning, edit transactions, meta-property copying and raw meta
 * values.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Text.RegularExpressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Abstract base implementing member identity and disposal; the type-specific behaviour is left
    /// to the abstract members below.
    /// </summary>
    public abstract class EntityMemberInfo : IEntityMemberInfo, IEntityMemberExpando, ICloneable, IEditableObject, IEntityTypeProvider, IDisposable
    {
        /// <summary>
        /// Derived classes decide which EntityType this member exposes; the base class never calls
        /// this itself.
        /// </summary>
        public abstract EntityType GetEntityType();

        #region Properties

        /// <summary>
        /// Public name constants are the keys passed to DependencyMetaProperty.Register below, so
        /// renaming one changes the registered meta-property name.
        /// </summary>
        public const string SHOW_DATE_TIME_PROPERTY = "ShowDateTime";
        public const string EDITABLE_PROPERTY = "Editable";
        public const string ITEM_LIST_PROPERTY = "ItemList";
        public const string MAX_ITEM_LENGTH_PROPERTY = "MaxItemLength";
        public const string LIST_ITEM_SEPARATOR_PROPERTY = "ListItemSeparator";
        /// <summary>
        /// Default separator for list items, used only by ListItemSeparatorMetaProperty.
        /// </summary>
        private const string DEFAULT_ITEM_SEPARATOR = ".";
        /// <summary>
        /// Default for MaxItemLengthMetaProperty; it is unrelated to MaxLengthIntMetaProperty,
        /// whose default is 0.
        /// </summary>
        private const int DEFAULT_MAX_LENGTH = 1;
        public const string MAX_LENGTH_PROPERTY = "MaxLength";
        public const string MAX_VALUE_PROPERTY = "MaxValue";
        public const string MIN_VALUE_PROPERTY = "MinValue";
        /// <summary>
        /// Defaults for PrecisionIntMetaProperty and ScaleMetaProperty, which are registered only
        /// for Decimal types.
        /// </summary>
        public const int DEFAULT_PRECISION = 12;
        public const int DEFAULT_SCALE = 2;
        public const string PRECISION_PROPERTY = "Precision";
        public const string SCALE_PROPERTY = "Scale";
        public const string COPY_ENABLED_PROPERTY = "CopyEnabled";
        public const bool DEFAULT_COPY_ENABLED = true;
        public const string READ_ONLY_PROPERTY = "ReadOnly";
        public const string PROHIBIT_ATTRIBUTE_PROPERTY = "ProhibitAttribute";
        public const string REGEX_PROPERTY_NAME = "RegEx";
        public const string MESSAGE_PROPERTY_NAME = "MessageName";
        public const string IS_SYSTEM_ONLY_PROPERTY = "IsSystemOnly";
        public const string BROWSABLE_PROPERTY = "Browsable";
        public const string CATEGORY_PROPERTY = "Category";
        public const string DESCRIPTION_PROPERTY = "Description";
        public const string DISPLAY_NAME_PROPERTY = "DisplayName";

        /// <summary>
        /// Boolean meta-property whose provider predicate returns true only for providers resolving
        /// to a DateTime type; NeedPsWhenChanged is set in its settings.
        /// </summary>
        public static readonly DependencyMetaProperty<Boolean> ShowDateTimeMetaProperty =
            DependencyMetaProperty.Register(SHOW_DATE_TIME_PROPERTY, true,
                provider =>
                {
                    // Resolves the entity type: a runtime property yields its PropertyType, a
                    // ValueEntityType yields itself, and anything else yields null, which makes
                    // the predicate return false.
                    EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                    return (entityType != null) && (entityType.SystemType == typeof(DateTime));
                },
                new DependencyMetaPropertySettings<Boolean>()
                {
                    NeedPsWhenChanged = true
                });

        /// <summary>
        /// Shares its predicate with ItemListStringMetaProperty, so any type that accepts one also
        /// accepts the other; the default is true.
        /// </summary>
        public static readonly DependencyMetaProperty<Boolean> EditableItemListMetaProperty =
            DependencyMetaProperty.Register(EDITABLE_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                if (entityType == null)
                    return false;
                Type systemType = entityType.SystemType;
                // String types are accepted unless the entity type is named "EditorFormType";
                // Int16, Int32, Int64, Double, Decimal and DateTime are accepted regardless of
                // name.
                return ((entityType.SystemType == typeof(String) && entityType.Name != "EditorFormType") ||
                        (systemType == typeof(Int16)) ||
                        (systemType == typeof(Int64)) ||
                        (systemType == typeof(Double)) ||
                        (systemType == typeof(DateTime)) ||
                        (systemType == typeof(Int32)) ||
                        (systemType == typeof(Decimal)));
            }, 
                new DependencyMetaPropertySettings<Boolean>
                {
                    DefaultValue = (d) => (true)
                });

        /// <summary>
        /// String meta-property holding an item list; it defaults to an empty string and applies to
        /// the same set of types as EditableItemListMetaProperty.
        /// </summary>
        public static readonly DependencyMetaProperty<String> ItemListStringMetaProperty =
            DependencyMetaProperty.Register(ITEM_LIST_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                if (entityType == null)
                    return false;
                Type systemType = entityType.SystemType;
                return ((entityType.SystemType == typeof(String) && entityType.Name != "EditorFormType") ||
                        (systemType == typeof(Int16)) ||
                        (systemType == typeof(Int64)) ||
                        (systemType == typeof(Double)) ||
                        (systemType == typeof(DateTime)) ||
                        (systemType == typeof(Int32)) ||
                        (systemType == typeof(Decimal)));
            }, new DependencyMetaPropertySettings<String> { DefaultValue = (d) => (String.Empty) });

        /// <summary>
        /// Applies only to string types whose entity type is named "ListItemType"; it defaults to
        /// DEFAULT_MAX_LENGTH (1).
        /// </summary>
        public static readonly DependencyMetaProperty<int> MaxItemLengthMetaProperty =
            DependencyMetaProperty.Register(MAX_ITEM_LENGTH_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                return entityType != null && (entityType.SystemType == typeof(String) && entityType.Name == "ListItemType");
            },
            new DependencyMetaPropertySettings<Int32>
            {
                DefaultValue = (d) => DEFAULT_MAX_LENGTH,
            });

        /// <summary>
        /// Same "ListItemType" condition as MaxItemLengthMetaProperty; the separator defaults to
        /// ".".
        /// </summary>
        public static readonly DependencyMetaProperty<String> ListItemSeparatorMetaProperty =
            DependencyMetaProperty.Register(LIST_ITEM_SEPARATOR_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                return entityType != null && (entityType.SystemType == typeof(String) && entityType.Name == "ListItemType");
            },
            new DependencyMetaPropertySettings<String> { DefaultValue = (d) => DEFAULT_ITEM_SEPARATOR });

        /// <summary>
        /// Maximum length for string types only; it defaults to 0 and has NeedPsWhenChanged set.
        /// </summary>
        public static readonly DependencyMetaProperty<int> MaxLengthIntMetaProperty =
            DependencyMetaProperty.Register(MAX_LENGTH_PROPERTY, true,
                provider =>
                {
                    EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                    return (entityType != null) && (entityType.SystemType == typeof(String));
                },
                new DependencyMetaPropertySettings<Int32>
                {
                    DefaultValue = (d) => (0),
                    NeedPsWhenChanged = true
                });

        /// <summary>
        /// Upper bound stored as object so that one meta-property can hold an Int32 or a Decimal,
        /// depending on the member's type.
        /// </summary>
        public static readonly DependencyMetaProperty<Object> MaxMetaProperty =
            DependencyMetaProperty.Register(MAX_VALUE_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                if (entityType == null)
                    return false;
                Type systemType = entityType.SystemType;
                // Int32 is excluded when IsColorType is true, and Double is excluded for entity
                // types named "TimeSpan" or "Time". Decimal is always accepted.
                return systemType == typeof(Decimal) || (systemType == typeof(Int32) && !entityType.IsColorType()) ||
                       (systemType == typeof(Double) && entityType.Name != "TimeSpan" && entityType.Name != "Time");
            },
                new DependencyMetaPropertySettings<Object>
                {
                    ConvertFromDbValue = (provider, s) =>
                    {
                        // A null or empty stored string parses to null rather than to a number.
                        if (String.IsNullOrEmpty(s))
                            return (Decimal?)null;
                        // The provider must be an EntityType or an IRuntimePropertyInfo; any other
                        // provider makes the explicit cast throw InvalidCastException.
                        EntityType entityType = (provider as EntityType) ??
                                                ((IRuntimePropertyInfo)provider).PropertyType;
                        var systemType = entityType.SystemType;
                        if (systemType == typeof(Decimal))
                            return Decimal.Parse(s);
                        if (systemType == typeof(Int32)) return Int32.Parse(s);
                        // Double-backed types are parsed as Decimal, so a stored "1.5" becomes
                        // 1.5m, not a double; the default below follows the same convention.
                        if (systemType == typeof(Double)) return Decimal.Parse(s);
                        return (Decimal?)null;
                    },
                    DefaultValue = provider =>
                    {
                        EntityType entityType = (provider as EntityType) ??
                                                ((IRuntimePropertyInfo)provider).PropertyType;
                        var systemType = entityType.SystemType;
                        // With no value set, the upper bound is the largest value of the backing
                        // type: Decimal.MaxValue for Decimal and Double, Int32.MaxValue for Int32,
                        // and null otherwise.
                        if (systemType == typeof(Decimal)) return (Decimal.MaxValue);
                        if (systemType == typeof(Int32)) return (Int32.MaxValue);
                        if (systemType == typeof(Double)) return Decimal.MaxValue;
                        return null;
                    },
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        // Only runtime properties are validated; for an entity-type provider the
                        // empty list is returned at once.
                        var resultList = new List<ValidationModelResult>();
                        var rpi = provider as IRuntimePropertyInfo;
                        if (rpi == null)
                            return resultList;

                        // MinMetaProperty is declared after this field, but it is read inside the
                        // lambda, so it is resolved only when validation runs, after all static
                        // fields are initialised.
                        var max = MaxMetaProperty.GetValue(rpi) as IComparable;
                        var min = MinMetaProperty.GetValue(rpi) as IComparable;
                        // Both bounds are converted to double only when both are numeric. The
                        // boxed values may differ in type (an Int32 default against a Decimal
                        // parsed value), and IComparable.CompareTo on mismatched boxed types
                        // throws. Example: max 10 (Int32) and min 12.5m become 10.0 and 12.5.
                        if (max is Int32 || max is Int64 || max is Double || max is Decimal)
                        {
                            if (min is Int32 || min is Int64 || min is Double || min is Decimal)
                            {
                                max = Convert.ToDouble(max);
                                min = Convert.ToDouble(min);
                            }
                        }

                        // Reports an error when min is greater than max; equal bounds pass. In the
                        // example 12.5 > 10.0, so the error is added under the "MaxValue" label.
                        if (min != null && max != null && min.CompareTo(max) > 0)
                        {
                            resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, Resources.Model_InvalidMaxValue, new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:MaxValue"}, rpi.Name));
                        }
                        return resultList;
                    }
                });

        /// <summary>
        /// Lower-bound counterpart of MaxMetaProperty, with identical type selection and parsing.
        /// </summary>
        public static readonly DependencyMetaProperty<Object> MinMetaProperty =
            DependencyMetaProperty.Register(MIN_VALUE_PROPERTY, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                if (entityType == null)
                    return false;
                Type systemType = entityType.SystemType;
                return systemType == typeof(Decimal) || (systemType == typeof(Int32) && !entityType.IsColorType()) ||
                       (systemType == typeof(Double) && entityType.Name != "TimeSpan" && entityType.Name != "Time");
            },
                new DependencyMetaPropertySettings<Object>
                {
                    ConvertFromDbValue = (provider, s) =>
                    {
                        if (String.IsNullOrEmpty(s))
                            return (Decimal?)null;
                        EntityType entityType = (provider as EntityType) ??
                                                ((IRuntimePropertyInfo)provider).PropertyType;
                        var systemType = entityType.SystemType;
                        if (systemType == typeof(Decimal))
                            return Decimal.Parse(s);
                        if (systemType == typeof(Int32)) return Int32.Parse(s);
                        if (systemType == typeof(Double)) return Decimal.Parse(s);
                        return (Decimal?)null;
                    },
                    DefaultValue = provider =>
                    {
                        EntityType entityType = (provider as EntityType) ??
                                                ((IRuntimePropertyInfo)provider).PropertyType;
                        var systemType = entityType.SystemType;
                        // Unset lower bounds default to the smallest value of the backing type:
                        // Decimal.MinValue for Decimal and Double, Int32.MinValue for Int32.
                        if (systemType == typeof(Decimal)) return (Decimal.MinValue);
                        if (systemType == typeof(Int32)) return (Int32.MinValue);
                        if (systemType == typeof(Double)) return Decimal.MinValue;
                        return null;
                    },
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        var resultList = new List<ValidationModelResult>();
                        var rpi = provider as IRuntimePropertyInfo;
                        if (rpi == null)
                            return resultList;

                        // Runs the same min-versus-max check as MaxMetaProperty but reports it
                        // with the MinValue message and label, so an inverted pair is flagged from
                        // both meta-properties.
                        var max = MaxMetaProperty.GetValue(rpi) as IComparable;
                        var min = MinMetaProperty.GetValue(rpi) as IComparable;
                        if (max is Int32 || max is Int64 || max is Double || max is Decimal)
                        {
                            if (min is Int32 || min is Int64 || min is Double || min is Decimal)
                            {
                                max = Convert.ToDouble(max);
                                min = Convert.ToDouble(min);
                            }
                        }

                        if (min != null && max != null && min.CompareTo(max) > 0)
                        {
                            resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, Resources.Model_InvalidMinValue, new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:MinValue"}, rpi.Name));
                        }
                        return resultList;
                    }
                });

        /// <summary>
        /// Precision for Decimal types only, defaulting to 12; it pairs with ScaleMetaProperty
        /// below.
        /// </summary>
        public static readonly DependencyMetaProperty<Int32> PrecisionIntMetaProperty =
            DependencyMetaProperty.Register(PRECISION_PROPERTY, true,
                provider =>
                {
                    EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                    return (entityType != null) && (entityType.SystemType == typeof(Decimal));
                },
                new DependencyMetaPropertySettings<Int32>
                {
                    DefaultValue = (d) => (DEFAULT_PRECISION),
                    NeedPsWhenChanged = true
                });

        /// <summary>
        /// Scale for Decimal types only, defaulting to 2.
        /// </summary>
        public static readonly DependencyMetaProperty<Int32> ScaleMetaProperty =
            DependencyMetaProperty.Register(SCALE_PROPERTY, true,
                provider =>
                {
                    EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                    return (entityType != null) && (entityType.SystemType == typeof(Decimal));
                },
                new DependencyMetaPropertySettings<Int32>
                {
                    DefaultValue = (d) => (DEFAULT_SCALE),
                    NeedPsWhenChanged = true
                });

        /// <summary>
        /// Stored as a string rather than a boolean because it may hold a filter expression; it
        /// defaults to "False" and is registered for runtime properties and
        /// ReferenceModelEntityType providers.
        /// </summary>
        public static readonly DependencyMetaProperty<String> ReadOnlyStringMetaProperty =
            DependencyMetaProperty.Register(READ_ONLY_PROPERTY, true,
                provider => (provider is IRuntimePropertyInfo) || (provider is ReferenceModelEntityType),
                new DependencyMetaPropertySettings<String>
                {
                    DefaultValue = provider => (bool.FalseString),
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        var resultList = new List<ValidationModelResult>();
                        var rpi = provider as IRuntimePropertyInfo;
                        var ret = provider as ReferenceModelEntityType;
                        if (rpi == null && ret == null)
                            return resultList;

                        // Only values that are explicitly set and non-empty are parsed, so the
                        // "False" default is never run through the filter parser.
                        var filterString = ReadOnlyStringMetaProperty.GetValue(provider);
                        if (string.IsNullOrEmpty(filterString) || !ReadOnlyStringMetaProperty.IsSet(provider))
                            return resultList;
                        var errorList = new List<ExpressionError>();
                        // A property's filter is evaluated against the type that reflects it; a
                        // reference model type's filter is evaluated against itself.
                        EntityTypeContext context = rpi != null
                            ? new EntityTypeContext(rpi.ReflectedType)
                            : new EntityTypeContext(ret);
                        // ParseFilter fills errorList, and each ExpressionError becomes one result
                        // that keeps the error's own level.
                        parsing.ParseFilter(filterString, context, errorList, expressionValidator);


                        // The location path includes a property caption only when the provider is
                        // a runtime property; for a type it names just the type caption and the
                        // meta-property.
                        foreach (ExpressionError error in errorList)
                        {
                            if (rpi != null)
                            {
                                resultList.Add(new ValidationModelResult(error.Level, error.ToString(), new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:ReadOnly"}, rpi.Name));
                            }
                            else
                            {
                                resultList.Add(new ValidationModelResult(error.Level, error.ToString(), new string[] {"Модель", "Тип:" + ret.GetCaption(),
                                                                                   "Метасвойство:ReadOnly"}, ret.Name));
                            }
                        }

                        return resultList;
                    }
                });

        /// <summary>
        /// Regular-expression pattern for string types, defaulting to empty; only its syntax is
        /// checked here.
        /// </summary>
        public static readonly DependencyMetaProperty<String> RegexStringMetaProperty =
            DependencyMetaProperty.Register(REGEX_PROPERTY_NAME, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                return (entityType != null) && (entityType.SystemType == typeof(String));
            },
                new DependencyMetaPropertySettings<String>
                {
                    DefaultValue = (d) => (String.Empty),
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        var resultList = new List<ValidationModelResult>();
                        var rpi = provider as IRuntimePropertyInfo;
                        if (rpi == null)
                            return resultList;

                        var regexString = RegexStringMetaProperty.GetValue(rpi);
                        if (string.IsNullOrEmpty(regexString) || !RegexStringMetaProperty.IsSet(rpi))
                            return resultList;

                        try
                        {
                            // The Regex is built only to test that the pattern compiles; any
                            // exception it throws is caught and turned into a single error result.
                            var r = new Regex(regexString);
                        }
                        catch
                        {
                            resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, Resources.RegexMetaProperty_CannotParseRegex, new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:RegEx"}, rpi.Name));
                        }
                        return resultList;
                    }
                });

        /// <summary>
        /// Message meta-property for string types, with the same type test as
        /// RegexStringMetaProperty and an empty default.
        /// </summary>
        public static readonly DependencyMetaProperty<String> MessageMetaProperty =
            DependencyMetaProperty.Register(MESSAGE_PROPERTY_NAME, true, provider =>
            {
                EntityType entityType = (provider as IRuntimePropertyInfo)?.PropertyType ?? provider as ValueEntityType;
                return (entityType != null) && (entityType.SystemType == typeof(String));
            }, new DependencyMetaPropertySettings<String> { DefaultValue = (d) => (String.Empty) });

        /// <summary>
        /// Registered with false as its second argument, unlike most entries here; it applies to
        /// every provider and defaults to false.
        /// </summary>
        public static readonly DependencyMetaProperty<Boolean> IsSystemOnlyMetaProperty =
            DependencyMetaProperty.Register(IS_SYSTEM_ONLY_PROPERTY, false,
                provider => true,
                new DependencyMetaPropertySettings<bool>
                {
                    DefaultValue = provider => (false)
                });

        /// <summary>
        /// Like ReadOnly, this is a string that may hold a filter expression; it defaults to "True"
        /// and is registered for every provider.
        /// </summary>
        public static readonly DependencyMetaProperty<String> BrowsableMetaProperty =
            DependencyMetaProperty.Register(BROWSABLE_PROPERTY, true, provider => true,
                new DependencyMetaPropertySettings<String>
                {
                    DefaultValue = (d) => (bool.TrueString),
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        var resultList = new List<ValidationModelResult>();
                        var rpi = provider as IRuntimePropertyInfo;
                        var et = provider as EntityType;
                        if (rpi == null && et == null)
                            return resultList;

                        // Skips parsing unless the value was explicitly set and is non-empty, so
                        // the "True" default produces no errors.
                        var filterString = BrowsableMetaProperty.GetValue(provider);
                        if (string.IsNullOrEmpty(filterString) || !BrowsableMetaProperty.IsSet(provider))
                            return resultList;
                        var errorList = new List<ExpressionError>();
                        // A runtime property is parsed in the context of its reflected type; any
                        // other EntityType is parsed in its own context.
                        EntityTypeContext context = rpi != null
                            ? new EntityTypeContext(rpi.ReflectedType)
                            : new EntityTypeContext(et);
                        parsing.ParseFilter(filterString, context, errorList, expressionValidator);
                        
                        foreach (ExpressionError error in errorList)
                        {
                            if (rpi != null)
                            {
                                resultList.Add(new ValidationModelResult(error.Level, error.ToString(), new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:Browsable"}, rpi.Name));
                            }
                            else
                            {
                                resultList.Add(new ValidationModelResult(error.Level, error.ToString(), new string[] {"Модель", "Тип:" + et.GetCaption(),
                                                                                   "Метасвойство:Browsable"}, et.Name));
                            }
                        }

                        return resultList;
                    }
                });

        /// <summary>
        /// Localized category that defaults to the general-category resource string for every
        /// provider.
        /// </summary>
        public static readonly DependencyMetaProperty<String> CategoryMetaProperty =
            DependencyMetaProperty.Register(CATEGORY_PROPERTY, true, provider => true, new DependencyMetaPropertySettings<String>
            {
                Localized = true,
                DefaultValue = (d) => (Resources.ModelName_GeneralCategory)
            });

        /// <summary>
        /// The second argument here is a predicate that is true only for runtime properties, where
        /// most entries pass a plain boolean.
        /// </summary>
        public static readonly DependencyMetaProperty<String> DescriptionMetaProperty =
            DependencyMetaProperty.Register(DESCRIPTION_PROPERTY, (provider) => (provider is IRuntimePropertyInfo),
                provider => true,
                new DependencyMetaPropertySettings<String>
                {
                    Localized = true,
                    DefaultValue = (d) => (null),
                    Validate = (provider, parsing, expressionValidator) =>
                    {
                        List<ValidationModelResult> resultList = new List<ValidationModelResult>();
                        var value = DescriptionMetaProperty.GetValue(provider);
                        // Null and strings of up to 250 characters pass; at 251 characters one
                        // error is produced per matching provider kind.
                        if (value == null || value.Length <= 250)
                            return resultList;
                        var rpi = provider as IRuntimePropertyInfo;
                        var et = provider as EntityType;
                        // The two checks are independent, so a provider that is both a runtime
                        // property and an EntityType would get two results.
                        if (rpi != null)
                        {
                            resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, string.Format(Resources.Model_InvalidLineLength, 250), new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:Description"}, rpi.Name));
                        }

                        if (et != null)
                        {
                            resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, string.Format(Resources.Model_InvalidLineLength, 250), new string[] {"Модель", "Тип:" + et.GetCaption(),
                                                                               "Метасвойство:Description"}, et.Name));
                        }
                        return resultList;
                    }
                });

        /// <summary>
        /// The display name defaults to the entity type's Name, or to the property's Name
        /// otherwise. A provider that is neither makes the cast in DefaultValue throw.
        /// </summary>
        public static readonly DependencyMetaProperty<String> DisplayNameMetaProperty =
            DependencyMetaProperty.Register(DISPLAY_NAME_PROPERTY, provider => true,
                provider => true,
                new DependencyMetaPropertySettings<String>
                {
                    Localized = true,
                    DefaultValue = (d) => (d as EntityType != null ? ((EntityType)d).Name : ((IRuntimePropertyInfo)d).Name),
                    Validate = ((provider, parsing, expressionValidator) =>
                    {
                        List<ValidationModelResult> resultList = new List<ValidationModelResult>();
                        // The limit is 70 characters: a 70-character name passes and a
                        // 71-character name yields an error.
                        if (DisplayNameMetaProperty.GetValue(provider).Length > 70)
                        {
                            var rpi = provider as IRuntimePropertyInfo;
                            var et = provider as EntityType;
                            if (rpi != null)
                            {
                                resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, string.Format(Resources.Model_InvalidLineLength, 70), new string[] {"Модель", "Тип:" + rpi.ReflectedType.GetCaption(),
                                                                               "Свойство:" + PropertyUIHelper.GetCaption(rpi), "Метасвойство:DisplayName"}, rpi.Name));
                            }

                            if (et != null)
                            {
                                resultList.Add(new ValidationModelResult(ValidationResultLevel.Error, string.Format(Resources.Model_InvalidLineLength, 70), new string[] {"Модель", "Тип:" + et.GetCaption(),
                                                                               "Метасвойство:DisplayName"}, et.Name));
                            }
                        }
                        return resultList;
                    })
                });

        #endregion

        /// <summary>
        /// Explicit interface implementation, the route by which code outside derived classes
        /// assigns Id, since the property's setter is protected.
        /// </summary>
        void IEntityMemberExpando.SetId(Int32 id)
        {
            this.Id = id;
        }

        #region Implementation of IEntityMemberInfo

        /// <summary>
        /// Set only through IEntityMemberExpando.SetId or by derived classes.
        /// </summary>
        public virtual Int32 Id
        {
            get; protected set;
        }

        public virtual EntityType DeclaringType { get; set; }

        /// <summary>
        /// Backing field that stays null until a reflected type is set explicitly; Dispose clears
        /// it back to null.
        /// </summary>
        private EntityType _reflectedType;

        /// <summary>
        /// Falls back to DeclaringType while no reflected type is set, so a member not viewed
        /// through another type reports its declaring type.
        /// </summary>
        public virtual EntityType ReflectedType
        {
            get
            {
                if (_reflectedType == null)
                    return DeclaringType;
                return _reflectedType;
            }
            // Settable within this assembly and by derived classes; assigning null restores the
            // fallback to DeclaringType.
            protected internal set
            {
                _reflectedType = value;
            }
        }

        public virtual Boolean IsUsedInCode
        {
            get; set;
        }

        #endregion

        #region Implementation of IEntityMemberMetaProperty

        [LocalizedCategory("PropertyParameterCategory_Main")]
        public virtual String Name
        {
            get; protected set;
        }

        #region MetaProperty

        /// <summary>
        /// Derived classes copy meta-property values from the given provider; the base class stores
        /// none itself.
        /// </summary>
        public abstract void CopyMetaPropertiesFrom(Dalritor.Core.DataStruct.Meta.IObjectMetaPropertyProvider metaPropertyProvider);

        #endregion

        #region GetRawMetaValues

        /// <summary>
        /// Derived classes return their meta values keyed by name; the base class holds no such
        /// dictionary.
        /// </summary>
        public abstract Dictionary<string, object> GetRawMetaValues();

        #endregion

        #endregion

        #region Implementation of ICloneable

        public abstract object Clone();

        /// <summary>
        /// Unlike the parameterless overload, this one is given the EntityType that will own the
        /// copy.
        /// </summary>
        public abstract IEntityMemberInfo Clone(EntityType owner);

        #endregion

        #region Implementation of IModelSource

        public abstract CustomModel.IModel GetModel();

        #endregion

        #region Implementation of IEditableObject

        /// <summary>
        /// The IEditableObject transaction (begin, end, cancel) is left entirely to derived
        /// classes.
        /// </summary>
        public abstract void BeginEdit();
        public abstract void EndEdit();
        public abstract void CancelEdit();

        #endregion

        /// <summary>
        /// Protected because the class is abstract and is created only through derived types.
        /// </summary>
        protected EntityMemberInfo()
        {
        }        

        #region Implementation of IDisposable

        /// <summary>
        /// Standard dispose pattern: managed cleanup runs through Dispose(true), then finalization
        /// is suppressed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Override to release derived state, keeping the call to this base so the reflected-type
        /// reference is cleared.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                // After disposal ReflectedType returns DeclaringType again, because the override
                // is gone.
                _reflectedType = null;
            }
        }

        #endregion
    }
}
