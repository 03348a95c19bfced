/*
 * Translates a ValueFromChildFunction, which reads a property of a related entity of a given
 * destination type, into SQL. It first finds the reference to that entity. This is an
 * array-container or entity property when Value holds one, and otherwise the current entity's UID
 * parameter. It records that reference in the context's alias tree and adds LEFT JOINs to model
 * views when a select query exists. The destination property is then translated recursively
 * through calculationToSql, in a cloned context whose aliases point at the joined view. Without a
 * select query the whole result becomes a scalar subquery instead.
 */
using System;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    [EntityFilterExpression(typeof(ValueFromChildFunction))]
    public class ValueFromChildFunctionFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out bool isCorrect,
            out Type resultType,
            bool convertToString = false)
        {
            var msJoiner = expression as ValueFromChildFunction;
            if (msJoiner == null)
            {
                isCorrect = false;
                resultType = typeof(IEntity);
                return null;
            }

            EntityType currentType = context.MainType;
            BaseQueryStructureElement currentQueryStructure = context.Aliases;
            Dalritor.Core.QueryBuilder.Interfaces.SqlStatement prevRefStatement;

            CalculationFormatterContext currentProcessingContext;

            // destType comes from Type.Value. It is either already an EntityType or a type name
            // resolved through the context's model, and a null result fails just below.
            EntityType destType;
            if (msJoiner.Type.Value is EntityType)
                destType = msJoiner.Type.Value as EntityType;
            else
            {
                string destTypeName = msJoiner.Type.Value.ToString();
                destType = context.Model.GetEntityType(destTypeName);
            }
            if (destType == null)
            {
                isCorrect = false;
                resultType = typeof(IEntity);
                return null;
            }
            // The value read must be a property of the destination entity, so NullFunction and
            // every other expression kind are refused with isCorrect false.
            if (msJoiner.Property is NullFunction)
            {
                isCorrect = false;
                resultType = typeof(IEntity);
                return null;
            }
            if (!(msJoiner.Property is EntityPropertyExpression))
            {
                isCorrect = false;
                resultType = typeof(IEntity);
                return null;
            }

            // This is the default reference when Value is null or neither property kind: the
            // destination row is matched to the current entity's own UID.
            prevRefStatement = context.UidParameter;
            currentProcessingContext = context;


            if ((msJoiner.Value != null) && (msJoiner.Value is ArrayContainerPropertyExpression))
            {
                ArrayContainerPropertyExpression val = (msJoiner.Value as ArrayContainerPropertyExpression);
                // The container expression is translated first, and its SQL becomes the reference
                // that the destination row's UID must equal.
                prevRefStatement = calculationToSql.ExpressionToSql(val, currentProcessingContext, out isCorrect, out resultType);
                if (!isCorrect)
                {
                    resultType = typeof(IEntity);
                    return null;
                }
                string fieldName = (msJoiner.Value as ArrayContainerPropertyExpression).FieldName;
                string[] splitedFieldName = fieldName.Split('.');

                // Level tells how many ParentContext steps to climb, so the field is resolved on
                // an enclosing query. Level 1 uses the immediate parent's MainType, aliases and
                // select query.
                for (int level = 0; level < val.Level; level++)
                {
                    currentProcessingContext = currentProcessingContext.ParentContext;
                }

                currentType = currentProcessingContext.MainType.GetProperty(fieldName).GetDataType();
                // All path segments except the last select the owner node. For 'Order.Customer'
                // this looks up the 'Order' element, and then a 'Customer' child below it.
                currentQueryStructure = currentProcessingContext.Aliases.FindChildElement(
                    String.Join(".", splitedFieldName.Take(splitedFieldName.Length - 1)));

                // The first use of a reference creates an alias node named as owner alias plus
                // field name, so owner 'a' with field 'Customer' gives 'aCustomer'. Later
                // expressions on the same path reuse that node, so no second join is added.
                if (currentQueryStructure.FindChildElement(splitedFieldName.Last()) == null)
                {
                    PropertyQueryStructureElement newLink = new PropertyQueryStructureElement(currentQueryStructure.Type.GetProperty(splitedFieldName.Last()))
                    {
                        Alias = currentQueryStructure.Alias + splitedFieldName.Last()
                    };
                    currentQueryStructure.AddChildElement(newLink);
                    // The join is added only when the resolved context has a select query;
                    // otherwise only the alias node is recorded.
                    if (currentProcessingContext.SelectQuery != null)
                    {
                        var targetTable = currentProcessingContext.SelectQuery.From.Tables[0];

                        // The view name is 'v' plus the type name, with '_Persistent' added unless
                        // UseViews is set. Type Customer gives model.vCustomer or
                        // model.vCustomer_Persistent. The join matches the new alias's UID to the
                        // owner's reference column, and LEFT keeps rows whose reference is empty.
                        var join = new SqlJoin()
                        {
                            JoinType = SqlJoinTypes.Left,
                            Table = new SqlAliasableObject(new[] { "model", "v" + currentType.Name + (context.UseViews ? "" : "_Persistent") }, newLink.Alias),
                            Predicate = new SqlCondition(new SqlAliasableObject(newLink.Alias, "UID"), SqlRelationOperators.Equal, new SqlAliasableObject(currentQueryStructure.Alias, splitedFieldName.Last()), false)
                        };

                        // The join hangs off the first table of the FROM clause.
                        targetTable.JoinWith(join);
                    }
                    currentQueryStructure = newLink;
                }
                else
                {
                    currentQueryStructure = currentQueryStructure.FindChildElement(splitedFieldName.Last());
                }
            }
            else
            {
                // The same steps apply to a plain reference property, but it is resolved on the
                // current context without climbing parents. Any join goes onto the original
                // context's select query.
                if ((msJoiner.Value != null) && (msJoiner.Value is EntityPropertyExpression))
                {
                    EntityPropertyExpression val = (msJoiner.Value as EntityPropertyExpression);
                    prevRefStatement = calculationToSql.ExpressionToSql(val, currentProcessingContext, out isCorrect, out resultType);
                    if (!isCorrect)
                    {
                        resultType = typeof(IEntity);
                        return null;
                    }
                    string fieldName = (msJoiner.Value as EntityPropertyExpression).FieldName;
                    string[] splitedFieldName = fieldName.Split('.');

                    // The property is looked up before currentType is reassigned, so it belongs to
                    // the owning type and is used for the new alias node.
                    IRuntimePropertyInfo nextRefProperty = currentType.GetProperty(fieldName);
                    currentType = currentProcessingContext.MainType.GetProperty(fieldName).GetDataType();

                    currentQueryStructure = currentQueryStructure.FindChildElement(
                        String.Join(".", splitedFieldName.Take(splitedFieldName.Length - 1)));

                    if (currentQueryStructure.FindChildElement(splitedFieldName.Last()) == null)
                    {
                        PropertyQueryStructureElement newLink = new PropertyQueryStructureElement(nextRefProperty)
                        {
                            Alias = currentQueryStructure.Alias + splitedFieldName.Last()
                        };
                        currentQueryStructure.AddChildElement(newLink);
                        if (context.SelectQuery != null)
                        {
                            var targetTable = context.SelectQuery.From.Tables[0];

                            var join = new SqlJoin()
                            {
                                JoinType = SqlJoinTypes.Left,
                                Table = new SqlAliasableObject(new[] { "model", "v" + currentType.Name + (context.UseViews ? "" : "_Persistent") }, newLink.Alias),
                                Predicate = new SqlCondition(new SqlAliasableObject(newLink.Alias, "UID"), SqlRelationOperators.Equal, new SqlAliasableObject(currentQueryStructure.Alias, splitedFieldName.Last()), false)
                            };

                            targetTable.JoinWith(join);
                        }
                        currentQueryStructure = newLink;
                    }
                    else
                    {
                        currentQueryStructure = currentQueryStructure.FindChildElement(splitedFieldName.Last());
                    }
                }
            }

            BaseQueryStructureElement matchingBaseQueryStructure;
            // When the destination type inherits from the referenced type, a separate node of
            // destType is looked for. Otherwise the property is read through the reference node
            // itself.
            if (destType.InheritsFrom(currentType))
            {
                matchingBaseQueryStructure = currentQueryStructure.ChildElements
                    .FirstOrDefault(ce => (ce is TypeQueryStructureElement) && ce.Type == destType);
            }
            else
            {
                matchingBaseQueryStructure = currentQueryStructure;
            }
            // No matching node means the destination view is not joined yet. Its alias is the
            // owner alias plus '_t_' plus the type name, so 'aCustomer' with type VipCustomer
            // gives 'aCustomer_t_VipCustomer'.
            if (matchingBaseQueryStructure == null)
            {
                string newAlias = currentQueryStructure.Alias + "_t_" + destType.Name;
                // With a select query the destination view is LEFT JOINed WITH NOLOCK, on the
                // reference equal to its UID. It is then recorded as a type node, and control
                // falls through to the shared evaluation below.
                if (currentProcessingContext.SelectQuery != null)
                {
                    var join = new SqlJoin
                    {
                        JoinType = SqlJoinTypes.Left,
                        WithNoLock = true,
                        Table = new SqlAliasableObject(new[] { "model", "v" + destType.Name + (context.UseViews ? "" : "_Persistent") }, newAlias),
                        Predicate = new SqlCondition(prevRefStatement, SqlRelationOperators.Equal, new SqlAliasableObject(newAlias, "UID"), false)
                    };
                    var targetTable = currentProcessingContext.SelectQuery.From.Tables[0];

                    targetTable.JoinWith(join);

                    matchingBaseQueryStructure = new TypeQueryStructureElement(destType) { Alias = newAlias };
                    currentQueryStructure.AddChildElement(matchingBaseQueryStructure);
                }
                else
                {
                    // Without a select query there is nothing to join onto. The destination view
                    // becomes a subquery filtered by the reference, and the property is evaluated
                    // inside it.
                    var subQuerySelect = new SqlSelectQuery
                    {
                        From = new SqlFromClause
                        {
                            Tables = new SqlFromTableList
                            {
                                new SqlFromTable
                                {
                                    Table = new SqlAliasableObject(new[] { "model", "v" + destType.Name + (context.UseViews ? "" : "_Persistent") }, newAlias)
                                }
                            }
                        },
                        Condition = new SqlCondition(prevRefStatement, SqlRelationOperators.Equal, new SqlAliasableObject(newAlias, "UID"), false)
                    };
                    // In the cloned context the main alias, alias tree and select query all point
                    // at the subquery's view, so property references resolve against newAlias.
                    var newContext = currentProcessingContext.Clone(currentProcessingContext.ParentContext, destType,
                        destType, new Dalritor.Core.QueryBuilder.Data.SqlAliasableObject(newAlias, "UID"));
                    newContext.MainAlias = newAlias;
                    newContext.SelectQuery = subQuerySelect;
                    newContext.Aliases = new TypeQueryStructureElement(destType) { Alias = newAlias };

                    var recCall = calculationToSql.ExpressionToSql(msJoiner.Property, newContext, out isCorrect, out resultType);

                    // On success, recursive functions and parameters made inside the subquery are
                    // merged into the caller's context. On failure null is returned, and isCorrect
                    // stays false from the nested call.
                    if (isCorrect)
                    {
                        context.RecursiveFunctions.AddRange(newContext.RecursiveFunctions);
                        context.AllGeneratedParameters.AddRange(newContext.AllGeneratedParameters);
                    }
                    else
                    {
                        return null;
                    }

                    // The subquery's columns are replaced by the single translated property, so it
                    // yields that one value.
                    subQuerySelect.Columns.Clear();
                    subQuerySelect.Columns.Add(recCall);

                    return subQuerySelect;
                }
            }

            // This is the shared path for joined rows. The property is evaluated with the matched
            // node as main alias and alias tree. It keeps the original context's select query, so
            // any further joins land in the same statement.
            CalculationFormatterContext newCalculationContext = currentProcessingContext.Clone(currentProcessingContext.ParentContext, destType,
                destType, new Dalritor.Core.QueryBuilder.Data.SqlAliasableObject(matchingBaseQueryStructure.Alias, "UID"));
            newCalculationContext.MainAlias = matchingBaseQueryStructure.Alias;
            newCalculationContext.Aliases = matchingBaseQueryStructure;
            newCalculationContext.SelectQuery = context.SelectQuery;
            var result = calculationToSql.ExpressionToSql(msJoiner.Property, newCalculationContext, out isCorrect, out resultType);
            // Nested recursive functions and parameters are copied only on success, and here they
            // go into currentProcessingContext, which is an ancestor of context when Level is
            // above zero.
            if (isCorrect)
            {
                currentProcessingContext.RecursiveFunctions.AddRange(newCalculationContext.RecursiveFunctions);
                currentProcessingContext.AllGeneratedParameters.AddRange(newCalculationContext.AllGeneratedParameters);
            }

            return result;
        }
    }
}
