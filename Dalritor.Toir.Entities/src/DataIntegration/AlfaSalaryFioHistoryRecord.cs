/*
 * Holds one name change of an employee as read-only values: the three name strings and the change
 * date, all set once by the constructor. Nothing here orders or validates the records.
 */
using System;

namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Запись истории изменения ФИО сотрудника (элемент FIO_CHANGE).
    /// </summary>
    public class AlfaSalaryFioHistoryRecord
    {
        public AlfaSalaryFioHistoryRecord(string firstName, string secondName, string lastName, DateTime changeDate)
        {
            FirstName = firstName;
            SecondName = secondName;
            LastName = lastName;
            ChangeDate = changeDate;
        }

        public string FirstName { get; }

        public string SecondName { get; }

        public string LastName { get; }

        public DateTime ChangeDate { get; }
    }
}
