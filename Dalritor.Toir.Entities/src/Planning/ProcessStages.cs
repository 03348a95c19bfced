namespace Dalritor.Toir.Entities.Planning
{
    /// <summary>
    /// Стадия выполнения
    /// </summary>
    public static class ProcessStages
    {
        /// <summary>
        /// Не определен
        /// </summary>
        public const string NOT_SET = "Нет значения";
        /// <summary>
        /// Планирование - авто
        /// </summary>
        public const string AUTOMATIC = "Автоматический";
        /// <summary>
        /// Планирование - вручную
        /// </summary>
        public const string REQUEST = "Заявка";
        /// <summary>
        /// Выполняется
        /// </summary>
        public const string EXECUTING = "Выполняется";
        /// <summary>
        /// Завершен
        /// </summary>
        public const string COMPLETED = "Завершен";
        /// <summary>
        /// Отменен
        /// </summary>
        public const string CANCELLED = "Отменен";
    }
}
