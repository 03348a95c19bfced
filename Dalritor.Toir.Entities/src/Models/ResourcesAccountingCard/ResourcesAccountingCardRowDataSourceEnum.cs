namespace Dalritor.Toir.Entities.Models.ResourcesAccountingCard
{
    /// <summary>
    /// Тип ресурса.
    /// </summary>
    public enum ResourcesAccountingCardRowDataSourceEnum
    {
        /// <summary>
        /// Строка, созданная из комплектовочной ведомости.
        /// </summary>
        FromCertificate,

        /// <summary>
        /// Целевой расход.
        /// </summary>
        Initial,

        /// <summary>
        /// Фактический расход.
        /// </summary>
        Actual
    }
}
