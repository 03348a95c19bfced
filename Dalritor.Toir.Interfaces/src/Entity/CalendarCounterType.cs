namespace Dalritor.Toir.Interfaces.Entity
{
    /// <summary>
    /// Chooses the detail date a calendar counter starts counting from.
    /// </summary>
    public enum CalendarCounterType
    {
        /// <summary> От даты начала эксплуатации изделия/узла </summary>
        FromServiceStartDate = 0,

        /// <summary> От даты изготовления </summary>
        FromProductionDate = 1,

        /// <summary> От даты последней замены/установки </summary>
        FromInstallDate = 2,
    }
}
