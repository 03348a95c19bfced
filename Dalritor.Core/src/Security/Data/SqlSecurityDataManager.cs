/*
 * Stores and evaluates access rights and answers user and role questions for the security
 * services, reading rights with parameterized SQL and users through the entity model. Every right
 * lookup goes through GetStoredRight, which keeps one cached combo per table, object and subject
 * and hands out copies. WriteRight replaces a row with a delete and an optional insert and then
 * drops that cache entry, while the bulk removal and connection reset clear the whole cache.
 * GetEffectiveRight walks the object's hierarchy for the subject plus the roles from GetMemberOf.
 * GetMemberOf reads the user as administrator and uses a thread-static flag to stop a nested
 * membership read on the same thread.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Cryptography;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Security.Data
{
    /// <summary>
    /// Менеджер безопасности на SQL Server.
    /// Права хранятся строками (SID, SOID, Allowed, Denied) в таблицах dbo.SecurityRight (именованные
    /// объекты) и dbo.SecurityRightEntities (записи и типы сущностей); Allowed и Denied - флаги
    /// <see cref="SecurityRightTypes"/>. Строка с пустым SID хранит права, оставленные только автору
    /// объекта. Пользователи и роли - сущности SysUser и SecurityRole модели.
    /// Действующие права субъекта на объект: всё, что разрешено ему или его ролям на объекте или его
    /// предках, кроме того, что им там же запрещено (запрет сильнее разрешения).
    /// </summary>
    public class SqlSecurityDataManager : ISecurityManager
    {
        /// <summary>
        /// Subject key of the row that lists rights reserved to the object's author. ToSidString
        /// also maps a null subject to it, so a null sid reads and writes the author row.
        /// </summary>
        private const string ONLY_AUTHOR_SID = "";

        /// <summary>
        /// Hands out a fresh connection for each statement and supplies the command timeout.
        /// </summary>
        private readonly IDbConnectionManager _connectionManager;
        private readonly Lazy<IEntityManager> _entityManager;
        private readonly Lazy<IDataStructService> _dataStructService;
        private readonly Lazy<ISysUserRepository> _sysUserRepository;
        private readonly Lazy<IAuthenticationService> _authenticationService;
        /// <summary>
        /// Keyed by GetCacheKey as table, SOID and sid. Holds each combo as it was read, including
        /// an empty combo when no row exists, so misses are cached too. Every access locks this
        /// dictionary.
        /// </summary>
        private readonly Dictionary<string, SecurityRightCombo> _rightsCache = new Dictionary<string, SecurityRightCombo>();

        /// <summary>
        /// Set only while GetMemberOf loads a user. Each thread has its own copy, so a membership
        /// read on another thread is not affected.
        /// </summary>
        [ThreadStatic]
        private static bool _readingMembership;

        // The model services are taken lazily: they reach back to the security services when built.
        public SqlSecurityDataManager(IDbConnectionManager connectionManager, Lazy<IEntityManager> entityManager, Lazy<IDataStructService> dataStructService,
            Lazy<ISysUserRepository> sysUserRepository, Lazy<IAuthenticationService> authenticationService)
        {
            _connectionManager = connectionManager;
            _entityManager = entityManager;
            _dataStructService = dataStructService;
            _sysUserRepository = sysUserRepository;
            _authenticationService = authenticationService;
        }

        #region IAuthorizationManager

        public IEnumerable<IUniqueIdentifier> GetAssignedSIDAll(object obj)
        {
            // Unsecured objects yield nothing. Otherwise the result is each subject with a row on
            // any hierarchy level, listed once, with the author row excluded.
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (securityObject == null)
            {
                return Enumerable.Empty<IUniqueIdentifier>();
            }
            // ToArray runs one query per hierarchy level now, not later when the caller
            // enumerates.
            return securityObject.GetHierarchy().SelectMany(GetAssignedSids).Distinct().ToArray();
        }

        public IEnumerable<IUniqueIdentifier> GetAssignedSIDs(object obj)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            return securityObject == null ? Enumerable.Empty<IUniqueIdentifier>() : GetAssignedSids(securityObject).ToArray();
        }

        public IEnumerable<string> GetAssignedSOIDs(IUniqueIdentifier sid)
        {
            var result = new List<string>();
            // Object identifiers are gathered from both tables, and Distinct lists an SOID that
            // appears in both only once.
            foreach (var table in new[] { SecurityObject.SecurityTable.SecurityRight, SecurityObject.SecurityTable.SecurityRightEntities })
            {
                ExecuteReader($"SELECT SOID FROM {GetTableName(table)} WHERE SID = @sid",
                    command => AddParameter(command, "@sid", ToSidString(sid)),
                    reader => result.Add(reader.GetString(0)));
            }
            return result.Distinct().ToArray();
        }

        /// <summary>
        /// The author reserves the given rights by making them the Allowed flags of the author row,
        /// with nothing denied. GetEffectiveRight then denies them to any caller that does not ask
        /// with author rights.
        /// </summary>
        public bool SetOnlyAuthorRight(object obj, SecurityRightTypes rights, out string message)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (!CheckAuthor(securityObject, out message))
            {
                return false;
            }
            return WriteRight(securityObject, ONLY_AUTHOR_SID, new SecurityRightCombo(rights, SecurityRightTypes.None), out message);
        }

        public bool RemoveOnlyAuthorRight(object obj, out string message)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (!CheckAuthor(securityObject, out message))
            {
                return false;
            }
            // An empty combo makes WriteRight delete the author row without inserting a new one.
            return WriteRight(securityObject, ONLY_AUTHOR_SID, new SecurityRightCombo(), out message);
        }

        public SecurityRightTypes GetOnlyAuthorRights(object obj)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            // Only the Allowed flags of the author row are reported. An unsecured object reports
            // None.
            return securityObject == null ? SecurityRightTypes.None : GetStoredRight(securityObject, ONLY_AUTHOR_SID).Allowed.Rights;
        }

        public bool SetPersonalRight(object obj, IUniqueIdentifier sid, SecurityRightCombo right, out string message)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (securityObject == null)
            {
                message = "Объект не защищается правами доступа.";
                return false;
            }
            // A null right is treated as an empty combo, which removes the subject's row. A null
            // sid writes to the author row.
            return WriteRight(securityObject, ToSidString(sid), right ?? new SecurityRightCombo(), out message);
        }

        public bool RemoveEffectiveRight(object obj, IUniqueIdentifier sid, out string message)
        {
            // Only the subject's own row on this object is cleared. Rights inherited from
            // ancestors or granted to the subject's roles remain.
            return SetPersonalRight(obj, sid, new SecurityRightCombo(), out message);
        }

        public void RemoveEffectiveRightForAll(IUniqueIdentifier sid)
        {
            foreach (var table in new[] { SecurityObject.SecurityTable.SecurityRight, SecurityObject.SecurityTable.SecurityRightEntities })
            {
                // Removes the subject's rows from every object in both tables. The whole cache is
                // then cleared because any number of keys may now be stale.
                ExecuteNonQuery($"DELETE FROM {GetTableName(table)} WHERE SID = @sid", command => AddParameter(command, "@sid", ToSidString(sid)));
            }
            ClearCache();
        }

        public SecurityRightCombo GetPersonalRight(object obj, IUniqueIdentifier sid)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            return securityObject == null ? new SecurityRightCombo() : GetStoredRight(securityObject, ToSidString(sid));
        }

        /// <summary>
        /// What the subject itself is allowed and denied on the object's ancestors.
        /// </summary>
        public SecurityRightCombo GetInheritedRight(object obj, IUniqueIdentifier sid)
        {
            var result = new SecurityRightCombo();
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (securityObject != null)
            {
                // Skip(1) leaves out the first hierarchy level, so the object's own row is not
                // counted here.
                foreach (var ancestor in securityObject.GetHierarchy().Skip(1))
                {
                    // Only the subject's own rows are merged. Its roles are not consulted here,
                    // unlike in GetEffectiveRight.
                    result.Combine(GetStoredRight(ancestor, ToSidString(sid)));
                }
            }
            return result;
        }

        /// <summary>
        /// Combines what the subject and every role it is a member of are allowed and denied over
        /// the object's whole hierarchy. An object with forced rights has just those. Rights that the
        /// object leaves to its author are denied to everyone else.
        /// </summary>
        public SecurityRightCombo GetEffectiveRight(object obj, IUniqueIdentifier sid, bool authorRights)
        {
            var result = new SecurityRightCombo();
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (securityObject == null)
            {
                return result;
            }

            // Forced rights settle the answer on their own: no rows, roles or author reservations
            // are read.
            if (securityObject.ForcedRightCombo != null)
            {
                result.Combine(securityObject.ForcedRightCombo);
                return result;
            }

            // The subjects are the caller plus its roles, with nulls dropped and duplicates merged
            // once they are turned into strings. For example, a user in role R gets [R, all-users]
            // from GetMemberOf, so three subjects are read at every level.
            var sids = new[] { sid }.Concat(GetMemberOf(sid)).Where(it => it != null).Select(ToSidString).Distinct().ToArray();
            foreach (var level in securityObject.GetHierarchy())
            {
                foreach (var subject in sids)
                {
                    // There is one cached lookup per subject per level. An object with three
                    // levels and three subjects costs nine lookups, which are served from the
                    // cache after the first call.
                    result.Combine(GetStoredRight(level, subject));
                }
            }

            if (securityObject.NeedToCheckAuthorRights && !authorRights)
            {
                // Rights reserved to the author are added to Denied, so under the deny-over-allow
                // rule this subject loses them even where a row allows them. With authorRights
                // true, the subject gets them like any other right.
                result.Denied.Add(GetStoredRight(securityObject, ONLY_AUTHOR_SID).Allowed.Rights);
            }
            return result;
        }

        public bool IsAdmin(ISecurityIdentity sid)
        {
            var uid = sid?.UID;
            if (uid == null)
            {
                return false;
            }
            // The built-in administrator needs no lookup. Anyone else must be in the
            // administrators role, which costs a user read. During a nested membership read this
            // returns false for everyone except the built-in administrator, because GetMemberOf
            // then yields only the all-users role.
            return Equals(uid, SecurityConstants.UserAdministratorSid) || GetMemberOf(uid).Any(SecurityConstants.RoleIsAdmin);
        }

        public void RemoveFromCache(object obj, IUniqueIdentifier sid)
        {
            var securityObject = SecurityObject.GetSecurityObject(obj);
            if (securityObject == null)
            {
                return;
            }
            lock (_rightsCache)
            {
                // Only the subject's own row on this object is dropped. Effective rights are never
                // cached, so nothing derived from this row needs removing.
                _rightsCache.Remove(GetCacheKey(securityObject, ToSidString(sid)));
            }
        }

        /// <summary>
        /// The type is readable when the subject's effective rights on it allow reading. Records
        /// count as having read rights of their own when any record row allows or denies reading.
        /// </summary>
        public EntityTypeRightsInfo GetRightsOnType(IUniqueIdentifier sid, SecurityObject securityObjects)
        {
            // authorRights is false, so rights reserved to the author count as denied here.
            var rights = GetEffectiveRight(securityObjects, sid, false);
            var canRead = rights.Effective[SecurityRightTypes.Read];
            var hasOwnReadRights = false;
            // Looks for any record-level row, other than this object's own, that allows or denies
            // reading. Because of TOP 1, the callback fires at most once.
            ExecuteReader($"SELECT TOP 1 SOID FROM {GetTableName(SecurityObject.SecurityTable.SecurityRightEntities)} WHERE ((Allowed | Denied) & @read) <> 0 AND SOID <> @soid",
                command =>
                {
                    AddParameter(command, "@read", (int)SecurityRightTypes.Read);
                    AddParameter(command, "@soid", securityObjects?.SOID ?? string.Empty);
                },
                reader => hasOwnReadRights = true);
            return new EntityTypeRightsInfo(canRead, hasOwnReadRights, rights);
        }

        public void ClearCache()
        {
            lock (_rightsCache)
            {
                _rightsCache.Clear();
            }
        }

        #endregion

        #region IAuthenticationManager

        /// <summary>
        /// The users of a role; every user is a member of the all-users role.
        /// </summary>
        public IEnumerable<IUniqueIdentifier> GetMembers(IUniqueIdentifier uid)
        {
            // Every user is loaded even when one role is asked for. The role filter then runs in
            // memory over each user's RoleArray.
            var users = GetAllUsers();
            if (IsAllUserRole(uid))
            {
                return users.Select(user => user.UID).ToArray();
            }
            return users.Where(user => user.RoleArray != null && user.RoleArray.Any(role => Equals(role.UID, uid))).Select(user => user.UID).ToArray();
        }

        /// <summary>
        /// The roles of a user, the all-users role included; a role is a member of nothing.
        /// </summary>
        public virtual IEnumerable<IUniqueIdentifier> GetMemberOf(IUniqueIdentifier uid)
        {
            if (uid == null)
            {
                return Enumerable.Empty<IUniqueIdentifier>();
            }

            // Reading the user reads entities, and reading entities asks whether the current user
            // is an administrator: while this thread is reading a user's roles, that user has only
            // the all-users role.
            if (_readingMembership)
            {
                return new[] { SecurityConstants.AllUserRoleSid };
            }

            IUniqueIdentifier[] roles;
            // The flag is set before FindUser and reset in finally, so an exception during the
            // load still leaves it clear for the thread's next call.
            _readingMembership = true;
            try
            {
                var user = FindUser(uid);
                if (user == null)
                {
                    // An identifier with no matching user gets nothing. This return also passes
                    // through finally, so the flag is cleared.
                    return Enumerable.Empty<IUniqueIdentifier>();
                }
                var userRoles = user.RoleArray?.Select(role => role.UID).ToList() ?? new List<IUniqueIdentifier>();
                // The all-users role is added only when missing, so a user who already lists it
                // does not get it twice.
                if (!userRoles.Any(IsAllUserRole))
                {
                    userRoles.Add(SecurityConstants.AllUserRoleSid);
                }
                roles = userRoles.ToArray();
            }
            finally
            {
                _readingMembership = false;
            }
            return roles;
        }

        public UserInfo GetUserById(IUniqueIdentifier id)
        {
            // Looks the user up as administrator by identifier and converts the entity for callers
            // outside the model.
            return _sysUserRepository.Value.CreateUserInfo(FindUser(id));
        }

        public UserInfo GetUser(string userName)
        {
            return _sysUserRepository.Value.CreateUserInfo(FindUser(userName));
        }

        public bool ChangePassword(IUniqueIdentifier sid, string oldPassword, string newPassword)
        {
            // The old password is checked against the UserInfo copy. The second overload then
            // reloads the entity by identifier before writing.
            var user = GetUserById(sid);
            if (user == null || !CheckPassword(user, oldPassword))
            {
                return false;
            }
            return ChangePassword(sid, newPassword);
        }

        public bool ChangePassword(IUniqueIdentifier sid, string newPassword)
        {
            var user = FindUser(sid);
            if (user == null)
            {
                return false;
            }
            // A null new password is hashed as an empty one. CheckPassword treats null the same
            // way, so the two agree.
            user.PasswordHash = CryptographyUtility.GetHash(newPassword ?? string.Empty);
            user.Save(true);
            return true;
        }

        /// <summary>
        /// A user without a stored password signs in with an empty one.
        /// </summary>
        public bool CheckPassword(UserInfo userName, string password)
        {
            if (userName == null)
            {
                return false;
            }
            // A user with no stored hash accepts only a null or empty password and rejects
            // anything else. A user with a hash is compared against the hash of the given
            // password, with null counted as empty.
            if (string.IsNullOrEmpty(userName.PasswordHash))
            {
                return string.IsNullOrEmpty(password);
            }
            return userName.PasswordHash == CryptographyUtility.GetHash(password ?? string.Empty);
        }

        public string GetPasswordHash(string userName)
        {
            // Null when the name is blank or no user has it.
            return FindUser(userName)?.PasswordHash;
        }

        public bool IsAllUserRole(IUniqueIdentifier sid)
        {
            return Equals(sid, SecurityConstants.AllUserRoleSid);
        }

        public IUniqueIdentifier GetSystemSid
        {
            get { return SecurityConstants.SystemSid; }
        }

        #endregion

        public void ResetDbConnection()
        {
            // Cached combos are dropped along with the connections, so no right read over the old
            // connections outlives them.
            _connectionManager.CloseAllConnections();
            ClearCache();
        }

        /// <summary>
        /// The stored allowances and denials of one subject on one object (no inheritance).
        /// </summary>
        protected virtual SecurityRightCombo ReadRight(SecurityObject securityObject, string sid)
        {
            // With no matching row the combo stays empty. If several rows match, each row's flags
            // are added in.
            var result = new SecurityRightCombo();
            ExecuteReader($"SELECT Allowed, Denied FROM {GetTableName(securityObject.Table)} WHERE SID = @sid AND SOID = @soid",
                command =>
                {
                    AddParameter(command, "@sid", sid);
                    AddParameter(command, "@soid", securityObject.SOID);
                },
                reader =>
                {
                    // Convert.ToInt32 accepts whatever integer type the provider returns for the
                    // columns.
                    result.Allowed.Add((SecurityRightTypes)Convert.ToInt32(reader.GetValue(0)));
                    result.Denied.Add((SecurityRightTypes)Convert.ToInt32(reader.GetValue(1)));
                });
            return result;
        }

        private SecurityRightCombo GetStoredRight(SecurityObject securityObject, string sid)
        {
            // The database read happens inside the lock, so concurrent lookups wait for each other
            // and each key is read at most once until it is removed.
            var key = GetCacheKey(securityObject, sid);
            SecurityRightCombo combo;
            lock (_rightsCache)
            {
                if (!_rightsCache.TryGetValue(key, out combo))
                {
                    combo = ReadRight(securityObject, sid);
                    _rightsCache[key] = combo;
                }
            }
            // Callers change the combo they get, so they get a copy.
            return new SecurityRightCombo(combo.Allowed.Rights, combo.Denied.Rights);
        }

        /// <summary>
        /// An empty combo removes the row.
        /// </summary>
        private bool WriteRight(SecurityObject securityObject, string sid, SecurityRightCombo combo, out string message)
        {
            // The delete followed by an insert keeps at most one row per subject and object. Each
            // statement opens its own connection, so if the insert fails after the delete, the row
            // stays removed and false is returned.
            var table = GetTableName(securityObject.Table);
            try
            {
                ExecuteNonQuery($"DELETE FROM {table} WHERE SID = @sid AND SOID = @soid", command =>
                {
                    AddParameter(command, "@sid", sid);
                    AddParameter(command, "@soid", securityObject.SOID);
                });
                if (!combo.IsEmpty)
                {
                    ExecuteNonQuery($"INSERT INTO {table} (SID, SOID, Allowed, Denied) VALUES (@sid, @soid, @allowed, @denied)", command =>
                    {
                        AddParameter(command, "@sid", sid);
                        AddParameter(command, "@soid", securityObject.SOID);
                        AddParameter(command, "@allowed", (int)combo.Allowed.Rights);
                        AddParameter(command, "@denied", (int)combo.Denied.Rights);
                    });
                }
            }
            catch (DbException ex)
            {
                // Only database errors become a message. Any other exception propagates, still
                // after the finally block has dropped the cache entry.
                message = ex.Message;
                return false;
            }
            finally
            {
                // The cache entry is dropped whether the write succeeded, failed or threw, so the
                // next read goes to the database.
                lock (_rightsCache)
                {
                    _rightsCache.Remove(GetCacheKey(securityObject, sid));
                }
            }

            message = null;
            return true;
        }

        /// <summary>
        /// Only the author of an object that carries author rights may change them.
        /// </summary>
        private bool CheckAuthor(SecurityObject securityObject, out string message)
        {
            var userName = _authenticationService.Value.Identity?.Name;
            // A null object, an object without author rights, or a different current user all fail
            // with the same message. An anonymous identity has a null name, so it matches only an
            // object whose author name is also null.
            if (securityObject == null || !securityObject.NeedToCheckAuthorRights || securityObject.AuthorName != userName)
            {
                message = "Изменять авторские права на объект может только его автор.";
                return false;
            }
            message = null;
            return true;
        }

        private IEnumerable<IUniqueIdentifier> GetAssignedSids(SecurityObject securityObject)
        {
            var result = new List<IUniqueIdentifier>();
            // The author row is excluded, so every SID read here is parsed as an identifier.
            ExecuteReader($"SELECT SID FROM {GetTableName(securityObject.Table)} WHERE SOID = @soid AND SID <> @authorSid",
                command =>
                {
                    AddParameter(command, "@soid", securityObject.SOID);
                    AddParameter(command, "@authorSid", ONLY_AUTHOR_SID);
                },
                reader => result.Add(UniqueIdentifierGuid.FromString(reader.GetString(0))));
            return result;
        }

        #region Users

        // Users are read as administrator: these reads serve the rights checks themselves.
        private SysUser FindUser(string userName)
        {
            if (userName.IsNullOrWhiteSpace())
            {
                return null;
            }
            // Top = 1 returns only the first user with this name, and the read runs as
            // administrator.
            var options = new RetrieveOptions<SysUser>(_dataStructService.Value.GetModel())
            {
                Filter = Expression.Equal(Expression.EntityProperty(nameof(SysUser.UserName)), Expression.Constant(userName)),
                Top = 1,
                RunAsAdministrator = true,
                LoadAllProperties = true
            };
            return _entityManager.Value.GetEntities(options).FirstOrDefault();
        }

        private SysUser FindUser(IUniqueIdentifier uid)
        {
            if (uid == null)
            {
                return null;
            }
            var userType = _dataStructService.Value.GetModel().GetEntityType(SysUser.Type);
            // The cast gives null for any result that is not a SysUser, and callers treat that as
            // an unknown user.
            return _entityManager.Value.GetEntity(uid, userType, runAsAdministrator: true) as SysUser;
        }

        private IList<SysUser> GetAllUsers()
        {
            var options = new RetrieveOptions<SysUser>(_dataStructService.Value.GetModel())
            {
                RunAsAdministrator = true,
                LoadAllProperties = true
            };
            // There is no filter: every user is returned, and GetMembers filters them in memory.
            return _entityManager.Value.GetEntities(options);
        }

        #endregion

        #region SQL

        private static string GetTableName(SecurityObject.SecurityTable table)
        {
            // Any value other than SecurityRightEntities maps to dbo.SecurityRight. Only these two
            // fixed names go into SQL text; every value goes through a parameter.
            return table == SecurityObject.SecurityTable.SecurityRightEntities ? "dbo.SecurityRightEntities" : "dbo.SecurityRight";
        }

        private static string GetCacheKey(SecurityObject securityObject, string sid)
        {
            // The table is part of the key because the same SOID and subject can have rows in both
            // tables. For example, SecurityRight|X|S and SecurityRightEntities|X|S are separate
            // entries.
            return securityObject.Table + "|" + securityObject.SOID + "|" + sid;
        }

        private static string ToSidString(IUniqueIdentifier sid)
        {
            // Identifiers are stored as their Guid's default string form, which is the same form
            // GetAssignedSids parses back.
            return sid == null ? ONLY_AUTHOR_SID : UniqueIdentifierHelper.GetGuid(sid).ToString();
        }

        private static void AddParameter(DbCommand command, string name, object value)
        {
            var parameter = command.CreateParameter();
            parameter.ParameterName = name;
            // A null value becomes DBNull, because ADO.NET sends DBNull, not null, as a SQL NULL.
            parameter.Value = value ?? DBNull.Value;
            command.Parameters.Add(parameter);
        }

        private void ExecuteReader(string sql, Action<DbCommand> addParameters, Action<DbDataReader> readRow)
        {
            // Each call opens and disposes its own connection. readRow runs once per row while the
            // reader is open.
            using (var connection = _connectionManager.GetConnectionForUsings())
            {
                connection.Open();
                using (var command = connection.CreateCommand(sql, _connectionManager.SqlCommandTimeout))
                {
                    addParameters(command);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            readRow(reader);
                        }
                    }
                }
            }
        }

        private void ExecuteNonQuery(string sql, Action<DbCommand> addParameters)
        {
            using (var connection = _connectionManager.GetConnectionForUsings())
            {
                connection.Open();
                using (var command = connection.CreateCommand(sql, _connectionManager.SqlCommandTimeout))
                {
                    addParameters(command);
                    // The affected row count is ignored, so deleting a row that does not exist is
                    // not an error.
                    command.ExecuteNonQuery();
                }
            }
        }

        #endregion
    }
}
