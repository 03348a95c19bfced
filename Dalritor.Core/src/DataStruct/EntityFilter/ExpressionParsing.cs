/*
 * Turns expression text into an Expression tree. It runs the lexer from the injected factory, gets
 * a parse tree from the parser wrapper, and has a DalritorExpressionVisitor build the tree from
 * it. Three private routines differ in how they treat errors. ParseStringExpression collects all
 * errors into a list. ParseStringExpressionUntilFirstError stops at the first one.
 * ParseStringExpressionSilent also stops at the first one, and it caches successful results in the
 * process-wide MemoryCache.Default, keyed by the source text. Most public Parse overloads pick a
 * routine and, only when parsing succeeds, pass the tree to an IExpressionValidator to check it
 * against the entity types and the expected result type; ParseFilter fixes that type to boolean.
 */
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Antlr4.Runtime.Tree;
using NLog;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Core.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using System.Text;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Besides the process-wide cache, the only state is the lexer factory, the parser wrapper and
    /// the logger, all set once in the constructor.
    /// </summary>
    public class ExpressionParsing : IExpressionParsing
    {
        private readonly IDalritorLexerFactory _dalritorLexerFactory;
        private readonly IDalritorExpressionParser _dalritorExpressionParser;
        private readonly ILogger _logger;

        public ExpressionParsing(ITypedLogger<ExpressionParsing> logger, IDalritorLexerFactory dalritorLexerFactory, IDalritorExpressionParser dalritorExpressionParser)
        {
            _dalritorLexerFactory = dalritorLexerFactory;
            _dalritorExpressionParser = dalritorExpressionParser;
            _logger = logger.Instance;
        }

        /// <summary>
        /// Выражение не требующее вычисления.
        /// </summary>
        private static Expression Empty => Expression.Empty;

        /// <summary>
        /// Разбирает выражение из строки.
        /// </summary>
        /// <param name="value">Строка выражения.</param>
        /// <returns>Выражение.</returns>
        public Expression Parse(String value)
        {
            // Null text returns Empty before the cache lookup, because a MemoryCache key must not
            // be null.
            if (value == null)
                return Empty;

            // Failures come back as Empty, with no flag or error list, so callers can't tell a bad
            // string from an empty one.
            return ParseStringExpressionSilent(value);
        }

        /// <summary>
        /// Разбирает выражение из строки.
        /// </summary>
        /// <param name="value">Строка выражения.</param>
        /// <param name="entityTypes">Типы обрабатываемых сущностей.</param>
        /// <param name="resultType">Ожидаемый тип выражения.</param>
        /// <param name="isCorrect">Обнаружены ли ошибки при разборе выражения.</param>
        /// <returns>Выражение.</returns>
        public Expression Parse(String value, EntityTypeContext entityTypes, ExpressionType resultType, IExpressionValidator expressionValidator, out Boolean isCorrect)
        {
            // Unlike Parse(String), null text here also reports isCorrect as false.
            if (value == null)
            {
                isCorrect = false;
                return Empty;
            }

            isCorrect = true;
            // Logs the raw text at Trace level before parsing.
            _logger.Trace(value);

            // Validation runs only on a tree that parsed without error; otherwise the Empty result
            // and the false flag from parsing are kept.
            var result = ParseStringExpressionUntilFirstError(value, out isCorrect);
            if (isCorrect)
            {
                var errorList = expressionValidator.ValidateExpression(result, entityTypes, resultType);
                // Only results at the Error or Critical level make the expression incorrect;
                // results at any other level leave isCorrect true.
                isCorrect = errorList.Where(err => err.Level == ValidationResultLevel.Error || err.Level == ValidationResultLevel.Critical).Empty();
            }
            // The tree is returned even when validation failed, so callers must check isCorrect
            // before they use it.
            return result;
        }

        /// <summary>
        /// Разбирает выражение из строки в предположении, что это фильтр.
        /// </summary>
        /// <param name="value">Строка выражения.</param>
        /// <param name="entityTypes">Типы обрабатываемых сущностей.</param>
        /// <param name="isCorrect">Обнаружены ли ошибки при разборе выражения.</param>
        /// <returns>Выражение фильтра.</returns>
        public Expression ParseFilter(String value, EntityTypeContext entityTypes, IExpressionValidator expressionValidator, out Boolean isCorrect)
        {
            // entityTypes must not be null, because its Model supplies the boolean result type.
            return Parse(value, entityTypes, ExpressionType.GetBooleanType(entityTypes.Model), expressionValidator, out isCorrect);
        }

        /// <summary>
        /// Adds errors to the caller's list, which must not be null; null text returns Empty and
        /// adds nothing.
        /// </summary>
        public Expression Parse(String value, EntityTypeContext entityTypes, ExpressionType resultType, List<ExpressionError> errors, IExpressionValidator expressionValidator)
        {
            if (value == null)
                return Empty;

            Expression expressionString;
            var errorList = ParseStringExpression(value, out expressionString);
            // The list gets either the parse errors or the validation results, never both, because
            // validation runs only when parsing reported nothing.
            errors.AddRange(!errorList.Any() ? expressionValidator.ValidateExpression(expressionString, entityTypes, resultType) : errorList);
            return expressionString;
        }

        /// <summary>
        /// Разбирает выражение из строки в предположении, что это фильтр.
        /// </summary>
        /// <param name="value">Строка выражения.</param>
        /// <param name="entityTypes">Типы обрабатываемых сущностей.</param>
        /// <param name="errors">Ошибки при разборе выражения.</param>
        /// <returns>Выражение фильтра.</returns>
        public Expression ParseFilter(String value, EntityTypeContext entityTypes, List<ExpressionError> errors, IExpressionValidator expressionValidator)
        {
            return Parse(value, entityTypes, ExpressionType.GetBooleanType(entityTypes.Model), errors, expressionValidator);
        }

        private List<ExpressionError> ParseStringExpression(String value, out Expression result)
        {
            // The listener gathers syntax errors raised while the parser wrapper builds the tree.
            var errorListener = new DalritorErrorListener(_logger);
            var lexer = _dalritorLexerFactory.Create(value);

            var expr = _dalritorExpressionParser.GetParser(lexer, errorListener);
            // Copies the listener's errors into a new list; the visitor later adds its own errors
            // to this list.
            var errors = errorListener.Errors.ToList();

            // If there is a syntax error, the tree is not visited at all.
            if (errors.Any())
            {
                result = Expression.Empty;
                return errors;
            }

            // Each visitor error goes into the same list, and the partly built tree is still
            // returned alongside those errors.
            var visitor = new DalritorExpressionVisitor(errors.Add);
            result = visitor.Visit(expr);

            return errors;
        }

        /// <summary>
        /// Разбирает выражение до первой ошибки.
        /// </summary>
        /// <param name="value">Входная строка.</param>
        /// <param name="isCorrect">Результат разбора.</param>
        /// <returns>Выражение.</returns>
        private Expression ParseStringExpressionUntilFirstError(String value, out Boolean isCorrect)
        {
            // No listener is used here; syntax failure is detected through the exception recorded
            // on the root parse context.
            var lexer = _dalritorLexerFactory.Create(value);

            try
            {
                var expr = _dalritorExpressionParser.GetParser(lexer);
                if (expr.exception != null)
                {
                    isCorrect = false;
                    return Expression.Empty;
                }

                // The first error the visitor reports throws ParseCanceledException, which ends
                // the visit and lands in the catch below.
                var visitor = new DalritorExpressionVisitor(error => { throw new ParseCanceledException(); });
                var result = visitor.Visit(expr);

                if (expr.exception != null)
                {
                    isCorrect = false;
                    return Expression.Empty;
                }

                isCorrect = true;
                return result;
            }
            catch (ParseCanceledException)
            {
                isCorrect = false;
                return Expression.Empty;
            }
        }

        private Expression ParseStringExpressionSilent(String value)
        {
            // Only successful results get cached, so text that fails to parse is parsed again on
            // every call.
            if (MemoryCache.Default[value] is Expression expressionString)
                return expressionString;

            var lexer = _dalritorLexerFactory.Create(value);

            try
            {
                var expr = _dalritorExpressionParser.GetParser(lexer);
                // As in ParseStringExpressionUntilFirstError, the first visitor error ends parsing
                // through ParseCanceledException.
                var visitor = new DalritorExpressionVisitor(error => { throw new ParseCanceledException(); });
                expressionString = visitor.Visit(expr);
            }
            catch (ParseCanceledException)
            {
                return Expression.Empty;
            }

            // A default CacheItemPolicy sets no expiration. Later calls with the same text get
            // this same Expression object back, so every caller shares one instance.
            MemoryCache.Default.Set(value, expressionString, new CacheItemPolicy(), null);
            return expressionString;
        }

        /// <summary>
        /// Checks each non-abstract Expression subclass from the factory, except those marked with
        /// NoInformationAttribute, for a localized display name and description. Inherited
        /// attributes count. Each missing item adds one line to the report, and an empty string
        /// means every class passed.
        /// </summary>
        public static String ValidateExpressionClasses(IModel model, IModelEntityFactory entityFactory)
        {
            Type baseType = typeof(Expression);
            var resultCheck = new StringBuilder();
            var expressionTypes = entityFactory.GetAllEntitiesNetTypes().Where(type => type.IsSubclassOf(baseType));
            foreach (Type type in expressionTypes)
            {
                if (!type.IsAbstract)
                {
                    var attributes = type.GetCustomAttributes(true);
                    if (attributes.OfType<NoInformationAttribute>().FirstOrDefault() == null)
                    {
                        var displayAttr = attributes.OfType<LocalizedDisplayNameAttribute>().FirstOrDefault();
                        var descriptionAttr = attributes.OfType<LocalizedDescriptionAttribute>().FirstOrDefault();
                        if (String.IsNullOrEmpty(displayAttr?.DisplayName))
                            resultCheck.AppendLine($"Для выражения '{type.Name}' не задано имя.");
                        if (String.IsNullOrEmpty(descriptionAttr?.Description))
                            resultCheck.AppendLine($"Для выражения '{type.Name}' не задано описания.");
                    }
                }
            }
            return resultCheck.ToString();
        }

        public ConstantExpression CreatePatternConstantToken(String constant)
        {
            // Builds a pattern token that holds literal text.
            return new ConstantExpression(constant);
        }

        public EntityPropertyExpression CreatePatternPropertyToken(string property, string format, bool hyperlink)
        {
            // Builds the property token from the property path alone.
            return new EntityPropertyExpression(property);
        }
    }
}
