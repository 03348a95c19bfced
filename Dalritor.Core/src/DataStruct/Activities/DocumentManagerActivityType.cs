namespace Dalritor.Core.DataStruct.Activities
{
    /// <summary>
    /// Тип активности для менеджера документов
    /// </summary>
    public enum DocumentManagerActivityType
    {
        /// <summary>
        /// Загрузка нового документа
        /// </summary>
        Add,
        /// <summary>
        /// Редактирование существующего документа
        /// </summary>
        Edit,
        /// <summary>
        /// Перенос документа в корзину
        /// </summary>
        Delete,
        /// <summary>
        /// Скачивание файла документа
        /// </summary>
        Upload,
        /// <summary>
        /// Открытие документа по факту его чтения
        /// </summary>
        Open,
        /// <summary>
        /// Добавление документа через генератор документов
        /// </summary>
        AddFromGeneration,
        /// <summary>
        /// Печать документа
        /// </summary>
        Print,
        // The names below are the ones the clients use for the members above.
        OpenDocument = Open,
        UpdateDocument = Edit,
        DocumentRemoved = Delete,
        DocumentDownload = Open
    }
}
