namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// The explicit numbers are fixed, so do not renumber the members.
    /// </summary>
    public enum ResourceKind
    {
        /// <summary>
        /// До первого ремонта
        /// </summary>
        BeforeFirstRepair = 0,

        /// <summary>
        /// Межремонтный  ресурс
        /// </summary>
        BetweenRepair = 1,

        /// <summary>
        /// Назначенный ресурс
        /// </summary>
        Assigned = 2,

        /// <summary>
        /// Гарантийный ресурс       
        /// </summary>
        Guarantee = 3,
    }
}
