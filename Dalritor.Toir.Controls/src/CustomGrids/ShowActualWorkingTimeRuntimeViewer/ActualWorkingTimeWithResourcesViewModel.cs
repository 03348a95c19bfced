using Dalritor.Toir.Entities.Models.ShowActualWorkingTime;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.CustomGrids.ShowActualWorkingTimeRuntimeViewer
{
    /// <summary>
    /// Вью модель актуальных данных об отработанном времени с ресурсами списка.
    /// </summary>
    public class ActualWorkingTimeWithResourcesViewModel : ViewModelBase
    {
        /// <summary>
        /// All display strings are read through from this model on each access; nothing is cached,
        /// so the model must stay non-null for the lifetime of the row.
        /// </summary>
        private readonly ActualWorkingTimeModel _model;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public ActualWorkingTimeWithResourcesViewModel(ActualWorkingTimeModel model)
        {
            // A null model is accepted here but makes every property getter throw on first
            // binding.
            _model = model;
        }

        /// <summary>
        /// Наименование.
        /// </summary>
        public string Name => _model.Name;

        /// <summary>
        /// Ресурс, с которого закреплён АиКИ.
        /// </summary>
        public string AssignedResourceString => _model.AssignedResource;

        /// <summary>
        /// Строка, содержащая ресурсы до первого ремонта и между ремонтами.
        /// </summary>
        public string BeforeFirstOrBetweenRepairResourceString => _model.BeforeFirstRepairOrBetweenRepairResource;

        /// <summary>
        /// Ресурс гарантии.
        /// </summary>
        public string GuaranteeResourceString => _model.GuaranteeResource;

        /// <summary>
        /// Общий ресурс СНЭ за смену.
        /// </summary>
        public string TotalSneString => _model.TotalSne;

        /// <summary>
        /// Общий ресурс ППР за смену.
        /// </summary>
        public string TotalPprString => _model.TotalPpr;

        /// <summary>
        /// Общий ресурс гарантии за смену.
        /// </summary>
        public string TotalGuaranteeString => _model.TotalGuarantee;

        /// <summary>
        /// Остаток СНЭ до назначения ППР и ТО.
        /// </summary>
        public string RemainingSneString => _model.RemainingSne;

        /// <summary>
        /// Остаток ППР до назначения ТО и ТР.
        /// </summary>
        public string RemainingPprString => _model.RemainingPpr;

        /// <summary>
        /// Остаток ресурса гарантии.
        /// </summary>
        public string RemainingGuaranteeString => _model.RemainingGuarantee;
    }
}
