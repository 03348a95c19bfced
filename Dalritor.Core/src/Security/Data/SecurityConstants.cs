using Dalritor.Core.Common;

namespace Dalritor.Core.Security.Data
{
    /// <summary>
    /// Встроенные субъекты безопасности
    /// </summary>
    public static class SecurityConstants
    {
        /// <summary>
        /// Встроенный пользователь "Administrator"
        /// </summary>
        public static readonly IUniqueIdentifier UserAdministratorSid = UniqueIdentifierGuid.FromString("00000000-0000-0000-0000-000000000000");

        /// <summary>
        /// Роль, в которую входят все пользователи
        /// </summary>
        public static readonly IUniqueIdentifier AllUserRoleSid = UniqueIdentifierGuid.FromString("00000000-0000-0000-0000-000000000010");

        /// <summary>
        /// Роль администраторов
        /// </summary>
        public static readonly IUniqueIdentifier RoleAdministratorsSid = UniqueIdentifierGuid.FromString("00000000-0000-0000-0000-000000000011");

        /// <summary>
        /// Система (действия, выполняемые не от имени пользователя)
        /// </summary>
        public static readonly IUniqueIdentifier SystemSid = UniqueIdentifierGuid.FromString("00000000-0000-0000-0000-000000000012");

        public static bool RoleIsAdmin(IUniqueIdentifier roleSid)
        {
            return Equals(roleSid, RoleAdministratorsSid);
        }
    }
}
