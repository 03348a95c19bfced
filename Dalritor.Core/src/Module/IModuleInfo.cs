namespace Dalritor.Core.Module
{
    /// <summary>
    /// Интерфейс описывающих модуль данных
    /// </summary>
    public interface IModuleInfo
    {
        string Title { get; }

        /// <summary>
        /// Name is the identifier; Title is the display text.
        /// </summary>
        string Name { get; }
    }
}
