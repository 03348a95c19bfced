/*
 * Holds one education entry of an employee as read-only values set once in the constructor.
 * VidEduc, Main and Org stay the strings given, and Doc is stored without a null check. EndDate is
 * a non-nullable DateTime, so a missing date must arrive as a concrete value.
 */
using System;

namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Запись истории образования сотрудника (элемент EDUCATION).
    /// </summary>
    public class AlfaSalaryEducationHistoryRecord
    {
        public AlfaSalaryEducationHistoryRecord(string vidEduc, string main, string org, DateTime endDate, AlfaSalaryDocRecord doc)
        {
            VidEduc = vidEduc;
            Main = main;
            Org = org;
            EndDate = endDate;
            Doc = doc;
        }

        public string VidEduc { get; }

        public string Main { get; }

        public string Org { get; }

        public DateTime EndDate { get; }

        public AlfaSalaryDocRecord Doc { get; }
    }
}
