/*
 * Row data for a list of real structure elements: folder and naming text, drawing and serial
 * numbers, and PPR and SNE totals and remainders as IValue. It also carries flags marking
 * remainders that are non-positive or low in hours, counter unit and class, and the element
 * itself.
 */
using Dalritor.Core.Common;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Models.BaseElementOfRealToirObjectStructureList
{
    public class BaseElementOfRealToirObjectStructureModel
    {
        public string Folder { get; set; }

        public string NumberInFolder { get; set; }

        public string NameRus { get; set; }

        public string Placement { get; set; }

        /// <summary>
        /// Чертёжный номер
        /// </summary>
        public string DrawingNumber { get; set; }

        /// <summary>
        /// Заводской номер
        /// </summary>
        public string SerialNumber { get; set; }

        public string ParentObjectName { get; set; }

        public IValue TotalPpr { get; set; }

        public IValue TotalSne { get; set; }

        public IValue RemainderPpr { get; set; }

        /// <summary>
        /// The remainder flags are plain values set by whoever fills the model; nothing here
        /// computes them from the IValue fields.
        /// </summary>
        public bool RemainderPprIsNegativeOrZero { get; set; }

        public bool RemainderPprIsFewHours { get; set; }

        public IValue RemainderSne { get; set; }

        public bool RemainderSneIsNegativeOrZero { get; set; }

        public bool RemainderSneIsFewHours { get; set; }

        /// <summary>
        /// ЕИ ведения счётчика
        /// </summary>
        public string UnitOfMeasure { get; set; }

        /// <summary>
        /// CounterClassUid
        /// </summary>
        public IUniqueIdentifier CounterClassUid { get; set; }

        public string ClassCode { get; set; }

        /// <summary>
        /// Holds the structure element the row describes.
        /// </summary>
        public BaseElementOfRealToirObjectStructure Aiki { get; set; }
    }
}
