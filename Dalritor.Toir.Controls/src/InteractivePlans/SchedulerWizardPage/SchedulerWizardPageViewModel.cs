using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InteractivePlans.SchedulerWizardPage
{
    /// <summary>
    /// Базовый класс модели представления страницы мастера диаграммы плана
    /// </summary>
    public class SchedulerWizardPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Признак того, что мастер диаграммы может перейти к следующему шагу
        /// </summary>
        public virtual bool CanMoveForward => true;

        /// <summary>
        /// Признак того, что мастер диаграммы может вернуться к предыдущему шагу
        /// </summary>
        public virtual bool CanMoveBack => true;

        /// <summary>
        /// Заголовок страницы мастера диаграммы
        /// </summary>
        public virtual string Title => string.Empty;
    }
}
