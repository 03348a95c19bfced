namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Тексты стадий отчетного периода, которые хранятся в поле "Стадия" отчетного периода.
    /// </summary>
    public static class AccountingPeriodStagesData
    {
        public static string GetDescription(AccountingPeriodStages stage)
        {
            switch (stage)
            {
                case AccountingPeriodStages.Open:
                    return "Открыт";
                case AccountingPeriodStages.Closed:
                    return "Закрыт";
                default:
                    return stage.ToString();
            }
        }
    }
}
