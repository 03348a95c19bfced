using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Models.CertificateListViewer
{
    /// <summary>
    /// Модель данных представленяет данные справки.
    /// </summary>
    public class CertificateModel
    {
        #region Конструкторы паблик:
        /// <summary>
        /// Инициализирует экземпляр класса <see cref="CertificateModel"/>.
        /// </summary>
        public CertificateModel() => FieldsTotals = new Dictionary<PoleTipovojSpravki, IValue>();
        #endregion

        #region Cвойства паблик:
        /// <summary>
        /// Получает или задает сущность справки.
        /// </summary>
        public Spravka Entity { get; set; }

        /// <summary>
        /// Получает нагруженные значения полей справки.
        /// </summary>
        public Dictionary<PoleTipovojSpravki, IValue> FieldsTotals;
        #endregion
    }
}
