/*
 * Checks how SecurityClient decides rights for a signed-in user. A subclass of
 * SqlSecurityDataManager supplies role memberships from a dictionary and right rows from a list.
 * SignIn gives a new client over that manager a principal for the user, and IsAllowed combines the
 * allowances and denials of the user's roles over an object and its parent. The two security
 * objects are static fields, registered once for the class, with Tests.Reports as the parent of
 * Tests.Reports.Monthly.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Security;
using Dalritor.Core.Security.Data;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class SecurityRightsTests
    {
        /// <summary>
        /// New identifiers on each run, used as the user's SID and the two roles' SIDs.
        /// </summary>
        private static readonly IUniqueIdentifier User = UniqueIdentifierGuid.FromNullableGuid(Guid.NewGuid());
        private static readonly IUniqueIdentifier Editors = UniqueIdentifierGuid.FromNullableGuid(Guid.NewGuid());
        private static readonly IUniqueIdentifier Auditors = UniqueIdentifierGuid.FromNullableGuid(Guid.NewGuid());

        /// <summary>
        /// A null parent makes Reports a top object; MonthlyReport names Tests.Reports as its
        /// parent.
        /// </summary>
        private static readonly SecurityObject Reports = CustomSecurityObject.AddSecurityObject("Tests.Reports", null, "Отчёты", SecurityRightTypes.All);
        private static readonly SecurityObject MonthlyReport = CustomSecurityObject.AddSecurityObject("Tests.Reports.Monthly", "Tests.Reports", "Месячный отчёт", SecurityRightTypes.All);

        [Fact]
        public void RolesRightsAreCombinedOverTheObjectHierarchyAndADenialWins()
        {
            // The user belongs to both roles and has no rows of its own.
            var manager = new StoredRightsManager(new Dictionary<IUniqueIdentifier, IUniqueIdentifier[]> { { User, new[] { Editors, Auditors } } });
            // Editors are allowed ReadWrite on the parent and denied nothing.
            manager.Rows.Add(Tuple.Create(Reports.SOID, Editors, new SecurityRightCombo(SecurityRightTypes.ReadWrite, SecurityRightTypes.None)));
            // Auditors are allowed Execute and denied Write, on the child only.
            manager.Rows.Add(Tuple.Create(MonthlyReport.SOID, Auditors, new SecurityRightCombo(SecurityRightTypes.Execute, SecurityRightTypes.Write)));
            var client = SignIn(manager, User);

            // Read comes from the editors' rights on the parent, execute from the auditors on the
            // object, and the auditors' denial of write outranks the editors' allowance.
            Assert.True(client.IsAllowed(MonthlyReport, SecurityRightTypes.Read));
            Assert.True(client.IsAllowed(MonthlyReport, SecurityRightTypes.Execute));
            Assert.False(client.IsAllowed(MonthlyReport, SecurityRightTypes.Write));
            // On the parent only the editors' row counts, so write is allowed there, while
            // execute, granted only on the child, is not.
            Assert.True(client.IsAllowed(Reports, SecurityRightTypes.Write));
            Assert.False(client.IsAllowed(Reports, SecurityRightTypes.Execute));
        }

        [Fact]
        public void AnAdministratorIsAllowedEverythingUnlessAdminIsIgnored()
        {
            // The only membership is the built-in administrators role, and no right rows are
            // stored.
            var manager = new StoredRightsManager(new Dictionary<IUniqueIdentifier, IUniqueIdentifier[]> { { User, new[] { SecurityConstants.RoleAdministratorsSid } } });
            var client = SignIn(manager, User);

            Assert.True(client.IsAllowed(MonthlyReport, SecurityRightTypes.Write));
            // With ignoreAdmin set the role gives no exemption, and since there are no rows, write
            // is refused.
            Assert.False(client.IsAllowed(MonthlyReport, SecurityRightTypes.Write, ignoreAdmin: true));
        }

        /// <summary>
        /// Gives a new client a principal whose identity and token both carry the user's id, with
        /// the client passed as both parts of the SecurityHandle.
        /// </summary>
        private static SecurityClient SignIn(ISecurityManager manager, IUniqueIdentifier user)
        {
            var client = new SecurityClient(manager, null);
            var token = new SecurityContextToken { UID = user };
            var identity = new SecurityIdentity("user", true, user);
            client.SetPrincipal(new SecurityPrincipal(new SecurityHandle(client, client, "session"), new SecurityInfo(identity, token)));
            return client;
        }

        /// <summary>
        /// The manager with its stored rights rows and role memberships held in memory instead of the
        /// database.
        /// </summary>
        private class StoredRightsManager : SqlSecurityDataManager
        {
            /// <summary>
            /// Role lists by user id; an id missing from the dictionary has no roles.
            /// </summary>
            private readonly IDictionary<IUniqueIdentifier, IUniqueIdentifier[]> _memberOf;

            public StoredRightsManager(IDictionary<IUniqueIdentifier, IUniqueIdentifier[]> memberOf)
                : base(null, null, null, null, null)
            {
                _memberOf = memberOf;
            }

            /// <summary>
            /// Each row holds a SOID, a role or user id, and the allow and deny combo for that
            /// pair; a pair may appear more than once.
            /// </summary>
            public List<Tuple<string, IUniqueIdentifier, SecurityRightCombo>> Rows { get; } = new List<Tuple<string, IUniqueIdentifier, SecurityRightCombo>>();

            public override IEnumerable<IUniqueIdentifier> GetMemberOf(IUniqueIdentifier uid)
            {
                IUniqueIdentifier[] roles;
                return _memberOf.TryGetValue(uid, out roles) ? roles : Enumerable.Empty<IUniqueIdentifier>();
            }

            /// <summary>
            /// Combines every row for the object whose id, as its Guid string, equals the requested
            /// sid; with no match the result is an empty combo.
            /// </summary>
            protected override SecurityRightCombo ReadRight(SecurityObject securityObject, string sid)
            {
                var result = new SecurityRightCombo();
                foreach (var row in Rows.Where(row => row.Item1 == securityObject.SOID && UniqueIdentifierHelper.GetGuid(row.Item2).ToString() == sid))
                {
                    result.Combine(row.Item3);
                }
                return result;
            }
        }
    }
}
