using System;
using System.Collections.Generic;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Interfaces.Manager
{
    /// <summary>
    /// Создатель сдачи (записей бортжурнала, формуляров)
    /// </summary>
    public interface IFlightCertificateRepository
    {
        /// <summary>
        /// Создание поля формуляра
        /// </summary>
        void CreateWorkCertificateField(IFlight flight, IStandardWorkCertificateField standardField, IValue value);

        /// <summary>
        /// Изменение поля формуляра (с созданием файл-лога)
        /// </summary>
        void UpdateWorkCertificateField(IWorkCertificateField prevField, IValue value);

        /// <summary>
        /// Проведение, распроведение формуляра
        /// </summary>
        void SetCertificateDelivered(IWorkCertificate certificate, bool delivered);

        /// <summary>
        /// Фиксация изменений в базе данных
        /// </summary>
        void Commit();

        /// <summary>
        /// Получить поля формуляра для заданной сдачи (запись бортжурнала, формуляр)
        /// </summary>
        IEnumerable<IWorkCertificateField> GetFieldsOfFlightCertificateWithStandardFields(IFlight flight);

        /// <summary>
        /// Получить проведённые формуляры с определённой даты
        /// </summary>
        /// <param name="dateFrom">Дата с начала которой нужно выдать записи, если null - за всё время</param>
        /// <returns></returns>
        IEnumerable<IFlight> GetAllDeliveredFlights(DateTime? dateFrom);
        
        /// <summary>
        /// Получить стандартные поля формуляра
        /// </summary>
        IEnumerable<IStandardWorkCertificateField> GetStandardFields(IStandardWorkCertificate standardCertificate);

        /// <summary>
        /// Flights recorded against the given certificate.
        /// </summary>
        IEnumerable<IFlight> GetFlightsForCertificate(IWorkCertificate certificate);

        /// <summary>
        /// Most recent posted certificate for the aircraft.
        /// </summary>
        IWorkCertificate GetLatestDeliveredWorkCertificate(IDetail aircraft);
    }
}
