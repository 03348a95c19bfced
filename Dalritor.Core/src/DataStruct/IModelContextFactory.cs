namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Создает новый контекст модели на каждый вызов; вызывающий освобождает его.
    /// </summary>
    public interface IModelContextFactory
    {
        IModelContext CreateContext();
    }
}
