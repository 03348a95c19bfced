/*
 * Builds SQL that concatenates an HTML anchor pointing at an entity page on the web host, for the
 * get-object-link function. The host comes from the DalritorWebHostUrl system setting, and if it
 * is missing an exception is thrown instead of setting isCorrect. Two argument kinds are handled.
 * A container function links to the current row of the main type. An entity property links to the
 * entity the property references, with the property caption as link text. Any other argument
 * yields isCorrect false and null, and resultType is String whenever the function is recognised.
 */
using System;
using Dalritor;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;
using Dalritor.Core.QueryBuilder.Schema;

namespace Dalritor.Core.DataStruct.EntityFilter.CalculationSqlFormatter.CommonExpressions
{
    using Common;

    using Helpers;

    using Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
    using Core.DataStruct.EntityFilter.Expressions.ListExpressions;
    using Core.DataStruct.EntityFilter.Expressions.MultyExpressions;

    using Expressions;

    using Utilities;

    [EntityFilterExpression(typeof(GetObjectLinkFunction))]
    internal class GetObjectLinkFormatter : ISqlCalculationFormatter
    {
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

            GetObjectLinkFunction func = expression as GetObjectLinkFunction;
            resultType = null;

            // The as-cast above does not fail on a null expression, so this assertion is where a
            // null expression is checked.
            AssertHelper.AssertNotNull(expression, "expression");

            if (func == null)
            {
                isCorrect = false;
                return null;
            }

            resultType = typeof(String);
            EntityType entityType = retriever.MainType;
            // The value is inserted verbatim in front of /entityTypes/, so a setting H produces
            // hrefs beginning H/entityTypes/.
            string url = retriever.SystemSettings.GetValue("DalritorWebHostUrl");
            if (String.IsNullOrEmpty(url))
            {
                throw new Exception(
                        $"Не задана системная настройка {"DalritorWebHostUrl"} - адрес хоста тонкого клиента СТАР");
            }
            
            // Pieces are added in link order: opening tag with the host, the type id, /entities/,
            // the entity UID, the end of the opening tag, the link text, and the closing tag.
            var sqlConcatFunc = new SqlConcatFunction();
            if (func.Entity is ContainerFunction)
            {
                //Если получение ссылки на контейнер
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant($"<a target=\"_blank\" href=\"{url}/entityTypes/"));
                // For a container, the type id is that of the main type.
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant(entityType.Id));
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("/entities/"));
                // An explicit main alias takes priority; without one the column is qualified as
                // model.<TypeName> for tables or model.v<TypeName> for views, so a type Order with
                // views gives model.vOrder.UID.
                if (retriever.MainAlias != null)
                {
                    sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject(retriever.MainAlias, "UID"));
                }
                else
                {
                    // When views are off, the table column is used; otherwise the view column.
                    if (!retriever.UseViews)
                    {
                        sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject("model", retriever.MainType.Name, "UID"));
                    }
                    else
                    {
                        sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject("model", "v" + retriever.MainType.Name, "UID"));
                    }
                }

                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("\">"));
                // The link text follows the same alias, table or view choice, but reads the Name
                // column.
                if (retriever.MainAlias != null)
                {
                    sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject(retriever.MainAlias, "Name"));
                }
                else
                {
                    if (!retriever.UseViews)
                    {
                        sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject("model", retriever.MainType.Name, "Name"));
                    }
                    else
                    {
                        sqlConcatFunc.ConcatingSqlStatements.Add(new SqlAliasableObject("model", "v" + retriever.MainType.Name, "Name"));
                    }
                }
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("</a>"));
                return sqlConcatFunc;
            }

            if (func.Entity is EntityPropertyExpression)
            {
                var srcFuncs = ((EntityPropertyExpression) func.Entity).FieldName;
                // Walks through reference properties by appending .UID until the resolved property
                // is not a reference type; a reference property Author becomes Author.UID when
                // that UID property is not itself a reference.
                while (retriever.MainType.GetProperty(srcFuncs, null).PropertyType.IsReferenceType)
                    srcFuncs += ".UID";

                SqlStatement isNull;
                Type exprResultType;
                // Array-typed properties are described as a list: the elements' presentation
                // property is fed through ListToDescriptionFunction, with the constant ";" given
                // for both of its string arguments.
                if (retriever.MainType.GetProperty(srcFuncs, null).PropertyType.Name ==
                    "ArrayType")
                {
                    var expr = new ListToDescriptionFunction(new CreateArrayListFunction(
                                new ArrayEntityPropertyExpression(srcFuncs),
                                new ConstantExpression(true),
                                new NullFunction()),
                            new ConstantExpression(";"),
                            new ConstantExpression(";"),
                            new MultyListExpression(
                                Expression.EntityProperty(
                                    retriever.MainType.GetProperty(srcFuncs, null).GetArrayElementType()
                                        .GetPresentationProperty().Name)));

                    // Passing convertToString true asks nested formatters for string-ready output;
                    // the constant formatter, for instance, then turns null into an empty string.
                    isNull = calculationToSql.ExpressionToSql(expr, retriever, out isCorrect, out exprResultType, true);
                    if (!isCorrect)
                    {
                        return null;
                    }
                }
                else
                {
                    var expr = (Expression.EntityProperty(srcFuncs));
                    
                    isNull = calculationToSql.ExpressionToSql(expr, retriever, out isCorrect, out exprResultType, true);
                    if (!isCorrect)
                    {
                        return null;
                    }
                }

                sqlConcatFunc.ConcatingSqlStatements.Add(
                    new SqlConstant($"<a target=\"_blank\" href=\"{url}/entityTypes/"));
                sqlConcatFunc.ConcatingSqlStatements.Add(
                    new SqlConstant(retriever.MainType.GetProperty(srcFuncs, null).PropertyType.Id));
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("/entities/"));

                // Values that are neither strings nor array properties are converted to String
                // before concatenation; string and array results are only bracketed.
                if (retriever.MainType.GetProperty(srcFuncs, null).PropertyType.Name != "String" &&
                    !retriever.MainType.GetProperty(srcFuncs, null).IsArrayTypeProperty())
                {
                    sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConvertFunction
                                                                 {
                                                                     SqlObject =
                                                                         isNull.SurroundWithBracket(),
                                                                     Type =
                                                                         SqlDataTypes.
                                                                             String
                                                                 });
                }
                else
                {
                    sqlConcatFunc.ConcatingSqlStatements.Add(isNull.SurroundWithBracket());
                }

                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("\">"));
                // The link text is the property's caption as a fixed constant, the same for every
                // row, unlike the container branch, which reads each row's Name.
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant(
                    retriever.MainType.GetProperty(srcFuncs, null).GetCaption()));
                sqlConcatFunc.ConcatingSqlStatements.Add(new SqlConstant("</a>"));
                return sqlConcatFunc;
            }

            // Reached for any argument that is neither a container function nor an entity
            // property.
            isCorrect = false;
            return null;
        }
    }
}
