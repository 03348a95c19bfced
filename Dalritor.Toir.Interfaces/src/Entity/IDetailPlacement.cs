using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Для списка монтажей SimpleDetailPlacementArray, заведомо определяющего связи исполнения монтажей одного родителя
    /// </summary>
    public interface IDetailPlacement
    {
        /// <summary>
        /// Изделие, которое устанавливается
        /// </summary>
        IDetail Detail { get; }

        /// <summary>
        /// Место установки нормативного узла определённого сдаточного вида
        /// </summary>
        IStandardPlacement StandardPlacement { get; }

        /// <summary>
        /// Родительский монтаж
        /// </summary>
        IDetailPlacement Parent { get; }

        /// <summary>
        /// Дата установки
        /// </summary>
        DateTime? InstallDate { get; }

        /// <summary>
        /// Дочерние монтажи
        /// </summary>
        IEnumerable<IDetailPlacement> Children { get; }        
    }

}
