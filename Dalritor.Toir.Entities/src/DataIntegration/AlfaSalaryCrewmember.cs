/*
 * Holds one employee from the AlfaSalary export as an immutable object: the constructor copies
 * each argument into a get-only property, and nothing changes afterwards. Null arguments are
 * stored unchanged. The four histories are kept as the sequences passed in, with no ordering or
 * filtering, so their order and content are whatever the caller built.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Сотрудник из файла выгрузки AlfaSalary (элемент CREW_MEMBER файла CREW_MEMBERS) с историями
    /// ФИО, образования, должностей и подразделений.
    /// </summary>
    public class AlfaSalaryCrewmember
    {
        public AlfaSalaryCrewmember(int id, int codPredpr, string sex,
            IEnumerable<AlfaSalaryFioHistoryRecord> fioHistory, DateTime birthday, string birthplace,
            IEnumerable<AlfaSalaryEducationHistoryRecord> educationHistory,
            IEnumerable<AlfaSalaryPostHistoryRecord> postHistory,
            IEnumerable<AlfaSalaryDepartmentHistoryRecord> departmentHistory)
        {
            Id = id;
            CodPredpr = codPredpr;
            Sex = sex;
            FioHistory = fioHistory;
            Birthday = birthday;
            Birthplace = birthplace;
            EducationHistory = educationHistory;
            PostHistory = postHistory;
            DepartmentHistory = departmentHistory;
        }

        public int Id { get; }

        public int CodPredpr { get; }

        public string Sex { get; }

        /// <summary>
        /// Kept as the sequence passed in and never materialized here, so a deferred query would
        /// run again on each enumeration. The same holds for the other three histories.
        /// </summary>
        public IEnumerable<AlfaSalaryFioHistoryRecord> FioHistory { get; }

        public DateTime Birthday { get; }

        public string Birthplace { get; }

        public IEnumerable<AlfaSalaryEducationHistoryRecord> EducationHistory { get; }

        public IEnumerable<AlfaSalaryPostHistoryRecord> PostHistory { get; }

        public IEnumerable<AlfaSalaryDepartmentHistoryRecord> DepartmentHistory { get; }
    }
}
