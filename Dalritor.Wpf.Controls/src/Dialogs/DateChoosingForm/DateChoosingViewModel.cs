/*
 * Bindable state for the date-choosing dialog: icon, title, label text, whether an empty date may
 * be entered, the text shown for an empty date, and the chosen nullable date. Each setter passes
 * its own property name to SetPropertyValue from ViewModelBase.
 */
using System;
using System.Windows.Media;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Dialogs.DateChoosingForm
{
    public class DateChoosingViewModel : ViewModelBase
    {
        public DateChoosingViewModel()
        {
            // Starts with an empty BitmapImage rather than null, so Icon has a value until a
            // caller replaces it.
            _icon = new System.Windows.Media.Imaging.BitmapImage();
            // Default text for an empty date; callers can override it through NullValueText.
            _nullValueText = "Не указана";
        }

        private ImageSource _icon;
        private string _title;
        private string _lableText;
        private bool _allowNullInput;
        private string _nullValueText;
        /// <summary>
        /// Null means no date chosen. This only makes sense to the view when AllowNullInput is
        /// true.
        /// </summary>
        private DateTime? _chosenDate;

        public ImageSource Icon
        {
            get => _icon;
            set => SetPropertyValue(ref _icon, value, nameof(Icon));
        }

        public string Title
        {
            get => _title;
            set => SetPropertyValue(ref _title, value, nameof(Title));
        }

        public string LableText
        {
            get => _lableText;
            set => SetPropertyValue(ref _lableText, value, nameof(LableText));
        }

        public bool AllowNullInput
        {
            get => _allowNullInput;
            set => SetPropertyValue(ref _allowNullInput, value, nameof(AllowNullInput));
        }

        public string NullValueText
        {
            get => _nullValueText;
            set => SetPropertyValue(ref _nullValueText, value, nameof(NullValueText));
        }

        public DateTime? ChosenDate
        {
            get => _chosenDate;
            set => SetPropertyValue(ref _chosenDate, value, nameof(ChosenDate));
        }
    }
}
