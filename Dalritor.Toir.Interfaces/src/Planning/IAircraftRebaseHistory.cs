using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Planning
{
    /// <summary>
    /// Представляет собой запись в списке перебазирований воздушных судов, т.е. в каких местах базирования ВС находится в текущий момент
    /// (если есть запись без даты окончания)
    /// </summary>
    public interface IAircraftRebaseHistory
    {
        /// <summary>
        /// Aircraft that was moved.
        /// </summary>
        IDetail Target { get; }
        /// <summary>
        /// Date it arrived at the station.
        /// </summary>
        DateTime Date { get; }
        /// <summary>
        /// Station it was based at from that date.
        /// </summary>
        IStation StationingPlace { get; }
    }    
}
