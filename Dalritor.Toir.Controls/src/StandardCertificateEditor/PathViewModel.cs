using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Controls.StandardCertificateEditor
{
    /// <summary>
    /// Модель представления пути
    /// </summary>
    internal class PathViewModel
    {
        /// <summary>
        /// Объект
        /// </summary>
        private readonly IncludedInToirObjectStructure _placement;

        /// <summary>
        /// тип модификации
        /// </summary>
        private readonly StandardAircraftModification _aircraftModification;

        /// <summary>
        /// Конструктор модели представления пути
        /// </summary>
        /// <param name="aircraftModification">тип модификации</param>
        /// <param name="placement">Элемент</param>
        public PathViewModel(StandardAircraftModification aircraftModification, IncludedInToirObjectStructure placement)
        {
            // Both arguments may be null: a null placement is shown as "планер" and a null
            // modification as an empty string.
            _aircraftModification = aircraftModification;
            _placement = placement;
        }

        /// <summary>
        /// Строковое представление записи в таблице
        /// </summary>
        public string StringPresentation => ToString();

        /// <summary>
        /// Ссылка на размещение
        /// </summary>
        public IncludedInToirObjectStructure Placement => _placement;

        /// <summary>
        /// Строковое представление входящего размещения
        /// </summary>
        public string PlacementString => _placement == null
            ? "планер"
            : _placement.ToString();


        /// <summary>
        /// Тип модификации
        /// </summary>
        public StandardAircraftModification AircraftModification => _aircraftModification;

        /// <summary>
        /// Строковое представление типа модификации
        /// </summary>
        public string AircraftModificationString => _aircraftModification == null
            ? ""
            : _aircraftModification.ToString();

        /// <summary>
        /// The row text is the placement alone; the modification is exposed separately and takes no
        /// part in the string.
        /// </summary>
        public override string ToString()
        {
            return PlacementString;
        }

        /// <summary>
        /// Модель представления установлена неправильно
        /// </summary>
        public bool HasError { get; set; }
    }
}
