/*
 * Resolves a property of the entity that contains an array, found Level steps up the formatter
 * context chain, into SQL. Format walks up from the current context and remembers the nearest
 * context whose aliases are a catalog element. For each level above that context, it makes sure a
 * parent element prefixed with '#' exists under the catalog element and is in the catalog query's
 * FROM, chained to the previous one by inner joins. The property is then formatted against the
 * context it reached, detached from that context's aliases and query when a catalog context lies
 * below it.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.ArrayExpressions
{
    [EntityFilterExpression(typeof(ArrayContainerPropertyExpression))]
    class ArrayContainerPropertyFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(Expression expression, CalculationFormatterContext context, ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            ArrayContainerPropertyExpression arrayExp = expression as ArrayContainerPropertyExpression;
            // This is only a starting value; on success the call to ExpressionToSql at the end
            // overwrites it with the field's own type.
            resultType = typeof(IEntity);
            if (arrayExp == null)
            {
                isCorrect = false;
                return null;
            }
            var parentContext = context;
            // The starting context is used as the catalog context if its aliases are a catalog
            // element; otherwise the first such ancestor met in the loop is used.
            CalculationFormatterContext parentCatalogContext = parentContext.Aliases is CatalogQueryStructureElement ? parentContext:null ;
            CatalogParentQueryStructureElement lastParentJoinElement = null;

            // The chain must have at least Level ancestors. Example with Level 2 and ancestors
            // aliased a and b: step one adds #a to FROM under alias a, and step two inner-joins #b
            // as b on b._RowNum = a.__ref_UID_.
            for (int i = 0; i < arrayExp.Level; i++)
            {
                parentContext = parentContext.ParentContext;
                if (parentCatalogContext == null && parentContext.Aliases is CatalogQueryStructureElement)
                    parentCatalogContext = parentContext;

                //If context is changing
                if (parentCatalogContext != parentContext && context.SelectQuery != null)
                {
                    //But not parent join element
                    if (parentCatalogContext?.Aliases?.ChildElements != null && parentCatalogContext.Aliases.ChildElements.OfType<CatalogParentQueryStructureElement>().All(ch => ch.TableName != "#" + parentContext.MainAlias))
                    {
                        // Because of the All check above, each ancestor's '#' element is added at
                        // most once per catalog element, even when several properties reach the
                        // same ancestor.
                        var newParentElement = new CatalogParentQueryStructureElement(parentContext.MainType, "#" + parentContext.MainAlias);
                        newParentElement.Alias = parentContext.MainAlias;
                        parentCatalogContext.Aliases.AddChildElement(newParentElement);
                        if (lastParentJoinElement == null)
                        {
                            // The first new parent element in this call gets its own FROM entry;
                            // later ones are joined onto the last FROM entry.
                            parentCatalogContext.SelectQuery.From.Tables.Add(new SqlFromTable { Table = new SqlAliasableObject(new SqlIdentifier(newParentElement.TableName), newParentElement.Alias) });
                        }
                        else
                        {
                            var lastSqlJoin = parentCatalogContext.SelectQuery.From.Tables.Last();
                            lastSqlJoin.JoinWith(new SqlJoin
                            {
                                JoinType = SqlJoinTypes.Inner,
                                Table = new SqlAliasableObject(new SqlIdentifier(newParentElement.TableName), newParentElement.Alias),
                                Predicate = SqlCondition.Equals(new SqlAliasableObject(new string[] { newParentElement.Alias, "_RowNum" }), new SqlAliasableObject(new string[] { lastParentJoinElement.Alias, "__ref_UID_" })),
                            });
                        }
                        lastParentJoinElement = newParentElement;
                    }
                    else
                    {
                        // An existing element for this ancestor becomes the join anchor for the
                        // next level. When child elements exist, First finds a match, because the
                        // All check just failed.
                        lastParentJoinElement = parentCatalogContext?.Aliases?.ChildElements?.OfType<CatalogParentQueryStructureElement>().First(ch => ch.TableName == "#" + parentContext.MainAlias);
                    }
                }
            }
            var myContext = parentContext;
            // When a catalog context sits below the reached context, the field is formatted in a
            // clone that keeps the ancestor's alias but has no aliases or query, so the field is
            // resolved against that alias alone.
            if (parentCatalogContext != null && parentCatalogContext != myContext)
            {
                var newContext = parentContext.Clone(parentContext.ParentContext);
                newContext.MainAlias = parentContext.MainAlias;
                newContext.Aliases = null;
                newContext.SelectQuery = null;
                myContext = newContext;
            }
            // A null or empty FieldName means the container entity itself, represented by its UID
            // property.
            var fieldExpression = Expression.EntityProperty(string.IsNullOrEmpty(arrayExp.FieldName) ? "UID": arrayExp.FieldName);
            var exp = calculationToSql.ExpressionToSql(fieldExpression, myContext, out isCorrect, out resultType, false);
            if (!isCorrect)
                return null;

            return exp;
        }
    }

}
