using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    /// <summary>
    /// Контекст работы вычислителя выражений.
    /// </summary>
    public class ExpressionContext
    {
        /// <summary>
        /// Модель работы вычислителя выражений.
        /// </summary>
        public IModel Model { get; set; }

        /// <summary>
        /// Объект, который вычислят выражения.
        /// </summary>
        public IExpressionEvaluator ExpressionEvaluator { get; }

        /// <summary>
        /// Сервис работы с сущностями.
        /// </summary>
        public IEntityManager EntityManager { get; }

        /// <summary>
        /// Text of the error.
        /// </summary>
        public string ErrorMessage { get; internal set; }

        /// <summary>
        /// Have the any errors.
        /// </summary>
        public bool IsCorrect => string.IsNullOrEmpty(ErrorMessage);

        /// <summary>
        /// Leaves ContainerEntities and PropertyInfo null; use the longer constructor when the
        /// visitor needs them.
        /// </summary>
        public ExpressionContext(IModel model, IExpressionEvaluator expressionEvaluator, IEntityManager entityManager)
        {
            Model = model;
            ExpressionEvaluator = expressionEvaluator;
            EntityManager = entityManager;
        }

        public ExpressionContext(IModel model, EntityContext containerEntities, IExpressionEvaluator expressionEvaluator, 
                IEntityManager entityManager, IRuntimePropertyInfo propertyInfo = null)
            : this(model, expressionEvaluator, entityManager)
        {
            ContainerEntities = containerEntities;
            PropertyInfo = propertyInfo;
        }

        /// <summary>
        /// Copied from the matching Evaluate argument and only read by the evaluator visitor.
        /// </summary>
        public bool RegeneratePatternStaticTokens { get; set; }

        /// <summary>
        /// Тип текущей сущности.
        /// </summary>
        public EntityType EntityType => Entity?.EntityType;
               
        /// <summary>
        /// Текущая сущность.
        /// </summary>
        public IEntity Entity { get; set; }

        /// <summary>
        /// Контекст вычисления выражения.
        /// </summary>
        public EntityContext ContainerEntities { get; }

        /// <summary>
        /// Описание свойства, в котором хранится вычисляемое выражение.
        /// </summary>
        public IRuntimePropertyInfo PropertyInfo { get; }
    }
}
