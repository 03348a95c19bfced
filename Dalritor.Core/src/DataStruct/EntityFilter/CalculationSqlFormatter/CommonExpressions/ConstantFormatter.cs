/*
 * Translates a constant from an entity filter calculation into a SQL statement, choosing the
 * output by the runtime type of the constant's value. Most cases reduce the value to one plain
 * object, which is wrapped in a single SqlConstant at the end. Wrappers, dates, entity arrays and
 * entity sequences return their own statement instead. The out resultType reports the value's CLR
 * type, or String when the value is null. isCorrect is false only when the expression is not a
 * ConstantExpression.
 */
using Dalritor;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using Common;

    using Helpers;

    using System;
    using System.Drawing;
    using System.Linq;


    using Utilities;

    [EntityFilterExpression(typeof(ConstantExpression))]
    internal class ConstantFormatter : ISqlCalculationFormatter
    {
        /// <summary>
        /// Typed null used as the SQL NULL payload of SqlConstant, both for null values and for the
        /// placeholder row of an empty entity array.
        /// </summary>
        private const String NULL_VALUE = null;

        public SqlStatement Format(
            Expression expression,
            CalculationFormatterContext retriever,
            ICalculationToSql calculationToSql,
            out Boolean isCorrect,
            out Type resultType,
            Boolean convertToString = false)
        {
            isCorrect = true;

            ConstantExpression func = expression as ConstantExpression;
            resultType = null;

            // The as-cast above does not fail on a null expression, so this assertion is where a
            // null expression is checked.
            AssertHelper.AssertNotNull(expression, "expression");

            if (func == null)
            {
                isCorrect = false;
                return null;
            }

            // A null value reports String so callers still get a type; a constant 3.5 reports
            // Double, a null constant reports String.
            resultType = func.Value?.GetType() ?? typeof (String);

            Object val;
            // Cases are tested top to bottom, so the IEntity[] case must stay above
            // IEnumerable<IEntity>, which an array also matches; type patterns never match null,
            // so a null value only reaches the explicit null case.
            switch (func.Value)
            {
                case IConstantExpressionWrapper constantExpressionWrapper:
                    return constantExpressionWrapper.GetSqlValue();

                case String strValue:
                    val = $"{strValue}";
                    break;

                case DateTime dateTimeValue:
                    // Dates are rendered as text in dd.MM.yyyy HH:mm:ss form (24-hour) and wrapped
                    // in a CAST to datetime2; this format drops milliseconds.
                    return new SqlCastFunction
                    {
                        SqlObject = new SqlConstant($"{dateTimeValue:dd.MM.yyyy HH:mm:ss}"),
                        Type = "datetime2"
                    };

                case Guid guidValue:
                    // A Guid interpolates to its default 36-character hyphenated form.
                    val = $"{guidValue}";
                    break;

                case Boolean booleanValue:
                    // Booleans become the integers 1 and 0 rather than true or false.
                    val = booleanValue ? 1 : 0;
                    break;

                case null:
                    // With convertToString a null becomes an empty string instead of SQL NULL.
                    val = convertToString ? String.Empty : NULL_VALUE;
                    break;

                case Double doubleValue:
                    val = doubleValue;
                    break;

                case Decimal decimalValue:
                    val = decimalValue;
                    break;

                case Core.DataStruct.EntityType objEntityType:
                    val = $"{objEntityType.Name}";
                    break;

                case Color colorValue:
                    // Colors become their 32-bit ARGB integer.
                    val = colorValue.ToArgb();
                    break;

                case Core.DataStruct.Arrays.IArrayType<IEntity> arrayValue:
                {
                    // An empty array still yields a one-row union selecting NULL under the UID
                    // alias, so the result keeps the shape of a filled array; unlike the filled
                    // case it is not bracketed.
                    if (!arrayValue.Any())
                    {
                        return new SqlUnionSimpleQuery
                        {
                            Alias = new SqlAliasableObject("UID"),
                            Queries = {new SqlSimpleSelect{Statement = new SqlConstant(NULL_VALUE)}}
                        };
                    }

                    // Each element adds one SELECT of its UID or predefined UID; two entities give
                    // a bracketed union of two single-value selects aliased UID.
                    var union = new SqlUnionSimpleQuery
                                    {
                                        Alias = new SqlAliasableObject("UID"),
                                        SurroundWithBrackets = true
                                    };
                    foreach (var item in arrayValue)
                    {
                        union.Queries.Add(new SqlSimpleSelect {Statement = new SqlConstant(item.GetUIDOrPredefinedUID())});
                    }

                    return union;
                }

                case IEntity entityValue:
                    // A single entity gives its ToString text when convertToString is set,
                    // otherwise its UID string formatted for MsSqlServer.
                    val = convertToString ? func.Value.ToString() : entityValue.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer);
                    break;

                case IEntity[] entityArrayValue:
                    // Arrays, and the broader entity sequences below, become a SqlConstantArray of
                    // UID strings, one per element in enumeration order.
                    var sqlConstants = entityArrayValue.Select(ent => new SqlConstant(ent.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer)));
                    var sqlConstant = new SqlConstantArray();
                    foreach (var sqlCon in sqlConstants)
                    {
                        sqlConstant.Constants.Add(sqlCon);
                    }
                    return sqlConstant;

                case System.Collections.Generic.IEnumerable<IEntity> entityEnumerable:
                    var sqlConstantss = entityEnumerable.Select(ent => new SqlConstant(ent.GetUIDOrPredefinedUIDString(StorageType.MsSqlServer)));
                    var sqlConstantArray = new SqlConstantArray();
                    foreach (var sqlCon in sqlConstantss)
                    {
                        sqlConstantArray.Constants.Add(sqlCon);
                    }

                    return sqlConstantArray;

                case Core.Common.Interfaces.IEntityIcon iconValue:
                    val = iconValue.Id;
                    break;

                case TimeSpan timeSpanValue:
                    // A TimeSpan is passed as total seconds, a double; one minute thirty seconds
                    // gives 90.
                    val = timeSpanValue.TotalSeconds;
                    break;

                default:
                    // Any other type, integers for instance, passes unchanged into SqlConstant.
                    val = func.Value;
                    break;
            }

            return new SqlConstant(val);
        }
    }
}
