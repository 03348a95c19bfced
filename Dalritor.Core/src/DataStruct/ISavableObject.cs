using Dalritor.Core.DataStruct.Activities;

namespace Dalritor.Core.DataStruct
{
    /// <summary>
    /// Объект способен выполнять настройки до и после сохранения
    /// </summary>
    public interface ISavableObject
    {
        /// <summary>
        /// Запускается перед сохранением объекта в хранилище.
        /// </summary>
        void OnBeforeSave();

        /// <summary>
        /// Запускается после сохранением объекта в хранилище.
        /// </summary>
        void OnAfterSave(EntityManagerActivityType activityType);
    }
}
