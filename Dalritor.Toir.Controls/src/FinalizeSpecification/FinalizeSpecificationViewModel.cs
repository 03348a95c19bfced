/*
 * Holds an editable end date, first filled from the object's stored value or today. On DoSave it
 * writes that date to the object and its descendants, leaving out Gsm ones, and saves them all in
 * one call. Save errors are shown in a message box rather than thrown.
 */
using System;
using System.Linq;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Core.DataStruct;


namespace Dalritor.Toir.Controls.FinalizeSpecification
{
    internal class FinalizeSpecificationViewModel : ViewModelBase
    {
        private readonly BaseRealToirObject _toirObject;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IUIEntityManager _uiEntityManager;
        private DateTime? _endDateOfSpecification;

        public FinalizeSpecificationViewModel(
            BaseRealToirObject toirObject,
            IUIApplicationService uiApplicationService,
            IUIEntityManager uiEntityManager)
        {
            // Only toirObject is checked. The two services are stored as given and are used only
            // in DoSave.
            if (toirObject == null)
                throw new ArgumentNullException("toirObject");

            _toirObject = toirObject;
            _uiApplicationService = uiApplicationService;
            _uiEntityManager = uiEntityManager;

            // Goes through the property setter so that any time part of the stored value is
            // dropped.
            EndDateOfSpecification = _toirObject.Data_okonchaniya_specifikacii ?? DateTime.Today;
        }

        /// <summary>
        ///     Закончить ведение спецификации по...
        /// </summary>
        public DateTime? EndDateOfSpecification
        {
            get { return _endDateOfSpecification; }
            // Keeps only the date part, so 15.03 14:30 becomes 15.03 00:00. Null is kept, and
            // DoSave then writes null to every object in the list.
            set { SetPropertyValue(ref _endDateOfSpecification, value != null ? value.Value.Date : (DateTime?)null, "EndDateOfSpecification"); }
        }

        /// <summary>
        ///     Объект ТОИР (агрегат, ВС, ПИ)
        /// </summary>
        public BaseRealToirObject ToirObject
        {
            get { return _toirObject; }
        }

        /// <summary>
        ///     Сохранить дату окончания ведения спецификации объекта и его составных частей в базу данных.
        /// </summary>
        public void DoSave()
        {
            // Gsm descendants are left out, so their date is neither changed nor saved. The typed
            // ToList gives a list the root object can be added to.
            var countersToSave = _toirObject.GetDescendants().Where(o => !(o is Gsm)).ToList<BaseRealToirObject>();
            // добавляем сам объект
            countersToSave.Add(_toirObject);

            foreach (var counter in countersToSave)
            {
                // Dates are changed in memory before the save, so they stay changed even if the
                // save fails.
                counter.Data_okonchaniya_specifikacii = _endDateOfSpecification;
            }

            try
            {
                _uiEntityManager.SaveEntities(countersToSave, true, false, null);
            }
            catch (Exception e)
            {
                // The exception ends here after its message is shown, so a caller of DoSave cannot
                // tell whether saving worked.
                _uiApplicationService.ShowMessage(e.Message, "Ошибка при сохранении", ButtonsType.Ok, IconType.Error, null);
            }
        }
    }
}
