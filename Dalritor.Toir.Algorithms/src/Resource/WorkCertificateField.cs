using System;
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Algorithms.Resource
{
    /// <summary>
    /// Поле НЛ с задачей для возвращения результата в интерфейс работы с НЛ
    /// </summary>
    public class WorkCertificateField : IWorkCertificateField
    {
        /// <summary>
        /// Поле в НЛ для заполнения
        /// </summary>
        public IStandardWorkCertificateField StandardField { get; set; }

        /// <summary>
        /// Набор задач для заполнения
        /// </summary>
        public IFlight Flight { get; set; }

        /// <summary>
        /// Расчитанное значение для заполнения
        /// </summary>
        public IValue Value { get; set; }

        /// <summary>
        /// This field has no identity of its own, so reading Uid always throws.
        /// </summary>
        public IUniqueIdentifier Uid => throw new NotSupportedException();

        /// <summary>
        /// Text for display and debugging only; null parts print as empty.
        /// </summary>
        public override string ToString() => $"Поле со значением '{Value}' по {Flight} для '{StandardField}'";
    }
}
