/*
 * Serializable record of a user's UID and of the UIDs of the groups the user belongs to, filled by
 * SecurityClient.GetSecurityContextToken. IsMemberOf uses List.Contains, so it relies on the
 * identifiers' Equals, and duplicates are kept.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{

    [Serializable]
    public class SecurityContextToken
    {
        private readonly List<IUniqueIdentifier> _memberOf = new List<IUniqueIdentifier>();

        public IUniqueIdentifier UID { get; set; }

        public void AddMemberOf(IUniqueIdentifier uid)
        {
            _memberOf.Add(uid);
        }

        public bool IsMemberOf(IUniqueIdentifier uid)
        {
            return _memberOf.Contains(uid);
        }
    }
}
