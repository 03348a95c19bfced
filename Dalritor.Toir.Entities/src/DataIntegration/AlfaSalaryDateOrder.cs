using System;

namespace Dalritor.Toir.Entities.DataIntegration
{
    /// <summary>
    /// Дата события с номером и датой приказа (POST_BEGIN, POST_END, DEPARTMENT_BEGIN, DEPARTMENT_END).
    /// Номер и дата приказа хранятся строками, как в файле.
    /// </summary>
    public class AlfaSalaryDateOrder
    {
        public AlfaSalaryDateOrder(DateTime date, string order, string orderDate)
        {
            Date = date;
            Order = order;
            OrderDate = orderDate;
        }

        public DateTime Date { get; }

        public string Order { get; }

        public string OrderDate { get; }
    }
}
