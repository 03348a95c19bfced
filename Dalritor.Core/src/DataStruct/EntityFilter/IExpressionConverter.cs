using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Turns expressions and string patterns from their stored system form into display text.
    /// </summary>
    public interface IExpressionConverter
    {
        /// <summary>
        /// Конвертация выражения из системного представления в отображаемое,
        /// и проверка на корректность преобразования
        /// </summary>
        /// <param name="expressionString">Входные данные</param>
        /// <returns>Отображаемые данные</returns>
        string ExpressionSystemToDisplay(string expressionString, EntityTypeContext entityTypes, ExpressionType resultType);

        /// <summary>
        /// Конвертация выражения из системного представления в отображаемое,
        /// и проверка на корректность преобразования
        /// </summary>
        /// <param name="expressionString">Входные данные</param>
        /// <param name="isCorrect">Результат проверки конвертации</param>
        /// <returns>Отображаемые данные</returns>
        string ExpressionSystemToDisplay(string expressionString, EntityTypeContext entityTypes,
                                                  ExpressionType resultType, out bool isCorrect);

        /// <summary>
        /// Преобразование выражения в строку из отображаемого свойства
        /// </summary>
        /// <param name="expression">Выражение для анализа</param>
        /// <returns>Строка</returns>
        string ExpressionSystemToDisplay(Expression expression, EntityTypeContext entityTypes);

        /// <summary>
        /// Конвертация шаблона строки из системного представления в отображаемое,
        /// и проверка на корректность преобразования
        /// </summary>
        /// <param name="patternString">Входные данные</param>
        /// <returns>Отображаемые данные</returns>
        string PatternSystemToDisplay(string patternString, EntityType entityType);

        /// <summary>
        /// Конвертация шаблона строки из системного представления в отображаемое,
        /// и проверка на корректность преобразования
        /// </summary>
        /// <param name="patternString">Входные данные</param>
        /// <param name="isCorrect">Результат проверки конвертации</param>
        /// <returns>Отображаемые данные</returns>
        string PatternSystemToDisplay(string patternString, EntityType entityType, out bool isCorrect);
    }
}
