using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.CertificateDeliverCustomDb.Data2
{
    /// <summary>Перемещение детали ВС</summary>
    internal class Deliver2MovementHistory
    {
        /// <summary>Дата перемещения</summary>
        public DateTime MovementDate { get; set; }

        /// <summary>Новый родитель детали ВС</summary>
        public Deliver2Detail NewParent { get; set; }

        /// <summary>Деталь ВС</summary>
        public Deliver2Detail Detail { get; set; }

        /// <summary>Позиция детали в стандарте</summary>
        public IStandardPlacement PlacementInStandardStructure { get; set; }
    }
}
