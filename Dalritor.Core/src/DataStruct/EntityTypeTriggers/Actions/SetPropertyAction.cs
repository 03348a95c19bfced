/*
 * Assigns a formula's result to one property of entities when a trigger fires, either in memory
 * through RunAction or as SQL UPDATE statements through GenerateActionSql. Property and Value (the
 * formula text) are set directly or rebuilt by RestoreParameters from the name/value pairs that
 * GetParameters writes. GetValueExpression parses Value afresh each time it is needed, and that
 * parsed formula feeds the usage reports, the in-memory evaluation and the SQL conversion. For
 * SQL, the entity type's persistent storage order decides how many UPDATE statements are emitted
 * and which table each SET clause targets.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Security;
using System;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    public class SetPropertyAction : TriggerAction, ISqlAction, IRuntimeAction
    {
        /// <summary>
        /// Key returned by GetTypeName to identify this kind of action.
        /// </summary>
        public static string TypeName = "SetProperty";

        public CombinedEntityPropertyInfo Property { get; set; }

        public string Value { get; set; }

        private readonly IExpressionParsing _expressionParsing;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ISecurityService _securityService;
        private readonly ICalculationToSql _calculationToSql;
        private readonly ISystemSettings _systemSettings;

        public SetPropertyAction(ITrigger trigger, IExpressionParsing expressionParsing, ISqlAdapter sqlAdapter, ISecurityService securityService, ICalculationToSql calculationToSql, ISystemSettings systemSettings)
            : base(trigger)
        {
            _expressionParsing = expressionParsing;
            _sqlAdapter = sqlAdapter;
            _securityService = securityService;
            _calculationToSql = calculationToSql;
            _systemSettings = systemSettings;
        }

        /// <summary>
        /// Parses Value on every call and caches no parsed form, so callers always see the current
        /// formula text.
        /// </summary>
        public Expression GetValueExpression()
        {
            return _expressionParsing.Parse(Value);
        }

        public override string GetUsedTypes(EntityType type, IEntityManager entityManager)
        {
            Expression valueExpression = GetValueExpression();
            // The formula is read in the context of Property.ReflectedType. If it references the
            // requested type, the method returns an action header plus a 'Значение' line;
            // otherwise it returns null.
            if ((Property != null) && valueExpression.GetUsedTypes(new EntityTypeContext(Property.ReflectedType), entityManager).Contains(type))
            {
                return string.Format("\t\t\t\tДействие:{0}\r\n", Name) + "\t\t\t\t\tЗначение\r\n";
            }

            return null;
        }

        public override string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager)
        {
            Expression valueExpression = GetValueExpression();
            string result = "";
            // A match needs both the same name and the same declaring type of the final property
            // info, so a property with the same name on another type is not reported.
            if ((Property != null) && (Property.Name == property.Name) && (Property.GetFinalPropertyInfo().DeclaringType == property.DeclaringType))
            {
                result += "\t\t\t\t\tСвойство\r\n";
            }
            if ((Property != null) && valueExpression.GetUsedProperties(new EntityTypeContext(Property.ReflectedType), entityManager).Any(pair => pair.Key.Name == property.Name && pair.Key.DeclaringType == property.DeclaringType))
            {
                result += "\t\t\t\t\tЗначение\r\n";
            }
            // The action header is prepended only when at least one line was found; with no match
            // the method returns an empty string, not null.
            if (!string.IsNullOrEmpty(result))
            {
                result = string.Format("\t\t\t\tДействие:{0}\r\n", Name) + result;
            }
            return result;
        }

        public override string GetTypeName()
        {
            return TypeName;
        }

        public override void RestoreParameters(List<TriggerActionParameter> actionsParameter)
        {
            // The base call restores Name first; parameter types this switch does not know are
            // ignored.
            base.RestoreParameters(actionsParameter);
            foreach (TriggerActionParameter parameter in actionsParameter)
            {
                switch (parameter.Type)
                {
                    case "Property":
                        // The property is looked up by name on the trigger's entity type, matching
                        // the plain name that GetParameters stores.
                        Property = new CombinedEntityPropertyInfo(Trigger.EntityType, parameter.Value);
                        break;
                    case "Value":
                        Value = parameter.Value;
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            Dictionary<string, string> parameters = base.GetParameters();
            // A missing Property is stored as a null value instead of leaving the key out, so the
            // set of keys stays the same.
            parameters.Add("Property", (Property != null) ? Property.Name : null);
            parameters.Add("Value", Value);
            return parameters;
        }

        public IEnumerable<IRuntimeTriggerActionResult> RunAction(IEntity entity, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager)
        {
            List<SetPropertyActionResult> result = new List<SetPropertyActionResult>();
            string loggerErrorMessage;
            // Evaluates the formula against the given entity to get the candidate new value.
            var newValue = expressionEvaluator.Evaluate(Value, entity, out loggerErrorMessage, null, null, false, true);
            // The value is assigned and recorded only when object.Equals reports a difference, so
            // the returned list holds either no change or one. Example: if the property is already
            // 5 and the formula yields 5, nothing is written and the list is empty.
            if (!Equals(entity[Property], newValue))
            {
                entity[Property] = newValue;
                result.Add(new SetPropertyActionResult { Entity = entity, PropertyName = Property.Name, Value = newValue });
            }

            return result;
        }

        public void GenerateActionSql(EntityType entityType, List<SqlQueryBase> result, IQueryBuilder queryBuilder,
            string alias)
        {
            // Builds an UPDATE for one table. The table model.<tableName> gets the alias
            // tr_<tableName> and is joined on UID to the trigger type's view
            // model.v<entityType.Name>, aliased v_tr_<tableName>. Rows are limited to UIDs found
            // in the table named '#' plus alias. Example: tableName Doc, entity type Doc and alias
            // t give the aliases tr_Doc and v_tr_Doc, the view model.vDoc and the subquery SELECT
            // UID FROM #t.
            Func<string, SqlUpdateQuery> updateQueryGenerator = tableName =>
            {
                string tableAlias = "tr_" + tableName;
                return new SqlUpdateQuery
                {
                    Condition = new SqlCondition(
                        new SqlAliasableObject(new[] { tableAlias, "UID" }),
                        SqlRelationOperators.In,
                        new SqlSelectQuery
                        {
                            From = new SqlFromClause("#" + alias),
                            Columns = { new SqlAliasableObject("UID") }
                        }.SurroundWithBracket(), false),
                    Table = new SqlAliasableObject(new[] { "model", tableName }, tableAlias),
                    Join = new SqlJoin
                    {
                        Table = new SqlAliasableObject(new[] { "model", "v" + entityType.Name }, "v_" + tableAlias),
                        Predicate = new SqlCondition(
                            new SqlAliasableObject(new[] { tableAlias, "UID" }),
                            SqlRelationOperators.Equal,
                            new SqlAliasableObject(new[] { "v_" + tableAlias, "UID" }),
                            false)
                    }
                };
            };
            // Builds the formula-conversion context for one storing type. Its alias v_tr_<type
            // name> equals the join alias that updateQueryGenerator produces for the same name, so
            // SQL converted in this context refers to the view joined into that UPDATE.
            Func<EntityType, CalculationFormatterContext> contextGenerator = tableType =>
            {
                string tableAlias = "v_tr_" + tableType.Name;

                // The select covers the whole type with an empty filter and requests only UID.
                var options = new RetrieveOptions(tableType);
                options.Filter = Expression.Empty;
                options.LoadAllProperties = true;
                options.MainTableAlias = tableAlias;
                options.QueryStructureElement = new RootQueryStructureElement(options.EntityType)
                    {
                        Alias = options.MainTableAlias,
                        RootTableDisplayName = options.RootTableDisplayName
                    };
                options.PropertiesToLoad = new List<RetrieveProperty>
                    {
                        new RetrieveProperty("UID", options.EntityType, options)
                    };
                queryBuilder.GetSelectStatement(options);
                // If the query builder left options.Query unset, a bare select from the view
                // v<type name> under the same alias is used instead. Either way, the query is
                // registered in QueryStatements for these options.
                SqlSelectQuery query = options.Query ?? _sqlAdapter.SelectFields()
                                           .FromAliased(options.MainTableAlias, "v" + options.EntityType.Name);
                options.QueryStatements[options] = query;

                // The cast needs the concrete QueryBuilder; any other IQueryBuilder implementation
                // makes it throw InvalidCastException.
                PrepareColumnsForSelectQuery(options, (QueryBuilder)queryBuilder, query);

                // FunctionType and MainType stay the trigger's entity type even when the table
                // belongs to another type in the storage order. The alias, the select and the UID
                // parameter point at this table's view alias.
                return new CalculationFormatterContext(_sqlAdapter, _securityService, _systemSettings, null)
                    {
                        FunctionType = entityType,
                        MainType = entityType,
                        UseViews = true,
                        MainAlias = tableAlias,
                        SelectQuery = query,
                        UidParameter = new SqlAliasableObject(new[] { tableAlias, "UID" }),
                        AllGeneratedParameters = new List<SqlStoredProcedureParameter>(),
                        Aliases = options.QueryStructureElement
                    };
            };

            OrderedDictionary<EntityType, StoringMode> persistentOrder = entityType.GetPersistentOrder();
            // The first BaseTable entry supplies the initial UPDATE target; First throws
            // InvalidOperationException when the order has no BaseTable entry.
            KeyValuePair<EntityType, StoringMode> firstPair = persistentOrder.First(p => p.Value == StoringMode.BaseTable);
            var ttEntityType = firstPair.Key;

            var updateQuery = updateQueryGenerator(ttEntityType.Name);
            var context = contextGenerator(ttEntityType);

            // Walks the storage order and adds a SET pair to the current UPDATE for each type that
            // lists the target property by name. A CommonTable entry closes the current UPDATE and
            // opens a new one for its own table. Example: with the order A BaseTable, B
            // CommonTable and only B listing the property, A's UPDATE has no pairs and is dropped,
            // leaving one UPDATE on B's table.
            foreach (var source in persistentOrder)
            {
                var currentEntityType = source.Key;
                switch (source.Value)
                {
                    case StoringMode.BaseTable:
                        if (currentEntityType.GetProperties().Any(p => p.Name == Property.Name))
                        {
                            updateQuery.SetPairs.Add(GetPropertiesSettersOfTypeTriggerStatement(context));
                        }
                        break;
                    case StoringMode.CommonTable:
                        // An UPDATE without SET pairs is discarded rather than emitted.
                        if (updateQuery.SetPairs.Any())
                        {
                            result.Add(updateQuery);
                        }
                        updateQuery = updateQueryGenerator(currentEntityType.Name);
                        context = contextGenerator(currentEntityType);
                        if (currentEntityType.GetProperties().Any(p => p.Name == Property.Name))
                        {
                            var pair = GetPropertiesSettersOfTypeTriggerStatement(context);
                            // The setter is converted before FixSetQuery runs, so the merge reads
                            // the select query as the conversion left it.
                            if (context.SelectQuery != null)
                            {
                                FixSetQuery(updateQuery, context.SelectQuery);
                            }
                            updateQuery.SetPairs.Add(pair);
                        }
                        break;
                    case StoringMode.WithoutTable:
                        // Types without their own table add their setter to whichever UPDATE is
                        // current, that is, the one opened by the last BaseTable or CommonTable
                        // entry.
                        if (currentEntityType.GetProperties().Any(p => p.Name == Property.Name))
                        {
                            updateQuery.SetPairs.Add(GetPropertiesSettersOfTypeTriggerStatement(context));
                        }
                        break;
                }
            }
            // Adds the last UPDATE, which the loop adds only when a later CommonTable replaces it;
            // the Contains check keeps it from being added twice.
            if (!result.Contains(updateQuery) && updateQuery.SetPairs.Any())
            {
                result.Add(updateQuery);
            }
        }
        /// <summary>
        /// Adds each requested property to the select through the query builder. For ungrouped
        /// queries it then adds the EntityTypeId and EntityTypeName columns, plus UID when the
        /// property calls did not report adding it. Column aliases come from the query structure
        /// element.
        /// </summary>
        private void PrepareColumnsForSelectQuery(RetrieveOptions options, QueryBuilder queryBuilder, SqlSelectQuery result)
        {
            List<RetrieveProperty> list = options.PropertiesToLoad;
            bool uidAdded = false;
            foreach (RetrieveProperty item in list)
            {
                // uidAdded is passed through each call, so its final value comes from the last
                // property processed.
                uidAdded = queryBuilder.AddPropertyToSelectQueryInternal(options.EntityType.GetProperty(item.Property.Name).DeclaringType, options, result, item, uidAdded);
            }
            if (!result.IsWithGrouping)
            {
                result.Columns.Add(new SqlAliasableObject(new[] { options.MainTableAlias, "EntityTypeId" }, options.QueryStructureElement.GetCurrentAlias("EntityTypeId")));
                result.Columns.Add(new SqlAliasableObject(new[] { options.MainTableAlias, "EntityTypeName" }, options.QueryStructureElement.GetCurrentAlias("EntityTypeName")));
                if (!uidAdded)
                {
                    result.Columns.Add(new SqlAliasableObject(new[] { options.MainTableAlias, "UID" }, options.QueryStructureElement.GetCurrentAlias("UID")));
                }
            }
        }

        public override IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            var validationResults = base.Validate(expressionValidator).ToList();
            // A missing Property is reported, but checking continues, so one call can return both
            // this error and formula errors.
            if (Property == null)
            {
                validationResults.Add(new ValidationModelResult(
                        ValidationResultLevel.Error,
                        "У действия '" + Name + "'в триггере '" + Trigger.Name + "' не указано свойство.",
                        new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) },
                        UID.ToString()));
            }
            // An empty formula is reported here and is not parsed.
            if (Value.IsNullOrEmpty())
            {
                validationResults.Add(new ValidationModelResult(
                    ValidationResultLevel.Error,
                    "У действия '" + Name + "'в триггере '" + Trigger.Name + "' не задана формула для присваемого значения.",
                    new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name) },
                    UID.ToString()));
            }
            else
            {
                // The formula is checked against the property's value type. Without a Property,
                // any result type is accepted, so only the formula's own errors are reported.
                var propertyType = Property != null
                    ? new ExpressionHelper(Property.GetFinalPropertyInfo().GetModel()).GetObjectType(Property.GetFinalPropertyInfo())
                    : ExpressionType.AnyType();

                List<ExpressionError> errors = new List<ExpressionError>();
                // Parse errors are gathered into the list instead of thrown. Each one becomes a
                // validation result whose path adds 'Формула для присваемого значения' to the
                // usual trigger path.
                _expressionParsing.Parse(Value, new EntityTypeContext(Trigger.EntityType), propertyType, errors, expressionValidator);
                foreach (var expressionError in errors)
                {
                    validationResults.Add(new ValidationModelResult(expressionError.Level, expressionError.Message,
                        new[] { "Триггеры", string.Format("Тип '{0}'", Trigger.EntityType.DisplayName), string.Format("Триггер: {0}", Trigger.Name), string.Format("Действие: {0}", Name), "Формула для присваемого значения" }, UID.ToString()));
                }
            }
            return validationResults;
        }

        #region Сводка
        /// <summary>
        /// выражение set property 
        /// </summary>
        /// <param name="context">контекст</param>
        private SqlSetQueryPair GetPropertiesSettersOfTypeTriggerStatement(CalculationFormatterContext context)
        {
            // Converts a freshly parsed copy of the formula into SQL within the given context.
            SqlStatement converted = _calculationToSql.ExpressionToSql(GetValueExpression(),context, out var isCorrect, out var sqlType);

            // A failed or null conversion throws ArgumentException out of GenerateActionSql;
            // updates already added to its result list stay there.
            if (!isCorrect || converted == null)
            {
                throw new ArgumentException(Resources.GetWhere_IncorrectWhere);
            }
            // The left side is the bare property name without a table alias, and the converted
            // value is wrapped in brackets.
            var pair = new SqlSetQueryPair
            {
                Left = new SqlAliasableObject(new[] { Property.Name }),
                Right = converted.SurroundWithBracket()
            };

            return pair;
        }
        private void FixSetQuery(SqlUpdateQuery setQuery, SqlSelectQuery selectQuery)
        {
            // Each FROM table of the select that equals the UPDATE's join table has its joins
            // merged into that join, so joins built on the select also apply to the UPDATE.
            foreach (var table in selectQuery.From.Tables)
            {
                if ((setQuery.Join != null) && setQuery.Join.Table.Equals(table.Table))
                {
                    setQuery.Join.JoinWith(table.Join);
                }
            }
        }
        #endregion
    }
}
