using System;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Activities.Validation;


namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Turns stored formulas and patterns into the text shown to users, replacing entity
    /// identifiers in constants with loaded entities.
    /// </summary>
    public class ExpressionConverter : IExpressionConverter
    {
        private readonly IExpressionParsing _expressionParsing;

        private readonly IEntityManager _entityManager;

        private readonly IEntityIconTable _entityIconTable;

        private readonly IExpressionValidator _expressionValidator;

        public ExpressionConverter(IExpressionParsing expressionParsing, IEntityManager entityManager,
            IEntityIconTable entityIconTable, IExpressionValidator expressionValidator)
        {
            _expressionParsing = expressionParsing;
            _entityManager = entityManager;
            _entityIconTable = entityIconTable;
            _expressionValidator = expressionValidator;
        }

        /// <summary>
        /// Метод предназначен для перевода из формата выражения, который используется для
        /// работы внутри системы в текстовое представление, которое выводится пользователю.
        /// </summary>
        /// <param name="expressionString">Выражение однострочной строкой</param>
        /// <param name="entityTypes">Список типов, которые используются в выражении</param>
        public string ExpressionSystemToDisplay(string expressionString, EntityTypeContext entityTypes,
            ExpressionType resultType)
        {
            bool notUsed;
            return ExpressionSystemToDisplay(expressionString, entityTypes, resultType, out notUsed);
        }

        /// <summary>
        /// Метод предназначен для перевода из формата выражения, который используется для
        /// работы внутри системы в текстовое представление, которое выводится пользователю.
        /// </summary>
        /// <param name="expressionString">Выражение однострочной строкой</param>
        /// <param name="entityTypes">Список типов, которые используются в выражении</param>
        public string ExpressionSystemToDisplay(string expressionString, EntityTypeContext entityTypes,
            ExpressionType resultType, out bool isCorrect)
        {
            isCorrect = true;
            // A null formula is shown as empty text and still reports as correct.
            if (expressionString == null)
            {
                return string.Empty;
            }

            var expression = _expressionParsing.Parse(expressionString, entityTypes, resultType,
                _expressionValidator, out isCorrect);
            // Entities are loaded before the correctness check, so this work is done even for
            // formulas that turn out to be invalid.
            LoadEntitiesOfConstantExpressions(expression, _entityManager, entityTypes.Model);

            if (!isCorrect)
            {
                return Resources.Expression_Invalid;
            }

            try
            {
                // A FormatException during display is reported as an invalid formula and not
                // rethrown.
                return expression.GetDisplayString(entityTypes, _entityManager, this, _entityIconTable);
            }
            catch (FormatException)
            {
                isCorrect = false;
                return Resources.Expression_Invalid;
            }
        }

        /// <summary>
        /// Метод предназначен для перевода из формата выражения, который используется для
        /// работы внутри системы в текстовое представление, которое выводится пользователю.
        /// </summary>
        /// <param name="expression">Выражение</param>
        /// <param name="entityTypes">Список типов, которые используются в выражении</param>
        public string ExpressionSystemToDisplay(Expression expression, EntityTypeContext entityTypes)
        {
            try
            {
                if (expression == null)
                {
                    return string.Empty;
                }
                LoadEntitiesOfConstantExpressions(expression, _entityManager, entityTypes.Model);
                return expression.GetDisplayString(entityTypes, _entityManager, this, _entityIconTable);
            }
            catch (FormatException)
            {
                return Resources.Expression_Invalid;
            }
        }

        /// <summary>
        /// Метод предназначен для перевода из формата выражения, который используется для
        /// работы внутри системы в текстовое представление, которое выводится пользователю.
        /// </summary>
        /// <param name="patternString">Выражение однострочной строкой</param>
        /// <param name="entityType">Тип, который используется в выражении</param>
        public string PatternSystemToDisplay(string patternString, EntityType entityType)
        {
            bool notUsed;
            return PatternSystemToDisplay(patternString, entityType, out notUsed);
        }

        /// <summary>
        /// Метод предназначен для перевода из формата выражения, который используется для
        /// работы внутри системы в текстовое представление, которое выводится пользователю.
        /// </summary>
        /// <param name="patternString">Выражение однострочной строкой</param>
        /// <param name="entityType">Тип, который используется в выражении</param>
        public string PatternSystemToDisplay(string patternString, EntityType entityType, out bool isCorrect)
        {
            isCorrect = true;
            try
            {
                return
                    _expressionParsing.Parse(patternString, new EntityTypeContext(entityType),
                            ExpressionType.GetStringType(entityType.Model), _expressionValidator, out isCorrect)
                        .GetDisplayString(new EntityTypeContext(entityType), _entityManager, this, _entityIconTable);
            }
            catch
            {
                isCorrect = false;
                return Resources.Pattern_Invalid;
            }
        }

        /// <summary>
        /// Replaces each constant holding an identifier with the matching entity when one is found;
        /// constants whose entity cannot be found keep the raw identifier.
        /// </summary>
        private static void LoadEntitiesOfConstantExpressions(Expression expression, IEntityManager entityManager,
            IModel model)
        {
            var constantExpressions = FilterExpressionHelper.GetAllSubexpressions(expression)
                .OfType<ConstantExpression>();
            foreach (var constantExpression in constantExpressions)
            {
                var uid = constantExpression.Value as UniqueIdentifierGuid;
                if (uid == null)
                {
                    continue;
                }
                var meUid = constantExpression.Value as ModelEntityUniqueIdentifierGuid;
                EntityType entityType = (meUid == null) ? null : meUid.EntityType;
                // When the type object is absent, it is looked up in the model by name; when the
                // name is also empty, the entity is requested with a null type.
                if (entityType == null)
                {
                    if (!string.IsNullOrEmpty(meUid?.EntityTypeName))
                    {
                        entityType = model.GetEntityType(meUid.EntityTypeName);
                    }
                }

                var entity = entityManager.GetEntity(uid, entityType);
                if (entity != null)
                {
                    constantExpression.ChangeValue(entity);
                }
            }
        }
    }
}
