/*
 * Creates new entities of a configured target type for each row a trigger fires on, by producing a
 * batch of SQL queries. The two settings are the target EntityType and a PropertyMap string of
 * property:expression pairs. RestoreParameters reads them back and GetParameters writes them out.
 * GenerateActionSql copies the triggering rows into a temporary table with a fresh UID and one
 * computed column per mapped property. It then inserts into each storage table of the target type
 * in persistent order, and finally re-runs the target type's calculated-property updates on the
 * new rows. Validate parses every mapped expression to report errors before generation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct.StructureProvider;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    /// <summary>
    /// Uses the expression parser for mapped values, the SQL adapter for the pre- and
    /// postconditions around each insert, and the security service for the audit user name.
    /// </summary>
    public class CreateEntityAction: TriggerAction, ISqlAction
    {
        /// <summary>
        /// Key returned by GetTypeName; as a public static field that is not readonly, any
        /// assignment changes it for every instance.
        /// </summary>
        public static string TypeName = "CreateEntity";

        private readonly IExpressionParsing _expressionParsing;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly ISecurityService _securityService;

        public CreateEntityAction(ITrigger trigger, IExpressionParsing expressionParsing, ISqlAdapter sqlAdapter, ISecurityService securityService) : base(trigger)
        {
            _expressionParsing = expressionParsing;
            _sqlAdapter = sqlAdapter;
            _securityService = securityService;
        }

        /// <summary>
        /// Target type of the created entities; GenerateActionSql uses it without a null check, so
        /// it must be set, which Validate reports on.
        /// </summary>
        public EntityType EntityType { get; set; }

        /// <summary>
        /// Semicolon-separated property:expression pairs; a literal colon or semicolon inside an
        /// expression is written as &lt;colon&gt; or &lt;semicolon&gt;, as ParsePropertyMap shows.
        /// </summary>
        public string PropertyMap { get; set; }

        public override void RestoreParameters(List<EF.TriggerActionParameter> actionsParameter)
        {
            base.RestoreParameters(actionsParameter);
            // Parameter types not matched here are skipped; if a type repeats, the last value
            // wins.
            foreach (var элемент in actionsParameter)
            {
                switch (элемент.Type)
                {
                    case "EntityType":
                        // The name is resolved in the model of the trigger's own entity type, so
                        // the target has to exist in that model.
                        EntityType = Trigger.EntityType.Model.GetEntityType(элемент.Value);
                        break;
                    case "PropertyMap":
                        PropertyMap = элемент.Value;
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            Dictionary<string, string> parameters = base.GetParameters();
            // EntityType is always written, even as a null value, while PropertyMap is left out
            // when null or empty; Add throws if the base already used either key.
            parameters.Add("EntityType", EntityType?.Name);
            if (!string.IsNullOrEmpty(PropertyMap))
            {
                parameters.Add("PropertyMap", PropertyMap);
            }
            return parameters;
        }

        public override string GetUsedTypes(EntityType type, IEntityManager entityManager)
        {
            // Gives a tab-indented text naming this action and stating that the type is the type
            // of the created element, or null when the type is not the target.
            if (EntityType != null)
            {
                if (EntityType.Equals(type))
                {
                    return
                        $"{"\t\t\t\t"}Действие:{Name}{Environment.NewLine}{"\t\t\t\t\t"}Тип создаваемого элемента{Environment.NewLine}";
                }
            }

            return null;
        }

        public override string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager)
        {
            // Returns an empty string, unlike GetUsedTypes, which returns null when nothing
            // matches.
            return "";
        }

        public override string GetTypeName()
        {
            return TypeName;
        }

        public void GenerateActionSql(EntityType entitiesEntityType, List<SqlQueryBase> result, IQueryBuilder queryBuilder,
            string uidalias)
        {
            // A blank expression falls back to the property's default value from its metadata, and
            // a property with neither is dropped; a null PropertyMap leaves propertyMaps null.
            var propertyMaps = ParsePropertyMap(PropertyMap, EntityType)?
                .Select(tuple =>
                {
                    var expression = tuple.Item2;
                    if (string.IsNullOrEmpty(expression))
                    {
                        expression = EntityPropertyInfo.DefaultValueMetaProperty.GetConvertedValue(tuple.Item1);
                    }

                    if (expression.IsNullOrEmpty())
                    {
                        return null;
                    }

                    return new {Property = tuple.Item1, Expression = _expressionParsing.Parse(expression)};
                })
                .Where(it=>it!=null)
                .ToList();
            
            const string tableAliasTemp = "trigger_createEntityAction_";
            // Dashes are replaced so the action UID gives a usable identifier; the same name
            // serves as the select's main table alias and as the temporary table that later
            // queries read as #name.
            string tableAlias = tableAliasTemp + UID.ToString().Replace("-", "_");

            var propertyMapOptions =
                new RetrieveOptions(entitiesEntityType) {LoadAllProperties = false};
			
            // Calculated and system properties are excluded, so only stored columns get values;
            // each remaining expression becomes an extra select column named ac_ plus the
            // property's column name, so a property stored in Title yields ac_Title. ToDictionary
            // throws if two mapped properties share a column.
            var propertyValuesMapOptions =
                new RetrieveOptions(entitiesEntityType)
                {
                    LoadAllProperties = false,
                    AdditionalCalculatedValuesDefinition =
                        propertyMaps?
                            .Where(it=>!MetaPropertyHelper.IsCalculatedProperty(it.Property) && !BaseStructureProvider.SystemPropertiesNames.Contains(it.Property.Name))
                            .ToDictionary(it => "ac_" + BaseStructureProvider.GetPropertyColumnName(it.Property), it => it.Expression) ??
                        new Dictionary<string, Expression>()
                };

            propertyValuesMapOptions.MainTableAlias = tableAlias;
            queryBuilder.GetSelectStatement(propertyValuesMapOptions, false, false);
            SqlSelectQuery insertSqlSelectQuery = propertyValuesMapOptions.Query;
            
            //Добавить вычисление ключевых полей
            insertSqlSelectQuery.Columns.Add(new SqlAliasableObject(new SqlCustomSql("newid()"), "new_UID"));
            // Setting Into makes the select fill the temporary table, one row per triggering
            // entity, holding its new_UID and ac_ values.
            insertSqlSelectQuery.Into = tableAlias;
            
            // Limits the copied rows to UIDs listed in the #uidalias table, the rows the trigger
            // fired for, while keeping any condition the builder already set.
            insertSqlSelectQuery.Condition =
                insertSqlSelectQuery.Condition.And(new SqlCondition(
                    new SqlAliasableObject(tableAlias, "UID"),
                    SqlRelationOperators.In,
                    new SqlSelectQuery
                    {
                        From = new SqlFromClause(("#" + uidalias)),
                        Columns = {new SqlAliasableObject("UID")}
                    }.SurroundWithBracket()
                ));
            result.Add(insertSqlSelectQuery);

            // Pairs each type of the target's hierarchy with how it is stored; the loop depends on
            // this order, because BaseTable and WithoutTable entries add to whichever insert is
            // current and a CommonTable entry emits it.
            var entityTypes = EntityType.GetPersistentOrder();

            // Insert reading from the temporary table; its target table is set by the BaseTable
            // entry.
            var insertFromQuery = new SqlInsertFromQuery
            {
                Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                Postcondition = _sqlAdapter.GetInsertUpdatePostcondition(),
                From = new SqlFromClause(("#" + tableAlias))
            };

            foreach (var pair in entityTypes)
            {
                var storingMode = pair.Value;
                switch (storingMode)
                {
                    case StoringMode.BaseTable:
                        var entityType = pair.Key;

                        insertFromQuery.Table = new SqlAliasableObject("model", entityType.Name);

                        // Picks the ac_ columns whose property, found by the name after the
                        // prefix, is declared on this type, and maps each one, so Title is set
                        // from ac_Title.
                        foreach (var converterColumn in from sqlStatement in insertSqlSelectQuery.Columns
                                                        where sqlStatement is SqlAliasableObject
                                                              && ((SqlAliasableObject)sqlStatement).Alias.StartsWith("ac_")
                                                              && ((SqlAliasableObject)sqlStatement).Alias.Substring(3).EntityTypePropertyNameSqlAlias(EntityType, false).DeclaringType == entityType
                                                        select (SqlAliasableObject)sqlStatement)
                        {
                            insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject(converterColumn.Alias.Substring(3)), new SqlAliasableObject(converterColumn.Alias)));
                        }
                        
                        // Fills the type and audit columns with constants: the target type's name,
                        // the current user as creator and modifier, and the server's local time.
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("EntityTypeName"), new SqlConstant(EntityType.Name)));
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("CreatedBy"), new SqlConstant(_securityService.GetCurrentUserName())));
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("ModifiedAt"), new SqlConstant(DateTime.Now)));
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("ModifiedBy"), new SqlConstant(_securityService.GetCurrentUserName())));
                        break;
                    case StoringMode.CommonTable:
                        // A common-table entry finishes the current insert with the new UID and
                        // the target type's id, emits it, then opens a fresh insert into this
                        // type's own table that starts with this type's columns.
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("UID"), new SqlAliasableObject("new_UID")));
                        insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("EntityTypeId"), new SqlConstant(EntityType.Id)));
                        result.Add(insertFromQuery);

                        var attributesEntityType = pair.Key;
                        insertFromQuery = new SqlInsertFromQuery
                        {
                            Table = new SqlAliasableObject("model", attributesEntityType.Name),
                            From = new SqlFromClause(("#" + tableAlias)),
                            Precondition = _sqlAdapter.GetInsertUpdatePrecondition(),
                            Postcondition = _sqlAdapter.GetInsertUpdatePostcondition()
                        };
                        
                        foreach (var converterColumn in from sqlStatement in insertSqlSelectQuery.Columns
                                                        where sqlStatement is SqlAliasableObject
                                                              && ((SqlAliasableObject)sqlStatement).Alias.StartsWith("ac_")
                                                              && ((SqlAliasableObject)sqlStatement).Alias.Substring(3).EntityTypePropertyNameSqlAlias(EntityType, false).DeclaringType == attributesEntityType
                                                        select (SqlAliasableObject)sqlStatement)
                        {
                            insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject(converterColumn.Alias.Substring(3)), new SqlAliasableObject(converterColumn.Alias)));
                        }
                        break;
                    case StoringMode.WithoutTable:
                        // A type without a table adds its columns to the insert currently being
                        // built.
                        entityType = pair.Key;
                        foreach (var converterColumn in from sqlStatement in insertSqlSelectQuery.Columns
                                                        where sqlStatement is SqlAliasableObject
                                                              && ((SqlAliasableObject)sqlStatement).Alias.StartsWith("ac_")
                                                              && ((SqlAliasableObject)sqlStatement).Alias.Substring(3).EntityTypePropertyNameSqlAlias(EntityType, false).DeclaringType == entityType
                                                        select (SqlAliasableObject)sqlStatement)
                        {
                            insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject(converterColumn.Alias.Substring(3)), new SqlAliasableObject(converterColumn.Alias)));
                        }
                        break;
                }
            }
            
            // Whatever table the last open insert targets, it receives the new UID and type id
            // here and is emitted, so all rows of one new entity share one new_UID.
            insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("UID"), new SqlAliasableObject("new_UID")));
            insertFromQuery.SetPairs.Add(new SqlSetQueryPair(new SqlAliasableObject("EntityTypeId"), new SqlConstant(EntityType.Id)));
            result.Add(insertFromQuery);
            
            //Добавить получение вычисляемых ключевых значений
            var calculatedValuesCalculationQueries = EntityType.GetUpdateCalculatedPropertiesQueries().ToArray();
            
            foreach (var updateQuery in calculatedValuesCalculationQueries)
            {
                var condition = new SqlCondition(new SqlAliasableObject(updateQuery.Table.Alias, "UID"),
                    SqlRelationOperators.In,
                    new SqlSelectQuery
                    {
                        Columns = {new SqlAliasableObject("new_UID")},
                        From = new SqlFromClause(("#" + tableAlias))
                    }.SurroundWithBracket()
                );
                // An update that has no condition takes the new-row filter as its whole condition.
                if (updateQuery.Condition == null)
                {
                    updateQuery.Condition = condition;
                }
                else
                {
                    updateQuery.Condition.And(condition);
                }
            }
            // Added after every insert so the calculated values are computed over rows that
            // already exist.
            result.AddRange(calculatedValuesCalculationQueries);
        }

       public override IEnumerable<ValidationModelResult> Validate(Activities.Validation.IExpressionValidator expressionValidator)
        {
            var validate = base.Validate(expressionValidator);
            // Reuses the base list when it is already a List, otherwise copies it, so further
            // results can be added.
            var validateResults = (validate as List<ValidationModelResult> ?? validate.ToList());
            // A missing target is reported as an error, and the expression checks are then
            // skipped.
            if (EntityType == null)
            {
                validateResults.Add(new ValidationModelResult(ValidationResultLevel.Error,
                    $"У действия '{Name}'в триггере '{Trigger.Name}' не указан тип сущности.",
                    new[]
                    {
                        "Триггеры",
                        $"Тип '{Trigger.EntityType.DisplayName}'",
                        $"Триггер: {Trigger.Name}",
                        $"Действие: {Name}",
                    }, UID + ""));
            }
            else if (PropertyMap != null)
            {
                var expressionHelper = new ExpressionHelper(EntityType.Model);
                foreach (var tuple in ParsePropertyMap(PropertyMap, EntityType))
                {
                    // Expressions are checked against the triggering entity type, not the target,
                    // and each must yield the object type of the target property it fills.
                    var startContext = new EntityTypeContext(Trigger.EntityType);
                    if (!tuple.Item2.IsNullOrEmpty())
                    {
                        var expressionErrors = new List<ExpressionError>();
                        _expressionParsing.Parse(tuple.Item2, startContext,
                            expressionHelper.GetObjectType(tuple.Item1),
                            expressionErrors, expressionValidator);
                        // Each parse error becomes a result with the navigation path to this
                        // action and the action UID as its key.
                        foreach (var error in expressionErrors)
                        {
                            validateResults.Add(new ValidationModelResult(error.Level, error.Message, new[]
                            {
                                "Триггеры",
                                $"Тип '{Trigger.EntityType.DisplayName}'",
                                $"Триггер: {Trigger.Name}",
                                $"Действие: {Name}",
                                "Выражение для свойства '{propertySetter.Property.Caption}'"
                            }, UID + ""));
                        }
                    }
                }
            }

            return validateResults;
        }

        public static IEnumerable<(IRuntimePropertyInfo Property, string Value)> ParsePropertyMap(string propertyMap, EntityType entityType)
        {
            // Returns null for a null map. Each entry must split on ':' into exactly two parts, or
            // it becomes (null, null) and is dropped; escapes are restored only after splitting.
            // For Title:'a<colon>b';Count:1;bad the result is (Title, 'a:b') and (Count, 1). An
            // unknown property name still yields an entry, with a null property.
            return propertyMap?.Split(new[] {';'})
                .Select(it =>
                {
                    var mapSplitted = it.Split(new[] {':'});
                    if (mapSplitted.Length != 2)
                    {
                        return ((IRuntimePropertyInfo) null, (string) null);
                    }

                    var propertyName = mapSplitted[0];
                    var expression = mapSplitted[1];
                    return (entityType.GetProperty(propertyName, true), expression.Replace("<colon>", ":")
                        .Replace("<semicolon>", ";"));
                }).Where(it => it.Item1 != null || it.Item2 != null);
        }

        internal static string TrimPersistentSuffix(string columnName)
        {
            // Strips one trailing _Persistent: Amount_Persistent becomes Amount, while Amount
            // stays unchanged.
            int length = columnName.Length - (columnName.EndsWith("_Persistent") ? "_Persistent".Length : 0);
            return columnName.Substring(0, length);
        }
    }
}
