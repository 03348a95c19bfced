/*
 * Holds one post-history entry of an employee as read-only values: Id, TabNo, and the begin and
 * end events, each a date with its order number and order date.
 */
namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Запись истории должностей сотрудника (элемент POST в POSTS_HISTORY).
    /// </summary>
    public class AlfaSalaryPostHistoryRecord
    {
        public AlfaSalaryPostHistoryRecord(int id, int tabNo, AlfaSalaryDateOrder postBegin, AlfaSalaryDateOrder postEnd)
        {
            Id = id;
            TabNo = tabNo;
            PostBegin = postBegin;
            PostEnd = postEnd;
        }

        public int Id { get; }

        public int TabNo { get; }

        public AlfaSalaryDateOrder PostBegin { get; }

        public AlfaSalaryDateOrder PostEnd { get; }
    }
}
