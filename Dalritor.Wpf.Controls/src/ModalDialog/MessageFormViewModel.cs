namespace Dalritor.Wpf.Controls.ModalDialog
{
    using System.Windows.Media;
    using Dalritor.Core.Components;
    using Dalritor.Wpf.Controls.Core;

    /// <summary>
    /// Модель представления формы отображения сообщения.
    /// </summary>
    public class MessageFormViewModel : ViewModelBase
    {
        /// <summary>
        /// Источник изображения.
        /// </summary>
        private ImageSource _imageSource;

        /// <summary>
        /// Сообщение.
        /// </summary>
        private string _message;

        /// <summary>
        /// Признак отображение опции.
        /// </summary>
        private bool _optionIsVisible;

        /// <summary>
        /// Текст опции.
        /// </summary>
        private string _optionText;

        /// <summary>
        /// Признак активации опции.
        /// </summary>
        private bool _optionChecked;

        /// <summary>
        /// Дополнительная информация.
        /// </summary>
        private string _extraInfo;

        /// <summary>
        /// Источник изображения.
        /// </summary>
        public ImageSource ImageSource
        {
            get { return _imageSource; }

            private set { SetPropertyValue(ref _imageSource, value); }
        }

        /// <summary>
        /// Сообщение.
        /// </summary>
        public string Message
        {
            get { return _message; }

            set { SetPropertyValue(ref _message, value); }
        }

        /// <summary>
        /// Признак отображение опции.
        /// </summary>
        public bool OptionIsVisible
        {
            get { return _optionIsVisible; }

            set { SetPropertyValue(ref _optionIsVisible, value); }
        }

        /// <summary>
        /// Текст опции.
        /// </summary>
        public string OptionText
        {
            get { return _optionText; }

            set { SetPropertyValue(ref _optionText, value); }
        }

        /// <summary>
        /// Признак активации опции.
        /// </summary>
        public bool OptionChecked
        {
            get { return _optionChecked; }

            set { SetPropertyValue(ref _optionChecked, value); }
        }

        /// <summary>
        /// Дополнительная информация.
        /// </summary>
        public string ExtraInfo
        {
            get { return _extraInfo; }

            // The ExtraInfoVisible notification is also raised, because that property is computed
            // from ExtraInfo and has no setter of its own.
            set { SetPropertyValue(ref _extraInfo, value, "ExtraInfo", "ExtraInfoVisible"); }
        }

        /// <summary>
        /// Признак отображения дополнительной информации.
        /// </summary>
        public bool ExtraInfoVisible
        {
            // A null or empty ExtraInfo hides the extra information block.
            get { return !string.IsNullOrEmpty(ExtraInfo); }
        }

        /// <summary>
        /// Установить тип иконки.
        /// </summary>
        public void SetIcon(IconType icon)
        {
            // The icons are taken from the resources of the DevExpress v17.2 assembly, so this URI
            // has to change when that assembly version changes.
            var iconsUriPrefix = "pack://application:,,,/DevExpress.Xpf.Core.v17.2;component/Core/Window/Icons/";
            var imageSource = string.Empty;
            // For IconType values not listed here the name stays empty, and the URI then points at
            // the folder rather than an image.
            switch (icon)
            {
                case IconType.Error: imageSource       = "Error_48x48.png"; break;
                case IconType.Warning: imageSource     = "Warning_48x48.png"; break;
                case IconType.Information: imageSource = "Information_48x48.png"; break;
                case IconType.Question: imageSource    = "Question_48x48.png"; break;
            }

            var imageUri    = iconsUriPrefix + imageSource;
            // A failed conversion leaves ImageSource null instead of throwing, because of the "as"
            // cast; an invalid URI itself can still throw.
            ImageSource     = new ImageSourceConverter().ConvertFromString(imageUri) as ImageSource;
        }
    }
}
