// Fails closed: the code names no place or format for the licence (its only trace, the table
// dbo.Licenses, is dropped by the migration RemoveLargeObjectsAndoldTables), so no licence can be
// verified: CheckRestrictions always refuses with RestrictionsException (the client then shuts
// down) and the licence has no end date to report.
using System;

namespace Dalritor.Core.Restriction
{
    /// <summary>
    /// Проверка лицензионных ограничений.
    /// </summary>
    public class CheckRestrictionsService : ICheckRestrictionsService
    {
        public void CheckRestrictions()
        {
            throw new RestrictionsException("Лицензия не найдена: проверить ограничения работы невозможно.");
        }

        public DateTime GetLicenseRestrictionInfo()
        {
            return DateTime.MinValue;
        }
    }
}
