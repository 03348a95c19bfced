/*
 * Base for trigger actions that work on an array property of an entity: it holds the target
 * property, a filter condition string for the array's elements, and the element type. The shared
 * expression parser turns the condition into an expression for usage lookups and checks it during
 * validation. Settings are saved to and restored from string parameters under the keys "Property",
 * "Condition" and "ArrayElementType". Running the action is left to subclasses through RunAction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
  public abstract class BaseArrayAction : TriggerAction
  {
    protected BaseArrayAction(ITrigger trigger, IExpressionParsing expressionParsing) : base(trigger)
    {
      _expressionParsing = expressionParsing;
    }

    /// <summary>
    /// Свойство.
    /// </summary>
    public IRuntimePropertyInfo Property { get; set; }

    /// <summary>
    /// Отбор элементов массива.
    /// </summary>
    public string Condition { get; set; }

    /// <summary>
    /// Выражение для отбора элементов массива.
    /// </summary>
    public Expression ConditionExpression
    {
      // Each read calls the parser again, and both usage lookups below read this property, so the
      // condition is parsed once per lookup.
      get { return _expressionParsing.Parse(Condition); }
    }

    /// <summary>
    /// Тип добавляемых элементов.
    /// </summary>
    public EntityType ArrayElementType { get; set; }

    public override string GetUsedTypes(EntityType type, IEntityManager entityManager)
    {
      // The filter is checked before the element type, so a type used in both places is reported
      // only as a filter use. The expression is resolved in the context of Property.ReflectedType,
      // and a null result means the type is not used, whereas GetUsedProperties returns an empty
      // string in that case.
      if (Property != null && ConditionExpression.GetUsedTypes(new EntityTypeContext(Property.ReflectedType), entityManager).Contains(type))
      {
        return string.Format("				Действие:{0}", Name) + Environment.NewLine + "					Фильтр на эелементы массива" + Environment.NewLine;
      }
      else if (ArrayElementType != null && ArrayElementType.Equals(type))
      {
        return string.Format("				Действие:{0}", Name) + Environment.NewLine + "					Тип элементов массива" + Environment.NewLine;
      }
      return null;
    }

    public override string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager)
    {
      var strResult = "";
      // Properties are matched by name and declaring type rather than by reference, so an
      // equivalent property obtained elsewhere still matches.
      if (Property != null && Property.Name == property.Name && Property.DeclaringType == property.DeclaringType)
      {
        strResult += "					Свойство" + Environment.NewLine;
      }
      // Both lines can be added for the same property; the action header is prepended only when at
      // least one was found.
      if (Property != null && ConditionExpression.GetUsedProperties(new EntityTypeContext(Property.ReflectedType), entityManager).Any(pair => pair.Key.Name == property.Name && pair.Key.DeclaringType == property.DeclaringType))
      {
        strResult += "					Фильтр на эелементы массива" + Environment.NewLine;
      }

      if (!string.IsNullOrEmpty(strResult))
        strResult = string.Format("				Действие:{0}", Name) + Environment.NewLine + strResult;

      return strResult;

    }

    public override void RestoreParameters(List<TriggerActionParameter> actionsParameter)
    {
      base.RestoreParameters(actionsParameter);
      // Parameters are matched by their Type key and unknown keys are ignored; if a key repeats,
      // the later value overwrites the earlier one.
      foreach (var par in actionsParameter)
      {
        switch (par.Type)
        {
          case "Property":
            // Property names are resolved against the trigger's entity type, so Trigger must
            // already be set when parameters are restored.
            Property = Trigger.EntityType.GetProperty(par.Value);
            break;

          case "Condition":
            Condition = par.Value;
            break;

          case "ArrayElementType":
            // A null value leaves the element type unset, and any other name is looked up in the
            // model that owns the trigger's entity type.
            ArrayElementType = par.Value == null ? null : Trigger.EntityType.GetModel().GetEntityType(par.Value);
            break;
        }

      }

    }

    public override Dictionary<string, string> GetParameters()
    {
      // Dictionary.Add throws if the base class already added one of these keys.
      var res = base.GetParameters();
      res.Add("Property", Property?.Name);
      res.Add("Condition", Condition);
      res.Add("ArrayElementType", ArrayElementType?.Name);
      return res;
    }

    public override IEnumerable<ValidationModelResult> Validate(Activities.Validation.IExpressionValidator expressionValidator)
    {
      // Problems are collected rather than stopping at the first one; each carries a breadcrumb
      // path for the UI and the action's UID.
      var res = base.Validate(expressionValidator).ToList();

      if (string.IsNullOrEmpty(Name))
      {
        res.Add(new ValidationModelResult(
          ValidationResultLevel.Error,
          "У действия не указано наименование",
          new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name) },
          UID.ToString()
          ));
      }

      if (Property == null)
      {
        res.Add(new ValidationModelResult(
          ValidationResultLevel.Error,
          "У действия '" + this.Name + "'в триггере '" + Trigger.Name + "' не указано свойство.",
          new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) },
          UID.ToString()
          ));
      }

      if (Condition.IsNullOrEmpty())
      {
        res.Add(new ValidationModelResult(
          ValidationResultLevel.Error,
          "У действия '" + this.Name + "'в триггере '" + Trigger.Name + "' не задана формула для присваемого значения.",
          new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) },
          UID.ToString()
          ));
      }
      else
      {
        var errors = new List<ExpressionError>();
        // Validation parses the filter against Trigger.EntityType, while the usage lookups above
        // resolve it against Property.ReflectedType.
        _expressionParsing.ParseFilter(Condition, new EntityTypeContext(Trigger.EntityType), errors, expressionValidator);
        foreach (var error in errors)
        {
          // Parser errors keep their own level and message, and "Условие" is appended to the path
          // so they point at the condition field.
          res.Add(new ValidationModelResult(
            error.Level,
            error.Message,
            new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name), "Условие" },
            UID.ToString()
            ));
        }
      }

      if (ArrayElementType == null)
      {
        res.Add(new ValidationModelResult(
          ValidationResultLevel.Error,
          "У действия '" + this.Name + "'в триггере '" + Trigger.Name + "' не задан тип добавляемых элементов.",
          new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) },
          UID.ToString()
          ));
      }

      return res;
    }

    /// <summary>
    /// Subclasses implement the actual array change and return its results.
    /// </summary>
    public abstract IEnumerable<IRuntimeTriggerActionResult> RunAction(IEntity entities, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager);

    /// <summary>
    /// Assigned only in the constructor and shared by ConditionExpression and Validate.
    /// </summary>
    private readonly IExpressionParsing _expressionParsing;
  }
}
