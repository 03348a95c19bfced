/*
 * Looks up the SysUser record for the name the security service reports and caches it in static
 * fields shared by all callers. The lock makes the name check, query and cache update one step, so
 * repeated calls for the same user skip the query.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;
using System.Linq;

namespace Dalritor.Core.DataStruct.Helpers
{
    /// <summary>
    /// Класс, содержащий методы расширения по вычислению прав пользователя в открытом контексте
    /// </summary>
    public static class SecurityHelper
    {
        private static readonly object _currentUserLock = new object();

        /// <summary>
        /// Process-wide cache; this field and _cachedUserName change only together, under
        /// _currentUserLock.
        /// </summary>
        private static SysUser _cachedUser;

        private static string _cachedUserName;

        /// <summary>
        /// Получает текущего пользователя
        /// </summary>
        /// <param name="securityService"></param>
        /// <param name="entityManager"></param>
        /// <param name="model"></param>
        /// <returns>Текущий пользователь</returns>
        public static SysUser GetCurrentUser(ISecurityService securityService, IEntityManager entityManager, IModel model)
        {
            lock (_currentUserLock)
            {
                var currentUserName = securityService.GetCurrentUserName();
                if (currentUserName == _cachedUserName)
                {
                    return _cachedUser;
                }

                Expression userNameFilter = Expression.Equal(Expression.EntityProperty(nameof(SysUser.UserName)),
                                                             Expression.Constant(currentUserName));

                // The query is flagged to run as administrator and to load all properties, and
                // takes at most one record.
                _cachedUser = entityManager.GetEntities<SysUser>(new RetrieveOptions<SysUser>(model)
                                                             {
                                                                 Filter = userNameFilter,
                                                                 Top = 1,
                                                                 RunAsAdministrator = true,
                                                                 LoadAllProperties = true,
                                                             }).FirstOrDefault();
                // The cache is keyed by the found user's name. If no user matches, both fields
                // become null, and the next call for a non-null name queries again.
                _cachedUserName = _cachedUser?.UserName;

                return _cachedUser;
            }
        }
    }

}
