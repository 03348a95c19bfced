using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Certificate filled in for a target; IsDelivered tells whether it has been posted.
    /// </summary>
    public interface IWorkCertificate: IUniqueIdentifiable
    {
        /// <summary>
        /// Нормативная часть формуляра
        /// </summary>
        IStandardWorkCertificate StandardCertificate { get; }

        /// <summary>
        /// Узел или изделие, работы на котором он описывает
        /// </summary>
        IDetail Target { get; }

        /// <summary>
        /// Дата работ
        /// </summary>
        DateTime DateTime { get; }

        /// <summary>
        /// Флаг, отражает сдавался ли формуляр или нет
        /// </summary>
        bool IsDelivered { get; }
    }

}
