/*
 * Builds SQL text for a pattern function whose arguments are constants and entity properties.
 * Constants become SQL constants. Each property is resolved to a displayable field, translated
 * through the shared converter, and converted to string unless it is already a string or an array.
 * Any other argument kind marks the pattern incorrect. The parts are gathered into one
 * concatenation, and a single part is returned alone with NULL replaced by an empty string.
 */
using System;
using System.Linq;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Utilities;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;
using Dalritor.Core.Common;
namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter
{
    /// <summary>
    /// Форматер для выражения - комбинации констант и атрибутов, 
    /// получив 'pattern(Имя)а. б. в(c)', преобразует в операцию конкатенации(если 2 и более части выражения), либо содержимое родительских елементов (если только один элемент - a, что приведет к @Имя).
    /// Сам при этом получает выражения каждой части - атрибутов, функций, преобразовывает их в sql и суммирует их посредством конкатенации(SqlConcatFunction), учитывая, что они должны преоборазовываться в строку
    /// </summary>
    [EntityFilterExpression(typeof(PatternFunction))]
    internal class PatternFormatter : ISqlCalculationFormatter
    {
        public Dalritor.Core.QueryBuilder.Interfaces.SqlStatement Format(Expression expression,CalculationFormatterContext retriever,ICalculationToSql calculationToSql, out bool isCorrect, out Type resultType, bool convertToString = false)
        {
            resultType = typeof(string);
            isCorrect = true;
            Type outType;
            PatternFunction function = expression as PatternFunction;
            // A null expression is rejected by the assertion; a non-null expression of another
            // type gives isCorrect false and null below.
            AssertHelper.AssertNotNull(expression, "expression");
            if (function == null)
            {
                isCorrect = false;
                return null;
            }
            SqlConcatFunction formulaSql = new SqlConcatFunction();
            foreach (var expr in function.Arguments)
            {
                // Constant text is added unchanged, in its position among the parts.
                if (expr is ConstantExpression)
                {
                    formulaSql.ConcatingSqlStatements.Add(new SqlConstant((expr as ConstantExpression).Value));
                    continue;
                }
                if (expr is EntityPropertyExpression)
                {
                    // A property whose type is a reference type is followed to that type's
                    // presentation property, so Customer becomes Customer.Name. This repeats while
                    // the appended property is itself a reference type.
                    var fieldName = (expr as EntityPropertyExpression).FieldName;
                    //преобразуем поля категорий в поля описания
                    while (retriever.MainType.GetProperty(fieldName).PropertyType.IsReferenceType)
                    {
                        var propertyName = retriever.MainType.GetProperty(fieldName).PropertyType.GetPresentationProperty().Name;
                        fieldName += "." + propertyName;
                    }
                    SqlStatement propertySql;
                    // An array-typed property becomes a list description built from its elements,
                    // with ";" passed as both separator arguments. Each element is shown through
                    // the element type's presentation property.
                    if (retriever.MainType.GetProperty(fieldName).PropertyType.Name == "ArrayType")
                    {
                        Expression listExpression = new ListToDescriptionFunction(
                                                new CreateArrayListFunction(
                                                new ArrayEntityPropertyExpression(fieldName),
                                                new ConstantExpression(true), new NullFunction()),
                                                new ConstantExpression(";"),
                                                new ConstantExpression(";"),
                                                new MultyListExpression(
                                                Expression.EntityProperty(MetaPropertyHelper.GetArrayElementType(retriever.MainType.GetProperty(fieldName)).GetPresentationProperty().Name)));
                        // String output is requested from the converter, and a failure returns
                        // null with isCorrect false.
                        propertySql = calculationToSql.ExpressionToSql(listExpression, retriever, out isCorrect, out outType,true);
                        if (!isCorrect)
                            return null;
                    }
                    else
                    {
                        // Non-array properties are translated as a plain entity property reference
                        // on the resolved field path.
                        Expression entityPropertyExpression = Expression.EntityProperty(fieldName);
                        propertySql = calculationToSql.ExpressionToSql(entityPropertyExpression, retriever, out isCorrect, out outType, true);
                        if (!isCorrect)
                            return null;
                    }

                    //если тип колонки не строка и не дата - приводим к строке (например undone равное 0, не будет приводить к false при конкатенации оператором +)
                    if (retriever.MainType.GetProperty(fieldName).PropertyType.Name != "String" && 
                       !retriever.MainType.GetProperty(fieldName).PropertyType.IsArrayType())
                    {
                        // Both branches bracket the property SQL, so an expression part stays
                        // whole inside the concatenation.
                        formulaSql.ConcatingSqlStatements.Add(new SqlConvertFunction() { SqlObject = propertySql.SurroundWithBracket(), Type = SqlDataTypes.String });
                    }
                    else
                        formulaSql.ConcatingSqlStatements.Add(propertySql.SurroundWithBracket());
                    continue;
                }
                // Any argument that is neither a constant nor an entity property makes the whole
                // pattern incorrect.
                isCorrect = false;
                return null;
            }
            // A single part, such as a pattern holding just one property, is returned as
            // ISNULL(part,'') instead of a concatenation, so a NULL value gives an empty string.
            if (formulaSql.ConcatingSqlStatements.Count <= 1)
                return new SqlIsNullFunction(formulaSql.ConcatingSqlStatements[0], new SqlConstant(""));

            // Two or more parts are returned as the bracketed concatenation, keeping argument
            // order, such as constant, property, constant.
            return formulaSql.SurroundWithBracket();
        }
    }
}
