namespace Dalritor.Wpf.Controls.Commands.Security
{
    /// <summary>
    /// Класс содержит в себе контекст команды редактирования прав.
    /// </summary>
    public class EditRightCommandContext
    {
        /// <summary>
        /// Редактируемый объект.
        /// </summary>
        public object Context { get; set; }
    }
}
