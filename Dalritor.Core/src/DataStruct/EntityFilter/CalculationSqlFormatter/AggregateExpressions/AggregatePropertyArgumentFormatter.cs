/*
 * Turns an AggregatePropertyArgumentExpression, a reference to one entity property inside an
 * aggregate, into a SQL statement. When the context uses views, the property is read as a column,
 * qualified either by the main alias or by the view model.v<TypeName>. Otherwise the property is
 * looked up in context.Model. A calculated property becomes a call to the function
 * model.Dalritor_<Type>_<Property>. That call is either made directly with generated parameters,
 * wrapped in a sub-select over the persistent view, or deferred as a recursive call that is added
 * to context.RecursiveFunctions. A plain property becomes a column on the alias or on
 * model.v<TypeName>_Persistent.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.InteropServices;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.AggregateExpressions
{
    /// <summary>Форматтер для AggregatePropertyArgumentExpression.</summary>
    [EntityFilterExpression(typeof(AggregatePropertyArgumentExpression))]
    class AggregatePropertyArgumentFormatter : ISqlCalculationFormatter
    {
        /// <summary>Форматирует указанное выражение.</summary>
        /// <param name="expression">Выражение, которое надо форматировать.</param>
        /// <param name="context">Контекст для форматирования выражения в SQL.</param>
        /// <param name="calculationToSql">Форматтер выражения в SQL.</param>
        /// <param name="isCorrect">Если <c>true</c>, то удалось успешно сформировать выражение.</param>
        /// <param name="resultType">Тип результата.</param>
        /// <param name="convertToString">Конвертировать в строку.</param>
        /// <returns>SQL выражение.</returns>
        public Dalritor.Core.QueryBuilder.Interfaces.SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            // isCorrect starts true and is set false only for an expression of another type or
            // when the calculated property cannot be provided.
            isCorrect = true;
            var selector = expression as AggregatePropertyArgumentExpression;
            // Every branch reports string as the result type, whatever the property's own type is.
            resultType = typeof(string);

            AssertHelper.AssertNotNull(expression, "expression");

            // An expression of another type does not throw: the method reports isCorrect false and
            // returns null.
            if (selector == null)
            {
                isCorrect = false;
                return null;
            }

            // The views path skips the model lookup and calculated-property handling. For example,
            // TypeName Order and PropertyName Total with no main alias give an object built from
            // the parts model, vOrder and Total.
            if (context.UseViews)
            {
                if (context.MainAlias == null)
                {
                    return new SqlAliasableObject("model", "v" + selector.TypeName, selector.PropertyName);
                }
                else
                {
                    return new SqlAliasableObject(context.MainAlias, selector.PropertyName);
                }
            }

            // GetEntityType and GetProperty results are used without null checks, so the type and
            // the property named by the selector must exist in context.Model.
            var property = context.Model.GetEntityType(selector.TypeName).GetProperty(selector.PropertyName);
            // A property declared on a type whose name is in DataStructConstants.RootTypeNames is
            // given a container type instead. That container is the last type in ReflectedType's
            // GetBaseTypesAndSelf sequence whose name is not a root name. This container names the
            // SQL function and serves as the table name.
            var propertyContainerType = DataStructConstants.RootTypeNames.Contains(property.DeclaringType.Name)
                ? property.ReflectedType
                    .GetBaseTypesAndSelf(includeSystemRootType: true)
                    .Last(cP => !DataStructConstants.RootTypeNames.Contains(cP.Name))
                : property.DeclaringType;

            // Calculated properties are read through the function model.Dalritor_<Type>_<Property>
            // rather than a column.
            if (PropertyHelper.IsPropertyCalculatedInAnyClass(property))
            {
                // For example, container Order and property Total give Dalritor_Order_Total.
                var functionName = $"Dalritor_{propertyContainerType.Name}_{property.Name}";
                // The function is called directly only when no providing property in the context
                // has the same name and a reflected type whose children-and-self include this
                // property's reflected type. Otherwise a recursive call is returned further down.
                if (!context.ProvidingProperties.Any(p => p.Name == property.Name && p.ReflectedType.GetChildTypesAndSelf().Contains(property.ReflectedType)))
                {
                    // Provisioning must succeed before the adapter's function list is read. If it
                    // returns false, the whole expression fails.
                    if (!context.StructureProvider.ProvideCalculatedPropertyInfo(
                        property: propertyContainerType.GetProperty(property.Name),
                        createMethods: context.CreateMethods,
                        tableName: propertyContainerType.Name,
                        columnPrefix: null,
                        overwrite: false,
                        providingProperties: null,
                        type: propertyContainerType))
                    {
                        isCorrect = false;
                        return null;
                    }

                    // The indexer relies on provisioning having made model.<functionName>
                    // available in context.Adapter.Functions.
                    var sqlFunction = context.Adapter.Functions[$"model.{functionName}"];
                    var functionParams = new Dalritor.Core.QueryBuilder.ExtendableList<SqlStatement>();
                    foreach (var param in sqlFunction.Parameters)
                    {
                        // Uid, entity type name and entity type id parameters are passed as
                        // stored-procedure parameters under their own names.
                        if (param.Name == Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME || param.Name == Dalritor.Core.QueryBuilder.CoreConstants.ENTITY_TYPE_NAME_PROPERTY_NAME || param.Name == Dalritor.Core.QueryBuilder.CoreConstants.ENTITY_TYPE_ID_PROPERTY_NAME)
                        {
                            var sqlParameter = new SqlStoredProcedureParameter { Name = param.Name };
                            context.AllGeneratedParameters.Add(sqlParameter);
                            functionParams.Add(sqlParameter);
                        }
                        else if (context.FunctionType.GetProperty(param.Name.Replace("#", ".").Replace("_Persistent", "")) != null)
                        {
                            var sqlParameter = new SqlStoredProcedureParameter { Name = (context.ColumnPrefix != null ? context.ColumnPrefix.Replace(".", "#") : "") + param.Name };
                            context.AllGeneratedParameters.Add(sqlParameter);
                            functionParams.Add(sqlParameter);
                        }
                        else
                        {
                            // Any other parameter is read as a column of alias apq, which exists
                            // only in the sub-select built below.
                            functionParams.Add(new SqlAliasableObject("apq", param.Name.Replace("#", ".")));
                        }
                    }

                    // If even one parameter is a column reference, the call is wrapped in a select
                    // from model.v<MainType>_Persistent aliased apq. That select is limited to the
                    // row whose uid equals a new uid parameter, so those columns come from that
                    // one entity.
                    if (functionParams.Any(p => p is SqlAliasableObject))
                    {
                        var uidParam = new SqlStoredProcedureParameter(Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME);
                        context.AllGeneratedParameters.Add(uidParam);

                        var subSelect = new SqlSelectQuery
                        {
                            From = new SqlFromClause(new[] { new SqlFromTable(new SqlAliasableObject(new[] { "model", $"v{context.MainType.Name}_Persistent" }, "apq")) }),
                            Columns = new System.Collections.Generic.List<SqlStatement> { new SqlFunctionCall { Name = functionName, Scheme = "model", Parameters = functionParams } },
                            Condition = new SqlCondition(new SqlAliasableObject("apq", Dalritor.Core.QueryBuilder.CoreConstants.UID_PROPERTY_NAME), SqlRelationOperators.Equal, uidParam)
                        };

                        // The brackets let the sub-select stand where a single value is expected.
                        return subSelect.SurroundWithBracket();
                    }

                    // With every parameter bound, the function call is returned as is.
                    return new SqlFunctionCall { Name = functionName, Scheme = "model", Parameters = functionParams };
                }

                // The recursive call takes the main alias as its parameter prefix when there is
                // one, and no prefix otherwise.
                var sqlFunctionRecursive = new SqlFunctionRecursiveCall
                {
                    Name = functionName,
                    Scheme = "model",
                    ParametersPrefix = context.MainAlias != null ? new SqlAliasableObject(context.MainAlias) : null
                };

                context.RecursiveFunctions.Add(sqlFunctionRecursive);
                return sqlFunctionRecursive;
            }

            // A non-calculated property without a main alias is read from
            // model.v<TypeName>_Persistent.
            if (context.MainAlias == null)
            {
                return new SqlAliasableObject(new SqlAliasableObject("model", "v" + selector.TypeName + "_Persistent"), selector.PropertyName);
            }

            return new SqlAliasableObject(context.MainAlias, selector.PropertyName);
        }
    }
}
