using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Деталь ВС</summary>
    internal class Deliver2Detail : IDetail
    {
        /// <summary>Идентификатор детали</summary>
        private IUniqueIdentifier _uid;

        /// <summary>Идентификатор детали</summary>
        public Guid Guid { get; private set; }

        /// <summary>Идентификатор детали</summary>
        public IUniqueIdentifier Uid
        {
            // Guid is never set on its own, so it keeps its default until Uid is assigned.
            get { return _uid; }
            // Setting Uid also refreshes Guid, so the two always stay in step; Guid has a private
            // setter and changes only through this path.
            set { _uid = value; Guid = UniqueIdentifierHelper.GetGuid(value); }
        }

        /// <summary>Наименование детали</summary>
        public string Name { get; set; }

        /// <summary>Стандартная деталь</summary>
        public Deliver2StandardDetail StandardDetail { get; set; }

        /// <summary>Стандартная деталь</summary>
        IStandardDetail IDetail.StandardDetail
        { get { return StandardDetail; } }

        /// <summary>Количество съёмов детали</summary>
        public Int32 RepairNumber { get; set; }

        /// <summary>Дата установки изделия</summary>
        public DateTime? ServiceStartDate { get; set; }

        /// <summary>Дата производства изделия</summary>
        public DateTime? ProductionDate { get; set; }

        /// <summary>Дата поставки-установки детали ВС</summary>
        public DateTime? GuaranteeStartDate { get; set; }

        /// <summary>Дата последнего ремонта</summary>
        public DateTime? LastRepairDate { get; set; }

        /// <summary>Признак что деталь относится к самолету</summary>
        public bool IsAircraft { get { throw new InvalidOperationException(); } }

        /// <summary>Деталь-родитель</summary>
        public IDetail Parent { get { throw new InvalidOperationException(); } }
    }
}
