namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Интерфейс определяет свойства доступные для сущности. В интерфейсе можно не указывать имя свойства, это будет зафиксировано в EntityPropertyInfo.
    /// </summary>
    public interface IProperty
    {
        /// <summary>
        /// Путь, используемый при обращении к свойству через индексатор
        /// </summary>
        string Path { get; }
        /// <summary>
        /// The name shown to the user, as opposed to Path.
        /// </summary>
        string Caption { get; }
        

        /// <summary>
        /// Возвращает значение из экземпляра указанного объекта
        /// </summary>
        object GetValue(IEntity entity);
    }
}
