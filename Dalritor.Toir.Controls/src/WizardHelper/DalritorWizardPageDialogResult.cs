namespace Dalritor.Toir.Controls.WizardHelper
{
    /// <summary>
    /// Определяет - перейти ли на следующую страницу или нет
    /// </summary>
    public enum DalritorWizardPageDialogResult
    {
        /// <summary>
        /// остануться на текущей странице
        /// </summary>
        Abort,
        /// <summary>
        /// перейти вперед к следующей странице
        /// </summary>
        GoForward,
        /// <summary>
        /// перейти на шаг назад
        /// </summary>
        GoBack,
        /// <summary>
        /// закрыть Wizard
        /// </summary>
        Cancel,
        /// <summary>
        /// закончить Wizard
        /// </summary>
        Finish
    }
}
