using NLog;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using System;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    public class ExpressionEvaluator : IExpressionEvaluator
    {
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityIconTable _table;
        private readonly ISystemSettings _systemSettings;

        public ExpressionEvaluator(IDataStructService dataStructService, ISecurityService securityService, IEntityManager entityManager, IExpressionParsing expressionParsing, 
            IEntityIconTable table, DataStruct.Activities.Validation.IExpressionValidator expressionValidator, ISystemSettings systemSettings)
        {
            _dataStructService = dataStructService;
            _securityService = securityService;
            _entityManager = entityManager;
            _expressionParsing = expressionParsing;
            _table = table;
            _systemSettings = systemSettings;

            // Registers this evaluator as a shared rule set inside a static holder, so whichever
            // instance is built last is the one the validation rules use.
            DataStruct.Activities.Validation.CommonEntityValidationRule.SetCommonEntityValidationCommonRules(
                new DataStruct.Activities.Validation.CommonRules(this, expressionParsing, expressionValidator));
        }

        /// <summary>
        /// Вычисляет выражение из строки.
        /// </summary>
        /// <param name="expressionString">Выражение.</param>
        /// <param name="entity">Сущность для получения данных, задействованных в выражении.</param>
        /// <param name="errorMessage">Ошибки при выполнении метода.</param>
        /// <param name="defaultValue">Значение по умолчанию.</param>
        /// <param name="propertyInfo">Свойство, для котрого обрабатывается выражение.</param>
        /// <returns>Результат вычисления выражения.</returns>
        public object Evaluate(String expressionString, IEntity entity, out string errorMessage, object defaultValue = null,
                IRuntimePropertyInfo propertyInfo = null, bool regeneratePatternStaticTokens = false, bool safeDivizionByZero = true)
        {
            // An unparsable or null string becomes Expression.Empty rather than throwing, and it
            // is then evaluated like any other expression.
            var expression = _expressionParsing.Parse(expressionString);
            return Evaluate(expression, entity, out errorMessage, null, defaultValue, propertyInfo, regeneratePatternStaticTokens, safeDivizionByZero);
        }

        /// <summary>
        /// Вычислить выражение.
        /// </summary>
        /// <param name="context">Контекст вычислителя выражений.</param>
        /// <param name="expression">Выражение.</param>
        /// <returns>Результат вычисления выражения.</returns>
        public object Evaluate(ExpressionContext context, Expression expression)
        {
            var expressionEvaluatorVisitor = new Dalritor.Core.Expressions.ExpressionEvaluatorVisitor(context, _entityManager, _dataStructService, _securityService, _table, _systemSettings);
            return expression.Accept(expressionEvaluatorVisitor);
        }

        /// <summary>
        /// Выполнить вычисление выражения.
        /// </summary>
        /// <param name="expression">Выражение.</param>
        /// <param name="entity">Объект, к которому применяется данное выражение.</param>
        /// <param name="errorMessage">Вохвращаемый текст ошибки, если возникли ошибки при вычислении выражения.</param>
        /// <param name="defaultValue">Значение по умолчанию, возвращаемое при ошибке при вычислении выражения.</param>
        /// <param name="propertyInfo">Описание вычисляемого поля.</param>
        /// <param name="safeDivizionByZero">Обрабатывать или нет деление на ноль. Если true, при делении на ноль 
        /// вычисление выражения вернет defaultValue, иначе при делении на ноль приложение создаст ошибку.</param>
        /// <returns>Результат выполнения выражения заданной в типе.</returns>
        public object Evaluate(Expression expression, IEntity entity, out string errorMessage, EntityContext containerEntities = null,
                object defaultValue = null, IRuntimePropertyInfo propertyInfo = null, bool regeneratePatternStaticTokens = false,
                bool safeDivizionByZero = true)
        {
            errorMessage = string.Empty;
            if (expression == null) return null;
            

            // В случае если выражение это логическая константа возвращаемым результатом является её значение.
            var constantExpression = expression as ConstantExpression;
            // A boolean constant returns at once, before entity is touched, so a null entity works
            // in that case only.
            if (constantExpression != null && constantExpression.Value is bool) return (bool)constantExpression.Value;

            // Needs a non-null entity: entity.EntityType.Model is dereferenced here.
            var context = new ExpressionContext(entity.EntityType.Model, new EntityContext(entity, containerEntities), this, _entityManager, propertyInfo)
            {
                RegeneratePatternStaticTokens = regeneratePatternStaticTokens
            };

            if (context.Entity == null) context.Entity = entity;

            // errorMessage was set to empty above and is unchanged up to here, so this check never
            // returns.
            if (!string.IsNullOrEmpty(errorMessage)) return null;

            try
            {
                var result = Evaluate(context, expression);
                errorMessage = context.ErrorMessage;

                // When the visitor has recorded an error, the partial result is discarded and the
                // out message carries the reason.
                return context.IsCorrect ? result : null;
            }
            catch (DivideByZeroException)
            {
                // With safeDivizionByZero on, division by zero yields defaultValue.
                if (safeDivizionByZero) return defaultValue;

                throw;
            }
            catch (Exception ex)
            {
                // Any other exception returns null, and errorMessage carries its message so
                // callers can tell a failure apart from a null result.
                errorMessage = ex.Message;
                return null;
            }
        }

        public IModel GetModel()
        {
            return _dataStructService.GetModel();
        }
    }
}
