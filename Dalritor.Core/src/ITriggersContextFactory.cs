namespace Dalritor.Core
{
    /// <summary>
    /// Создает новый контекст триггеров на каждый вызов; вызывающий освобождает его.
    /// </summary>
    public interface ITriggersContextFactory
    {
        ITriggersContext CreateContext();
    }
}
