/*
 * Pairs each of the five known finance operation kinds with its display name, in a fixed order.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Known kinds of finance operations with their names.
    /// </summary>
    public static class FinanceOperationTypes
    {
        public static List<FinanceOperationTypeData> Items
        {
            get
            {
                // Each read builds a new list with new items. Two reads never return the same
                // instance, and a caller can add or remove entries without affecting later reads.
                return new List<FinanceOperationTypeData>
                {
                    new FinanceOperationTypeData(FinanceOperationEnum.Purchase, "Покупка"),
                    new FinanceOperationTypeData(FinanceOperationEnum.ProlongationNR, "Продление НР"),
                    new FinanceOperationTypeData(FinanceOperationEnum.ProlongationMRR, "Продление МРР"),
                    new FinanceOperationTypeData(FinanceOperationEnum.Repair, "Ремонт"),
                    new FinanceOperationTypeData(FinanceOperationEnum.ExploitationBeforeKR, "Эксплуатация до КР")
                };
            }
        }
    }
}
