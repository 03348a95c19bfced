using System;
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Сдача работ, формуляр, бортжурнал, запись 
    /// </summary>
    public interface IFlight: IUniqueIdentifiable, IEquatable<IFlight>
    {
        /// <summary>
        /// Воздушное судно (ВС), на котором произведены указанные работы, вытекающую из бортжурнала
        /// </summary>
        IDetail Target { get; }

        /// <summary>
        /// Дата и время начала полета
        /// </summary>
        DateTime StartDate { get; }

        /// <summary>
        /// Формуляр, соответствующий Flight
        /// </summary>
        IWorkCertificate Certificate { get; }
    }

}
