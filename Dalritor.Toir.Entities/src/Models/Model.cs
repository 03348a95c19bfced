using Dalritor.Core.Common;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Models
{
    /// <summary>
    /// Отображения групп рейсов.
    /// </summary>
   public static class FlightGroups
    {
        #region Константы друзья:
        /// <summary>
        /// Имя группы рейса, соответствующей будущему рейсу.
        /// </summary>
        public const string FUTURE_GROUP_NAME = "1_Future";
        /// <summary>
        /// Имя группы рейса, соответствующей текущему рейсу.
        /// </summary>
        public const string PRESENT_GROUP_NAME = "2_Present";
        /// <summary>
        /// Имя группы рейса, соответствующей прошлому рейсу.
        /// </summary>
        public const string PAST_GROUP_NAME = "3_Past"; 
        #endregion

        #region Свойства друзья:
        /// <summary>
        /// БИБЛИОТЕКА. Получает хранима библиотеку с групповыми именами рейсов.
        /// </summary>
        /// <value>The items.</value>
        public static object Items
        {
            // Keys are the group name constants and values are the display captions. Change a
            // constant and this table together so every group still has a caption.
            get
            {
                // Each read builds a new dictionary, so one caller's changes never show up in
                // another's copy. The result is typed as object, so callers must cast it to
                // Dictionary<string, string> to read entries. The digit prefixes on the keys make
                // an ordinal sort of the keys give future, present, past, in that order.
                return new Dictionary<string, string>()
                {
                    { FUTURE_GROUP_NAME ,"Будущие рейсы"},
                    { PRESENT_GROUP_NAME, "Текущие рейсы" },
                    { PAST_GROUP_NAME,"Прошлые рейсы"}
                };
            }
        } 
        #endregion
    }

    /// <summary>
    /// Модель представления информации о наработках объекта и его текущих суммарных наработках.
    /// </summary>
   public class HistoricalWorkingTimeModel
    {
        #region Поля приватные для чтения:
        /// <summary>
        /// Хранит счётчики объекта.
        /// </summary>
        private readonly IEnumerable<ICounter> _counters;

        /// <summary>
        /// Расчитанные рассчитанные суммарные наработки объекта.
        /// </summary>
        private readonly IEnumerable<ICalculatedCounterTotalValue> _totalValues;
        #endregion

        #region Конструктор друзья:

        /// <summary>
        /// Инициализирует экземпляр класса <see cref="HistoricalWorkingTimeModel"/> заданными значениями.
        /// </summary>
        /// <param name="counters">Счётчики.</param>
        /// <param name="totalValues">Значения суммарных наработок.</param>
        public HistoricalWorkingTimeModel(IEnumerable<ICounter> counters, IEnumerable<ICalculatedCounterTotalValue> totalValues)
        {
            // The given sequences are stored as they are, with no copy and no null check. A null
            // argument comes back as null from the property. A lazy query here runs again on every
            // enumeration of Counters or TotalValues.
            _counters = counters;
            // Nothing ties the totals to the counters. Any matching between the two sequences has
            // to be done by whoever reads them.
            _totalValues = totalValues;
        }
        #endregion

        #region Cвойства друзья только для чтения:
        /// <summary>
        /// Получает счётчики объекта.
        /// </summary>
        public IEnumerable<ICounter> Counters => _counters;

        /// <summary>
        /// Получает значения расчитанных суммарных наработок объекта.
        /// </summary>
        public IEnumerable<ICalculatedCounterTotalValue> TotalValues => _totalValues; 
        #endregion
    }

    /// <summary>
    /// Модель для работы модального отображения редактирования справки.
    /// </summary>
    public class CertificateEditorModel
    {
        #region Cвойства паблик:
        /// <summary>
        ///  Получает или задаёт список рейсов у самолёта.
        /// </summary>
        public List<FlightModel> PresentFlights { get; set; }

        /// <summary>
        /// Получает или задает флаг выдано для загрузки справки.
        /// </summary>
        public bool? IsDelivered { get; set; }

        /// <summary>
        /// Получает или задает минимальную дату создания справки.
        /// </summary>
        public DateTime MinDate { get; set; }

        /// <summary>
        /// Получает или задает uid типовой справки.
        /// </summary>
        public IUniqueIdentifier StandardCertificateUid { get; set; }

        /// <summary>
        /// Получает или задает uid конструктива.
        /// </summary>
        public IUniqueIdentifier AircraftUid { get; set; }

        /// <summary>
        /// Получает или задает uid справки.
        /// </summary>
        public IUniqueIdentifier Uid { get; set; }
        #endregion

    }

    /// <summary>
    /// Модель представления полей справки.
    /// </summary>
    public class FieldModel
    {
        #region Cвойства паблик:
        /// <summary>
        /// Получает или задает uid справки.
        /// </summary>
        public IUniqueIdentifier Uid { get; set; }

        /// <summary>
        /// Получает или задает значение.
        /// </summary>
        public decimal? Value { get; set; }

        /// <summary>
        /// Получает или задает типовое поле.
        /// </summary>
        public PoleTipovojSpravki StandartField { get; set; }

        /// <summary>
        /// Получает или задает полет.
        /// </summary>
        public Rejs Flight { get; set; }
        #endregion
    }

    /// <summary>
    /// Модель представления полетов для модального отображениия редактирования справки.
    /// </summary>
    public class FlightModel
    {
        #region Cвойства паблик:
        /// <summary>
        /// Получает или задает полет.
        /// </summary>
        public Rejs Flight { get; set; }

        /// <summary>
        /// Получает или ставит дату создания справки.
        /// </summary>
        public DateTime StartDateTime { get; set; }

        /// <summary>
        /// Получает или задаёт поля справки для полёта.
        /// </summary>
        public IEnumerable<FieldModel> Fields { get; set; }
        #endregion
    }

    /// <summary>
    /// Представляет собой путь наследования ресурсов для заданных типовых объектов данных.
    /// </summary>
    /// <seealso cref="IResourcesForInheritancePath{TStandardToirObject}" />
    public class ResourcesForStandardToirObjectInheritancePath : IResourcesForInheritancePath<BaseStandardToirObject>
    {
        #region Конструкторы паблик:
        /// <summary>
        ///  Выполняет инициализацию экземпляра класса.
        /// </summary>
        /// <param name="resources">Набор ресурсов, доступных для наследования.</param>
        /// <param name="path">Типовые объекты данных, в порядке их иерархическной последовательности (наследования).</param>
        public ResourcesForStandardToirObjectInheritancePath(IEnumerable<IResourceWithDateInterval> resources, IEnumerable<BaseStandardToirObject> path)
        {
            // The resources are kept by reference with no null check or copy, so later changes to
            // a passed collection show through this property.
            Resources = resources;
            // The order of the path carries meaning, because it is the inheritance order of the
            // standard objects. Callers must pass it already ordered, since it is kept as given
            // and never sorted here.
            Path = path;
        }

        #endregion

        #region Cвойства паблик:
        /// <summary>
        /// Набор ресурсов, доступных для наследования.
        /// </summary>
        public IEnumerable<IResourceWithDateInterval> Resources { get; }

        /// <summary>
        /// Типовые объекты данных, в порядке их иерархическной последовательности (наследования).
        /// </summary>
        public IEnumerable<BaseStandardToirObject> Path { get; }
        #endregion
    }
}
