using System;
using System.Collections.Generic;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;
using Dalritor.Core.QueryBuilder.Data;
using Dalritor.Core.QueryBuilder.Interfaces;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers
{
    /// <summary>
    /// Обертка для константного выражения, которое содержит поле типа Icon.
    /// </summary>
    public class IconConstWrapper : IConstantExpressionWrapper
    {
        /// <summary>
        /// Идентификатор иконки.
        /// </summary>
        public int IconId { get; set; }

        #region IConstantExpressionWrapper Members

        /// <summary>
        /// Возвращает выражение содержащее тип значения данного выражения-константы.
        /// </summary>
        /// <param name="model">Модель в котором доступны используемые типы.</param>
        /// <returns>Возвращает выражение-тип.</returns>
        public ExpressionType GetEntityType(IModel model)
        {
            // Every icon constant has the same expression type, whatever IconId holds.
            return ExpressionType.GetIconType(model);
        }

        /// <summary>
        /// Возвращает тип константы.
        /// </summary>
        /// <returns>Тип константы.</returns>
        public Type GetConstantType()
        {
            return typeof(IEntityIcon);
        }

        /// <summary>
        /// Возвращает значение константного выражения.
        /// </summary>
        /// <param name="manager">Менеджер сущностей</param>
        /// <param name="model">Модель в котором доступны используемые типы.</param>
        /// <param name="table">Таблица с информацией об иконках</param>
        /// <returns>Возвращает значение константного выражения.</returns>
        public object GetValue(IEntityManager manager, IModel model, IEntityIconTable table)
        {
            // Looks the icon up in the supplied table, so the same IconId can give different
            // objects with different tables, or null when it is absent.
            return table.GetIconById(IconId);
        }

        /// <summary>
        /// Возвращает объект, который представляет значение константного выражения для SQL.
        /// </summary>
        /// <returns>Возвращает значение константного выражения для SQL.</returns>
        public SqlStatement GetSqlValue()
		{
		    // SQL receives the raw integer id; it does not check that the icon exists, which is
		    // left to Validate.
		    return new SqlConstant(IconId);
		}

        /// <summary>
        /// Выполняет валидацию константного выражения.
        /// </summary>
        /// <param name="result">Список ошибок при разборе выражения.</param>
        /// <param name="entityManager">Менеджер сущностей.</param>
        /// <param name="typeContextModel">Модель в котором доступны используемые типы.</param>
        /// <param name="entityIconTable">Таблица с информацией об иконках.</param>
        /// <param name="position">Позиция константового выражения.</param>
        public void Validate(List<ExpressionError> result, IEntityManager entityManager, IModel typeContextModel, IEntityIconTable entityIconTable, Position position)
        {
            // An id missing from the icon table adds a semantic error and does not throw; zero or
            // negative ids are treated like any other id.
            if (entityIconTable.GetIconById(IconId) == null)
			{
				result.Add(new ExpressionError(ExpressionErrorSource.Semantic,
					"Для ConstantExpression  указана несуществующия иконка", position, ValidationResultLevel.Error));
			}
        }

        #endregion

        /// <summary>
        /// Возвращает строковое представление выражения.
        /// </summary>
        /// <returns>Возвращает строковое представление выражения.</returns>
        public override string ToString()
        {
            return IconId.ToString();
        }
    }
}
