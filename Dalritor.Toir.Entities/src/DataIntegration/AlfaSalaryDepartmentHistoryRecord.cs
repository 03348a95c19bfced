/*
 * Holds one department-history entry of an employee as read-only values: Id, TabNo, and the begin
 * and end events, each a date with its order number and order date.
 */
namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Запись истории подразделений сотрудника (элемент DEPARTMENT в DEPARTMENTS_HISTORY).
    /// </summary>
    public class AlfaSalaryDepartmentHistoryRecord
    {
        public AlfaSalaryDepartmentHistoryRecord(int id, int tabNo, AlfaSalaryDateOrder departmentBegin, AlfaSalaryDateOrder departmentEnd)
        {
            Id = id;
            TabNo = tabNo;
            DepartmentBegin = departmentBegin;
            DepartmentEnd = departmentEnd;
        }

        public int Id { get; }

        public int TabNo { get; }

        /// <summary>
        /// Stored as passed; nothing here relates the begin to the end or rejects null.
        /// </summary>
        public AlfaSalaryDateOrder DepartmentBegin { get; }

        public AlfaSalaryDateOrder DepartmentEnd { get; }
    }
}
