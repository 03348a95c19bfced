using Dalritor.ModelServices;

namespace Dalritor.Toir.Entities.Log
{
    /// <summary>
    /// Действия журнала рабочей сессии, под которыми записываются операции ТОиР.
    /// </summary>
    public static class LogActionNames
    {
        /// <summary>
        /// Автоматическое планирование.
        /// </summary>
        public const LogAction AUTOMATIC_PLANNING_ACTION = LogAction.ToirCustomMethod;
    }
}
