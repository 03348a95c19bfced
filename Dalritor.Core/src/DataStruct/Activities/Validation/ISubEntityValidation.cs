namespace Dalritor.Core.DataStruct.Activities.Validation
{
    /// <summary>
    /// Обеспечивает выполнение проверок сущности-владельца при изменении встроенной сущности
    /// </summary>
    public interface ISubEntityValidation
    {
        /// <summary>
        /// Возвращает сущность, обеспечивающую выполнение проверок   
        /// </summary>
        IEntity Owner { get; }
    }
}
