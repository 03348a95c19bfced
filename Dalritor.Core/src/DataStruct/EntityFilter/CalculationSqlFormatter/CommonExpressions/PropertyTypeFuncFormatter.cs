/*
 * Translates the property-type function into SQL that gives the name of a property's type. For a
 * reference property whose type has child types, the concrete type can differ per row. In that
 * case the formatter translates the property's UID path and retargets the resulting column to
 * EntityTypeName. Otherwise the type is fixed and is emitted as a constant holding the data type
 * name. A failure at any step reports isCorrect false with null, while resultType is String on
 * every path.
 */
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using System;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using System;
    



    using Dalritor.Core.QueryBuilder.Interfaces;

    using IRuntimePropertyInfo = Dalritor.Core.DataStruct.CustomModel.IRuntimePropertyInfo;

    using Utilities;

    [EntityFilterExpression(typeof(PropertyTypeFunction))]
    internal class PropertyTypeFuncFormatter : ISqlCalculationFormatter
    {
        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext context,
            ICalculationToSql calculationToSql,
            out Boolean isCorrect,
            out Type resultType,
            Boolean convertToString = false)
        {
            resultType = typeof(System.String);
            var func = expression as PropertyTypeFunction;
            // Both a missing function and a function without a field name are rejected before the
            // main type is consulted.
            if (func == null || func.Field?.FieldName == null)
            {
                isCorrect = false;
                return null;
            }

            if (context.MainType == null)
            {
                isCorrect = false;
                return null;
            }
            isCorrect = true;
            // The property is resolved through the main type, which is why MainType is checked
            // first.
            var property = context.MainType.GetProperty(func.Field.FieldName, null);

            if (property.PropertyType.IsReferenceType && property.HasChildTypes())
            {
                // The nested call overwrites resultType and isCorrect. resultType is reset to
                // String on the next line. A failed nested translation gives a null res that
                // matches neither branch below and ends as isCorrect false.
                var res = calculationToSql.ExpressionToSql(new EntityPropertyExpression(func.Field + ".UID"),
                    context, out isCorrect, out resultType);
                resultType = typeof(System.String);

                if (res is SqlAliasableObject) 
                {
                    SqlMultipartIdentificatorSql meta = (res as SqlAliasableObject).Actual as SqlMultipartIdentificatorSql;
                    if (meta != null)
                    { 
                        var temp = meta.Ids.ToList();
                        // Only the last identifier part is replaced, so an identifier [a, b, c]
                        // becomes [a, b, EntityTypeName] under the same qualifiers.
                        temp[temp.Count - 1] = "EntityTypeName";
                        return new SqlAliasableObject(temp.ToArray());
                    }
                }
                else if (res is SqlSelectQuery) 
                {
                    var srcSelectQuery = res as SqlSelectQuery;
                    // When the path translates to a subquery, its first selected column is
                    // rewritten in place and that same query object is returned.
                    if (srcSelectQuery.Columns.Any() && srcSelectQuery.Columns[0] is SqlAliasableObject)
                    {
                        SqlMultipartIdentificatorSql meta = ((SqlAliasableObject) srcSelectQuery.Columns[0]).Actual as SqlMultipartIdentificatorSql;
                        if (meta != null)
                        {
                            var temp = meta.Ids.ToList();
                            temp[temp.Count - 1] = "EntityTypeName";
                            srcSelectQuery.Columns[0] = new SqlAliasableObject(temp.ToArray());
                            return srcSelectQuery;
                        }
                    }
                }

                isCorrect = false;
                return null;
            }
            else
            {
                // Properties without child types give their data type's name as a literal.
                var dataType = property.GetDataType();
                return new SqlConstant(dataType.Name);
            }
        }
    }
}
