using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Interfaces.Entity;
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Models.ResourcesAccountingCard
{
    /// <summary>
    /// Модель данных-значения ячейки карты учета ресурсов.
    /// </summary>
    public class ResourcesAccountingCardCellModel
    {
        #region Cвойства паблик:
        /// <summary>
        /// Получает или задаёт сущность счетчика для ресурса.
        /// </summary>
        public Schetchik Counter { get; set; }
        /// <summary>
        /// Получает или задаёт инкремент.
        /// </summary>
        public IValue Increment { get; set; }

        /// <summary>
        /// Получает или задаёт общую ППР.
        /// </summary>
        public IValue TotalPpr { get; set; }

        /// <summary>
        /// Получает или задаёт общую СНЭ.
        /// </summary>
        public IValue TotalSne { get; set; }

        /// <summary>
        /// Получает или задаёт остаток МРР.
        /// </summary>
        public IValue RemainderMrr { get; set; }

        /// <summary>
        /// Получает или задаёт остаток ПР.
        /// </summary>
        public IValue RemainderNr { get; set; }
        #endregion
    }

    /// <summary>
    /// Модель данных-строки карты учета ресурсов.
    /// </summary>
    public class ResourcesAccountingCardRowModel
    {
        #region Cвойства паблик:
        /// <summary>
        /// Получает или задаёт источник данных значений ячеек строки карты учета ресурсов.
        /// </summary>
        public ResourcesAccountingCardRowDataSourceEnum DataSource { get; set; }

        /// <summary>
        /// Получает или задает дату изменения строки карты учета ресурсов.
        /// <remarks>Всегда корректно, каким бы ни был источник данных значений ячеек строки карты учета ресурсов.</remarks>
        /// </summary>
        public DateTime Date { get; set; }

        /// <summary>
        /// Получает или задаёт модели данных-значений ячеек карты учета ресурсов.
        /// </summary>
        public List<ResourcesAccountingCardCellModel> Values { get; set; }
        #endregion
    }
}
