/*
 * Immutable identity holding a name, an authenticated flag, a unique identifier and an
 * authentication type, all set once in the constructor and exposed through read-only properties.
 * Equality and hashing cover the same four fields, so instances built from equal values are
 * interchangeable, for example as dictionary keys.
 */
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
    public class SecurityIdentity : ISecurityIdentity
    {
        #region Vars

        private readonly bool _isAuthenticated;
        private readonly string _name;
        private readonly IUniqueIdentifier _uid;
        private readonly string _authenticationType;

        #endregion Vars

        #region Hashing

        public override int GetHashCode()
        {
            // Folds the fields in order: the running value is multiplied by 397 and then XOR-ed
            // with the next field's hash, wrapping on overflow in the default unchecked context. A
            // null name, uid or type contributes 0 instead of throwing.
            return ((((_isAuthenticated.GetHashCode()*397) ^ (_name != null ? _name.GetHashCode() : 0))*397) ^
                    (_uid != null ? _uid.GetHashCode() : 0))*397 ^
                   (_authenticationType != null ? _authenticationType.GetHashCode() : 0);
        }

        #endregion Hashing

        #region Ctor

        /// <summary>
        /// authenticationType defaults to "Dalritor.Security" when omitted; an explicit null is kept.
        /// </summary>
        public SecurityIdentity(string name, bool isAuthenticated, IUniqueIdentifier uid, string authenticationType = "Dalritor.Security")
        {
            _name = name;
            _isAuthenticated = isAuthenticated;
            _uid = uid;
            _authenticationType = authenticationType;
        }

        #endregion Ctor

        #region ISecurityIdentity Implementation

        public string AuthenticationType
        {
            get { return _authenticationType; }
        }

        public bool IsAuthenticated
        {
            get { return _isAuthenticated; }
        }

        public string Name
        {
            get { return _name; }
        }

        public IUniqueIdentifier UID
        {
            get { return _uid; }
        }

        #endregion ISecurityIdentity Implementation

        #region Equality

        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }
            if ((object) this == obj) { return true; }
            // An exact type match is required rather than an is-check, so a derived instance never
            // equals a plain SecurityIdentity, even when all fields match.
            if (obj.GetType() != GetType()) { return false; }
            return Equals((SecurityIdentity) obj);
        }

        protected bool Equals(SecurityIdentity obj)
        {
            // The static Equals call on _uid accepts null on either side and otherwise defers to
            // the identifier's own Equals.
            return (_isAuthenticated.Equals(obj._isAuthenticated) && string.Equals(_name, obj._name) && 
                Equals(_uid, obj._uid) && string.Equals(_authenticationType, obj._authenticationType));
        }

        #endregion Equality
    }
}
