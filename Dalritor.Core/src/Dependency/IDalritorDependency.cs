namespace Dalritor.Core.Dependency
{
    /// <summary>
    /// Объект, использование которого в других объектах ищут поставщики зависимостей
    /// (<see cref="IDalritorDependencyProvider"/>) перед его изменением или удалением.
    /// </summary>
    public interface IDalritorDependency
    {
    }
}
