using System;

namespace Dalritor.Core.Restriction
{
    /// <summary>
    /// Проверка лицензионных ограничений.
    /// The licence itself (its store and format) is not part of this code, so no licence can be
    /// verified: the check always refuses and the licence has no end date to report.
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
