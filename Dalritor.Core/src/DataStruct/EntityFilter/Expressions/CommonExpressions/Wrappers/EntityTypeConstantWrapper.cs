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
    /// Обертка для типа сущности в константном выражении.
    /// </summary>
    public class EntityTypeConstantWrapper : IConstantExpressionWrapper
    {
        /// <summary>
        /// Имя типа сущностей, который являяется параметром константы.
        /// </summary>
        public string EntityTypeName { get; set; }

        #region IConstantExpressionWrapper Members

        /// <summary>
        /// Возвращает выражение содержащее тип значения данного выражения-константы.
        /// </summary>
        /// <param name="model">Модель в котором доступны используемые типы.</param>
        /// <returns>Возвращает выражение-тип.</returns>
        public ExpressionType GetEntityType(IModel model)
        {
            // Resolves the stored name against the given model each time, so the result follows
            // that model; an unknown name does not throw here.
            var valType = model.GetEntityType(EntityTypeName);
            if (valType != null)
            {
                // A known type yields a data-entity type wrapping that specific entity type.
                return ExpressionType.DataEntityType(ExpressionType.EntityType(valType));
            }
            // An unknown name still yields a data-entity type, but with an empty inner type, so
            // type checking can continue and Validate reports the error.
            return ExpressionType.DataEntityType(ExpressionType.Empty());
        }

        /// <summary>
        /// Возвращает тип константы.
        /// </summary>
        /// <returns>Тип константы.</returns>
        public Type GetConstantType()
        {
            return typeof(EntityType);
        }

        /// <summary>
        /// Возвращает значение константного выражения.
        /// </summary>
        /// <param name="manager">Менеджер сущностей.</param>
        /// <param name="model">Модель в котором доступны используемые типы.</param>
        /// <param name="table">Таблица с информацией об иконках.</param>
        /// <returns>Возвращает значение константного выражения.</returns>
        public object GetValue(IEntityManager manager, IModel model, IEntityIconTable table)
        {
            // Returns null when the name is not found in the model; Validate is where that case
            // turns into an error.
            return model.GetEntityType(EntityTypeName);
        }

        /// <summary>
        /// Возвращает объект, который представляет значение константного выражения для SQL.
        /// </summary>
        /// <returns>Возвращает значение константного выражения для SQL.</returns>
        public SqlStatement GetSqlValue()
        {
            // SQL gets the type name itself, not the type's Id, so the generated SQL compares
            // against names and does not consult the model.
            return new SqlConstant(EntityTypeName);
        }

        /// <summary>
        /// Выполняет валидацию константного выражения.
        /// </summary>
        /// <param name="result">Список ошибок при разборе выражения.</param>
        /// <param name="entityManager">Менеджер сущностей.</param>
        /// <param name="model">Модель в котором доступны используемые типы.</param>
        /// <param name="entityIconTable">Таблица с информацией об иконках.</param>
        /// <param name="position">Позиция константового выражения.</param>
        public void Validate(List<ExpressionError> result, IEntityManager entityManager, IModel model, IEntityIconTable entityIconTable, Position position)
        {
            // The only check is that the name resolves in the model; an empty or null name is
            // reported the same way as an unknown one.
            if (model.GetEntityType(EntityTypeName) == null)
			{
			    result.Add(new ExpressionError(ExpressionErrorSource.Semantic, 
					"Для ConstantExpression  указан несуществующий тип сущностей", position, ValidationResultLevel.Error));			
			}
        }

        #endregion

        /// <summary>
        /// Возвращает строковое представление выражения.
        /// </summary>
        /// <returns>Возвращает строковое представление выражения.</returns>
        public override string ToString()
        {
            return EntityTypeName;
        }
    }
}
