using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Узел, изделие и т.п.
    /// </summary>    
    public interface IDetail: IDetailBase, IUniqueIdentifiable
    {
        /// <summary>
        /// Нормативный узел
        /// </summary>
        IStandardDetail StandardDetail { get; }

        /// <summary>
        /// Номер ремонта
        /// </summary>
        int RepairNumber { get; }
        
        /// <summary>
        /// Дата начала эксплуатации
        /// </summary>
        DateTime? ServiceStartDate { get; }

        /// <summary>
        /// Дата изготовления
        /// </summary>
        DateTime? ProductionDate { get; }

        /// <summary>
        /// Дата начала срока гарантии
        /// </summary>
        DateTime? GuaranteeStartDate { get; }      

        /// <summary>
        /// Дата последнего ремонта
        /// </summary>
        DateTime? LastRepairDate { get; }

        /// <summary>
        /// Marks an aircraft, the kind of detail flights and certificates target.
        /// </summary>
        bool IsAircraft { get; }

        /// <summary>
        /// Родительский узел, к которому присоединён текущий узел
        /// </summary>
        IDetail Parent { get;}
    }

}
