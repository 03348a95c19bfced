namespace Dalritor.Wpf.Controls.ModalDialog
{
    using System.Windows.Input;
    using Dalritor.Core.Components;
    using Dalritor.Wpf.Controls.Core;

    /// <summary>
    /// Информация для отображения кнопки в ModalDialog.
    /// </summary>
    public class ButtonViewModel : ViewModelBase
    {
        /// <summary>
        /// Признак активности.
        /// </summary>
        private bool _isEnabled = true;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ButtonViewModel(string text,
                               ICommand command,
                               DalritorDialogResult dialogResult,
                               bool isDefault = false,
                               bool isCancel = false)
        {
            Text              = text;
            Command           = command;
            DialogResult      = dialogResult;
            IsDefault         = isDefault;
            IsCancel          = isCancel;
        }

        /// <summary>
        /// Текст на кнопке.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Команда при нажатии на кнопку.
        /// </summary>
        public ICommand Command { get; set; }

        /// <summary>
        /// Признак, что кнопка является кнопкой по-умолчанию.
        /// </summary>
        public bool IsDefault { get; set; }

        /// <summary>
        /// Признак, что кнопка является кнопкой отмены.
        /// </summary>
        public bool IsCancel { get; set; }

        /// <summary>
        /// Признак активности.
        /// </summary>
        public bool IsEnabled
        {
            // Only IsEnabled raises change notification, so the button's enabled state can change
            // while it is shown; the other properties are expected to be set before binding.
            get { return _isEnabled; }

            set { SetPropertyValue(ref _isEnabled, value); }
        }

        /// <summary>
        /// Требуется ли сохранение.
        /// </summary>
        public bool CausesSave { get; set; }

        /// <summary>
        /// Результат диалога.
        /// </summary>
        public DalritorDialogResult DialogResult { get; set; }
    }
}
