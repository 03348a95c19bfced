using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Рассчётное суммарное значение наработки по её типу, с учетом всех нюансов для заданной даты; не сохраняется в БД.
    /// </summary>
    public interface ICalculatedCounterTotalValue : ICounterTotalValue, IUniqueIdentifiable
    {
        /// <summary>
        /// Проактный ресурс для СНЭ
        /// </summary>
        IValue RemainderSne { get; }

        /// <summary>
        /// Проактный ресурс для ППР
        /// </summary>
        IValue RemainderPpr { get; }

        /// <summary>
        /// Проактный ресурс для ГУ
        /// </summary>
        IValue RemainderGuarantee { get; }

        /// <summary>
        /// Сдача, по непосредственному РЛЭ которой была произведена наработка, ресурс, ЖЦ
        /// </summary>
        IFlight Flight { get; }

        /// <summary>
        /// Assigned-life limit that applies when the value was calculated.
        /// </summary>
        IResource ResourceAssigned { get; }

        /// <summary>
        /// Limit before the first repair that applies.
        /// </summary>
        IResource ResourceBeforeFirstRepair { get; }

        /// <summary>
        /// Limit between repairs that applies.
        /// </summary>
        IResource ResourceBetweenRepair { get; }

        /// <summary>
        /// Guarantee limit that applies.
        /// </summary>
        IResource ResourceGuarantee { get; }

        /// <summary>
        /// Наработка с начала эксплуатации по данному типу наработки, она не называется total (т.е. полной или суммарной), чтоб её не смешивали; остаётся доступной для просмотра в окне расчётной наработки     
        /// </summary>
        IValue Increment { get; }

    }

}
