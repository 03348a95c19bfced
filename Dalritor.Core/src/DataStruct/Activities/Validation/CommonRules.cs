/*
 * Checks entity property values against their metadata rules: decimal precision and scale, numeric
 * and date ranges, string length and pattern, mandatory flags, division by zero in calculated
 * patterns, and nested embedded entities. It also builds equivalent filter Expressions for a whole
 * entity type. Each public check hands a deferred value reader to a private overload. That
 * overload returns true when the rule does not apply or passes; otherwise it adds an Error
 * description to BrokenRuleArgs and returns false. Message captions carry the owner property
 * caption from ValidationContext. GetCheckTypeExpression walks a type's properties and ANDs the
 * non-empty results of the four getters registered in the constructor, and embedded properties
 * recurse with a dotted path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
  public class CommonRules
  {
    /// <summary>
    /// These services are used by the instance members: CheckDivisionByZero, the instance
    /// CheckMandatory and GetCheckMandatoryExpression. The static checks receive their services as
    /// arguments instead.
    /// </summary>
    private readonly IExpressionEvaluator _expressionEvaluator;
    private readonly IExpressionParsing _expressionParsing;
    private readonly IExpressionValidator _expressionValidator;

    /// <summary>
    /// The order of this list fixes the order in which each property's expressions are ANDed in
    /// GetCheckTypeExpression.
    /// </summary>
    private readonly IEnumerable<RuleExpressionGetter> _commonRuleExpressionGetters;

    public CommonRules(IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionValidator expressionValidator)
    {
      _expressionEvaluator = expressionEvaluator;
      _expressionParsing = expressionParsing;
      _expressionValidator = expressionValidator;

      // The getters are bound to this instance, so the mandatory getter parses with this
      // instance's parser and validator.
      _commonRuleExpressionGetters = new List<RuleExpressionGetter>
      {
        GetCheckStringMaxLengthExpression,
        GetCheckNumberRangeExpression,
        GetCheckMandatoryExpression,
        GetCheckEmbeddedExpression
      };
    }

    /// <summary>
    /// Read from the resources once, when the type is initialized.
    /// </summary>
    public static readonly string DivideByZeroMsg = Resources.EntityPropertyException_DivisionByZeroGeneral;

    public static bool CheckDecimalPrecision(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      // The lambda defers reading the value, so a property that fails the type test in the private
      // overload is never read.
      return CheckDecimalPrecision(entity, property, () => property.GetValue(entity), brokenRuleArgs, context);
    }

    public static bool CheckNumbersRange(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      return CheckNumbersRange(entity, property, () => property.GetValue(entity), brokenRuleArgs, context);
    }

    public static bool CheckStringMaxLength(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      return CheckStringMaxLength(entity, property, () => property.GetValue(entity), brokenRuleArgs, context);
    }

    public static bool CheckStringRegExp(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      return CheckStringRegExp(entity, property, () => property.GetValue(entity), brokenRuleArgs, context);
    }

    /// <summary>
    /// Only dynamically calculated properties are checked. Their pattern is evaluated against the
    /// entity, and the result and message are discarded. Only a DivideByZeroException becomes a
    /// broken rule; any other exception propagates to the caller.
    /// </summary>
    public bool CheckDivisionByZero(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      if (!MetaPropertyHelper.IsDynamicallyCalculatedProperty(property))
        return true;

      string patter = PatternMetaProperty.GetPattern(property);
      try
      {
        _expressionEvaluator.Evaluate(patter, entity, out string message);
      }
      catch (DivideByZeroException)
      {
        string caption = GetPropertyCaptionByContext(property, context);
        string entityPropertyException = string.Format(Resources.EntityPropertyException_DivisionByZeroProperty, caption);
        brokenRuleArgs.AddDescription(entityPropertyException, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Takes every expression service explicitly so it can run without a CommonRules instance. The
    /// services are passed on to EntityHelper.Validate for nested entities.
    /// </summary>
    public static bool CheckEmbedded(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context,
      IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
    {
      return CheckEmbedded(entity, property, () => property.GetValue(entity), brokenRuleArgs, context, expressionEvaluator, expressionParsing, expressionConverter, expressionValidator);
    }

    /// <summary>
    /// Uses the constructor's evaluator and parser. Unlike the static overload below, it exempts
    /// calculated properties.
    /// </summary>
    public bool CheckMandatory(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      return CheckMandatory(entity, property, () => property.GetValue(entity), brokenRuleArgs, context);
    }

    public static bool CheckMandatory(IEntity entity, IRuntimePropertyInfo property, BrokenRuleArgs brokenRuleArgs, ValidationContext context, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
    {
      return CheckMandatory(entity, property, () => property.GetValue(entity), brokenRuleArgs, context, expressionEvaluator, expressionParsing);
    }


    /// <summary>
    /// Applies only to decimal properties and works on the absolute value. The fraction must vanish
    /// once shifted scale places left, and the integer part must fit in precision minus scale
    /// digits.
    /// </summary>
    private static bool CheckDecimalPrecision(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      if (!MetaPropertyHelper.OfType<decimal>(property))
        return true;

      int precision = PrecisionMetaProperty.GetPrecision(property);
      int scale = PrecisionMetaProperty.GetScale(property);
      if (precision < scale)
        return false;

      bool result = true;
      decimal value = Convert.ToDecimal(getValueFunction());
      value = Math.Abs(value);

      decimal temp = value;
      // Example with scale 2: 1.234 becomes 123.4, which still has a fraction and so fails, while
      // 1.23 becomes 123 and moves on to the integer test.
      for (int i = 0; i < scale; i++)
        temp *= 10;

      if ((temp - decimal.Floor(temp)) > decimal.Zero)
        result = false; // Дробная часть превышает scale
      else
      {
        temp = decimal.Floor(value);
        // Divides the integer part until it is below 1, then shifts back by precision minus scale
        // places. With precision 4, scale 2 and value 123.45 this gives 0.123 and then 12.3,
        // which still has a fraction, so the value fails.
        for (; temp >= decimal.One; temp /= 10)
        {
        }

        for (int i = 0; i < precision - scale; i++)
          temp *= 10;

        // The second condition catches integer parts that are too long but leave no fraction. With
        // precision 3 and scale 1, the value 100 shrinks to 0.1 and is shifted back to 10, which
        // is less than 100, so it fails; the value 10 returns to 10 and passes.
        if (((temp - decimal.Floor(temp)) > decimal.Zero) || (temp < decimal.Floor(value)))
          result = false; // Целая часть превышает (precision-scale)
      }

      if (!result)
      {
        // Invariant culture keeps the digits in the message independent of the thread culture.
        string precisionString = precision.ToString(System.Globalization.CultureInfo.InvariantCulture);
        string scaleString = scale.ToString(System.Globalization.CultureInfo.InvariantCulture);

        string caption = GetPropertyCaptionByContext(property, context);
        string entityPropertyException = string.Format(Resources.EntityPropertyException_PrecisionScaleViolation, caption, precisionString, scaleString);

        brokenRuleArgs.AddDescription(entityPropertyException, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Dispatches on the property's system type, so types other than decimal, double, int and
    /// DateTime always pass. min and max stay empty unless a limit is set.
    /// </summary>
    private static bool CheckNumbersRange(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      string min = string.Empty;
      string max = string.Empty;

      bool result = true;
      // Each type's own MinValue and MaxValue act as the "no limit" markers inside
      // ValidatePropertyMinMax.
      if (property.PropertyType.SystemType == typeof(decimal))
        result = ValidatePropertyMinMax(property, getValueFunction, decimal.MinValue, decimal.MaxValue, out min, out max);
      else if (property.PropertyType.SystemType == typeof(double))
        result = ValidatePropertyMinMax(property, getValueFunction, double.MinValue, double.MaxValue, out min, out max);
      else if (property.PropertyType.SystemType == typeof(int))
        result = ValidatePropertyMinMax(property, getValueFunction, int.MinValue, int.MaxValue, out min, out max);
      else if (property.PropertyType.SystemType == typeof(DateTime))
        result = ValidatePropertyMinMax(property, getValueFunction, DateTime.MinValue, DateTime.MaxValue, out min, out max);

      if (!result)
      {
        string caption = GetPropertyCaptionByContext(property, context);
        string entityPropertyException = string.Format(Resources.EntityPropertyException_MinMaxValueViolation, caption, min, max);

        brokenRuleArgs.AddDescription(entityPropertyException, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    private static bool CheckStringMaxLength(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      if (!MetaPropertyHelper.OfType<string>(property))
        return true;

      // A maximum length of zero or less means no limit.
      int maxLength = MaxLengthMetaProperty.GetMaxLength(property);
      if (maxLength <= 0)
        return true;

      string value = getValueFunction() as string;
      // A null value, or any value that is not a string, passes.
      if (value != null && value.Length > maxLength)
      {
        // This message uses the caption without surrounding quotes.
        string caption = GetPropertyCaptionByContext(property, context, false);
        string maxLengthMessage = string.Format(Resources.EntityPropertyException_MaxLengthViolaiton, caption, maxLength);

        brokenRuleArgs.AddDescription(maxLengthMessage, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    private static bool CheckStringRegExp(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      if (!MetaPropertyHelper.OfType<string>(property))
        return true;

      string regExpression = RegexMetaProperty.GetRegExpression(property);

      // An empty pattern or an empty value passes, so blank strings never fail this check.
      if (string.IsNullOrEmpty(regExpression))
        return true;

      string value = getValueFunction() as string;
      if (string.IsNullOrEmpty(value))
        return true;

      System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(regExpression);

      // IsMatch succeeds on a match anywhere in the value, so the whole value must match only if
      // the pattern itself is anchored.
      if (regex.IsMatch(value))
        return true;

      string caption = GetPropertyCaptionByContext(property, context);
      // The property's own regex message is used when it is set; otherwise the generic
      // wrong-format text is used.
      string message = string.Format(
        Resources.EntityPropertyException_Property,
        caption,
        RegexMetaProperty.GetRegMesssage(property) ?? Resources.EntityPropertyException_WrongValueFormat);

      brokenRuleArgs.AddDescription(message, entity, CheckResultType.Error);
      return false;
    }

    private static bool CheckEmbedded(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context,
      IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
    {
      // Applies to embedded properties and to arrays whose element type is an additional entity
      // type; all other properties pass.
      if (!MetaPropertyHelper.IsEmbeddedProperty(property))
      {
        if (!MetaPropertyHelper.IsArrayTypeProperty(property) || !MetaPropertyHelper.GetArrayElementType(property).IsAdditionalEntityType())
          return true;
      }

      bool result = true;
      object value = getValueFunction();

      if (MetaPropertyHelper.IsArrayTypeProperty(property))
      {
        // A null array counts as valid.
        if (value == null)
          return true;

        // The value is cast to IArrayType<IEntity>, so the array must hold entities.
        foreach (IEntity entityValue in (IArrayType<IEntity>) value)
        {
          // A null element adds a fixed error. Without DeepScan the first failure ends the check;
          // with DeepScan the scan continues and result stays false.
          if (entityValue == null)
          {
            brokenRuleArgs.AddDescription("Пустые объекты в массиве", entity, CheckResultType.Error);

            if (!context.DeepScan)
              return false;
            result = false;
          }
          else
          {
            string propertyCaption = GetPropertyCaptionByContext(property, context, false);
            // Each nested validation gets a new context carrying only DeepScan and this property's
            // caption, so its messages are prefixed with the caption. Importance and the other
            // settings return to their constructor defaults. The &= keeps result false once any
            // element fails.
            result &= EntityHelper.Validate(entityValue, expressionEvaluator, expressionParsing, expressionConverter, expressionValidator, brokenRuleArgs, new ValidationContext(context.DeepScan, propertyCaption));

            if (!context.DeepScan && !result)
              return false;
          }
        }
      }
      else
      {
        // A single embedded value is validated only when it is an IEntity; null or any other value
        // passes.
        if (value is IEntity entityValue)
        {
          string propertyCaption = GetPropertyCaptionByContext(property, context, false);
          if (!EntityHelper.Validate(entityValue, expressionEvaluator, expressionParsing, expressionConverter, expressionValidator, brokenRuleArgs, new ValidationContext(context.DeepScan, propertyCaption)))
            return false;
        }
      }

      return result;
    }

    private static bool CheckMandatory(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
    {
      // Whether the property is mandatory can depend on the entity, so it is decided by evaluating
      // the metadata with the given evaluator and parser.
      if (!MandatoryMetaProperty.GetMandatory(entity, property, expressionEvaluator, expressionParsing))
        return true;

      // A value whose GetValidableValue result is null counts as missing.
      if (getValueFunction().GetValidableValue() == null)
      {
        string caption = GetPropertyCaptionByContext(property, context, false);
        string mandatory = string.Format(Resources.EntityPropertyException_MandatoryConstraint, caption);

        brokenRuleArgs.AddDescription(mandatory, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    private bool CheckMandatory(IEntity entity, IRuntimePropertyInfo property, Func<object> getValueFunction, BrokenRuleArgs brokenRuleArgs, ValidationContext context)
    {
      if (!MandatoryMetaProperty.GetMandatory(entity, property, _expressionEvaluator, _expressionParsing))
        return true;

      // Calculated properties are never reported as missing here.
      if (property.IsCalculatedProperty())
        return true;

      if (getValueFunction().GetValidableValue() == null)
      {
        string caption = GetPropertyCaptionByContext(property, context, false);
        string mandatory = string.Format(Resources.EntityPropertyException_MandatoryConstraint, caption);

        brokenRuleArgs.AddDescription(mandatory, entity, CheckResultType.Error);
        return false;
      }

      return true;
    }

    /// <summary>
    /// Joins the owner caption and the property caption with a dot. For example, owner "Address"
    /// and caption "City" give "Address.City", in double quotes unless includeQuotes is false.
    /// </summary>
    private static string GetPropertyCaptionByContext(IRuntimePropertyInfo property, ValidationContext context, bool includeQuotes = true)
    {
      string ownerPropertyCaption = string.Empty;
      if (!string.IsNullOrEmpty(context?.OwnerPropertyCaption))
        ownerPropertyCaption = context.OwnerPropertyCaption + ".";

      return includeQuotes ? @"""" + ownerPropertyCaption + property.GetCaption() + @"""" : ownerPropertyCaption + property.GetCaption();
    }

    /// <summary>
    ///   Проверяет соответствие значения свойства логическому диапазону min-max
    /// </summary>
    /// <param name="property">Проверяемое свойство</param>
    /// <param name="getValueFunction">Метод для получения значения свойства</param>
    /// <param name="min">Локализованное значение минимума для исключения</param>
    /// <param name="max">Локализованное значение максимума для исключения</param>
    private static bool ValidatePropertyMinMax<T>(IRuntimePropertyInfo property, Func<object> getValueFunction, T minValue, T maxValue, out string min, out string max) where T : struct, IComparable
    {
      // Empty outputs tell the caller that no limit applied, and CheckNumbersRange then adds no
      // message.
      min = string.Empty;
      max = string.Empty;

      if (!MetaPropertyHelper.OfType<T>(property))
        return true;

      // Metadata limits are converted to T with Convert.ChangeType, and a missing limit falls back
      // to the type's own bound.
      object objectMin = MinMaxMetaProperty.GetMinValue(property);
      if (objectMin != null)
        objectMin = Convert.ChangeType(objectMin, typeof(T));

      object objectMax = MinMaxMetaProperty.GetMaxValue(property);
      if (objectMax != null)
        objectMax = Convert.ChangeType(objectMax, typeof(T));

      T realMin = objectMin != null ? (T) objectMin : minValue;
      T realMax = objectMax != null ? (T) objectMax : maxValue;

      // Если в метаданных установлены min/max в диапазоне типа T, то значит ограничение не задано
      if (realMin.CompareTo(minValue) == 0 && realMax.CompareTo(maxValue) == 0)
        return true;

      min = realMin.ToString();
      max = realMax.ToString();

      // A null value passes. Each bound is enforced only when it differs from the type's bound.
      // For example, with min 0 and no max on an int property, the value -5 fails and 1000000
      // passes.
      object value = getValueFunction();
      if (value != null)
      {
        object valueConverted = Convert.ChangeType(value, typeof(T));
        if (valueConverted != null)
        {
          T absValue = (T) valueConverted;

          if (realMin.CompareTo(minValue) != 0)
          {
            if (absValue.CompareTo(realMin) < 0)
              return false;
          }

          if (realMax.CompareTo(maxValue) != 0)
          {
            if (absValue.CompareTo(realMax) > 0)
              return false;
          }
        }
      }

      return true;
    }

    /// <summary>
    /// Starts from Expression.Empty and ANDs in each non-empty piece, so a type with no applicable
    /// rules yields Expression.Empty. A non-empty path prefixes every field name for nested types.
    /// </summary>
    public Expression GetCheckTypeExpression(EntityType entityType, string path = null)
    {
      Expression expression = Expression.Empty;

      foreach (IRuntimePropertyInfo propertyInfo in entityType.GetProperties())
      {
        Expression entityExpression;

        foreach (RuleExpressionGetter expressionGetter in _commonRuleExpressionGetters)
        {
          entityExpression = expressionGetter(propertyInfo, path);

          // IsNullOrEmpty skips both a null result, which means the rule does not apply, and an
          // empty one.
          if (!entityExpression.IsNullOrEmpty())
            expression = expression.And(entityExpression);
        }
      }

      return expression;
    }

    public Expression GetCheckStringMaxLengthExpression(IRuntimePropertyInfo propertyInfo, string path)
    {
      if (!MetaPropertyHelper.OfType<string>(propertyInfo))
        return null;

      // As in CheckStringMaxLength, a maximum length of zero or less produces no expression.
      int maxLength = MaxLengthMetaProperty.GetMaxLength(propertyInfo);
      if (maxLength <= 0)
        return null;


      return Expression.LessOrEqual(
        Expression.Length(Expression.EntityProperty(GetFieldName(propertyInfo.Name, path))), 
        Expression.Constant(maxLength));
    }

    public Expression GetCheckNumberRangeExpression(IRuntimePropertyInfo propertyInfo, string path)
    {
      if (!MetaPropertyHelper.IsNumber(propertyInfo.PropertyType))
        return null;

      object minValue = MinMaxMetaProperty.GetMinValue(propertyInfo);
      object maxValue = MinMaxMetaProperty.GetMaxValue(propertyInfo);
      // A range expression is built only when both limits are present and neither converts to
      // zero. For example, min 0 with max 100 produces nothing.
      if (minValue == null || maxValue == null || Convert.ToDouble(minValue) == 0 || Convert.ToDouble(maxValue) == 0)
        return null;

      return Expression.And
      (
        Expression.MoreOrEqual(Expression.EntityProperty(GetFieldName(propertyInfo.Name, path)), Expression.Constant(minValue)),
        Expression.LessOrEqual(Expression.EntityProperty(GetFieldName(propertyInfo.Name, path)), Expression.Constant(maxValue))
      );
    }

    public Expression GetCheckMandatoryExpression(IRuntimePropertyInfo propertyInfo, string path)
    {
      // An empty pattern or "False" means not mandatory and "True" means always mandatory. Any
      // other text is parsed as a filter over the property's reflected type.
      string mandatoryPattern = MandatoryMetaProperty.GetMandatoryPattern(propertyInfo);
      if (string.IsNullOrEmpty(mandatoryPattern) || mandatoryPattern == "False")
        return null;

      if (mandatoryPattern == "True")
        return Expression.IsNotNull(Expression.EntityProperty(GetFieldName(propertyInfo.Name, path)));

      Expression exp = _expressionParsing.ParseFilter(mandatoryPattern, new EntityTypeContext(propertyInfo.ReflectedType), _expressionValidator, out bool success);
      // A condition that fails to parse drops the mandatory rule from the expression instead of
      // failing the build.
      if (!success)
        return null;

      // For nested properties, every field in the parsed condition is rebased under the path. For
      // example, "Status" becomes "Order.Status" when the path is "Order".
      if (!string.IsNullOrEmpty(path))
      {
        foreach (EntityPropertyExpression propertyExpression in exp.GetAllSubexpressions<EntityPropertyExpression>())
          propertyExpression.SetFieldName(path + "." + propertyExpression.FieldName);
      }

      // Если условие обязательности выполняется, то свойство обязательно должно быть заполнено
      return Expression.Or
      (
        Expression.Not(exp),
        Expression.IsNotNull(Expression.EntityProperty(GetFieldName(propertyInfo.Name, path)))
      );
    }

    /// <summary>
    /// Embedded arrays become a list function over the element type's check expression, which is
    /// built without a path. A single embedded entity recurses through GetCheckTypeExpression with
    /// the dotted field name as its path.
    /// </summary>
    public Expression GetCheckEmbeddedExpression(IRuntimePropertyInfo propertyInfo, string path)
    {
      if (!MetaPropertyHelper.IsEmbeddedProperty(propertyInfo))
        return null;

      if (MetaPropertyHelper.IsArrayTypeProperty(propertyInfo))
      {
        return new ListAllFunction
        (
          new CreateArrayListFunction
          (
            new ArrayEntityPropertyExpression(GetFieldName(propertyInfo.Name, path)),
            Expression.Empty,
            new NullFunction(),
            new NullFunction()
          ),
          GetCheckTypeExpression(MetaPropertyHelper.GetArrayElementType(propertyInfo)),
          Expression.Constant(false)
        );
      }

      return GetCheckTypeExpression(propertyInfo.PropertyType, GetFieldName(propertyInfo.Name, path));
    }

    /// <summary>
    /// For example, field "City" with path "Address" gives "Address.City", and an empty path
    /// returns the field name unchanged.
    /// </summary>
    private static string GetFieldName(string fieldName, string path)
    {
      if (string.IsNullOrEmpty(path))
        return fieldName;

      return path + "." + fieldName;
    }
  }
}
