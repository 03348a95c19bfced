namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
    using System.Windows.Media;
    using System.Windows.Media.Imaging;
    using Core.Common;
    using Core.DataStruct;
    using Dalritor.Wpf.Controls.Core;

    /// <summary>
    /// Класс для установки порядка следования свойств в части Сортировки.
    /// </summary>
    public class ReportSortViewModel : ViewModelBase
    {
        /// <summary>
        /// Переменная для очередности.
        /// </summary>
        private int _order;

        /// <summary>
        /// Переменная, определяющая стрелку вверх.
        /// </summary>
        private readonly ImageSource _upImage;

        /// <summary>
        /// Переменная, определяющая стрелку вниз.
        /// </summary>
        private readonly ImageSource _downImage;

        /// <summary>
        /// Конструктор класса.
        /// </summary>
        /// <param name="property">Свойство.</param>
        /// <param name="order">Очередность.</param>
        public ReportSortViewModel(CombinedEntityPropertyInfo property, int order)
        {
            // Order is set before the images are loaded, so the change notification for OrderImage
            // may fire while both images are still null.
            this.Property = property;
            this.Order = order;
            this._upImage = (BitmapSource)ImageResourceHelper.GetImage(@"Image/new_dalritor/up_16.png", "Dalritor.Common.Resource");
            this._downImage = (BitmapSource)ImageResourceHelper.GetImage(@"Image/new_dalritor/down_16.png", "Dalritor.Common.Resource");
        }

        public CombinedEntityPropertyInfo Property { get; }

        /// <summary>
        /// Возвращает или задает имя для свойства.
        /// </summary>
        public string Name
        {
            get
            {
                return this.Property.Caption;
            }
        }

        /// <summary>
        /// Возвращает или задает значение для очередности.
        /// </summary>
        public int Order
        {
            get
            {
                return this._order;
            }
            set
            {
                // OrderImage depends on Order, so both names are raised together to keep the arrow
                // in step.
                this.SetPropertyValue(ref this._order, value, new[] { "Order", "OrderImage" });
            }
        }

        /// <summary>
        /// Возвращает или задает Image для стрелок.
        /// </summary>
        public ImageSource OrderImage
        {
            get
            {
                // Only the value 1 shows the up arrow; every other value, including 0 or
                // negatives, shows the down arrow.
                if (this.Order == 1)
                {
                    return this._upImage;
                }

                return this._downImage;
            }
        }
    }
}
