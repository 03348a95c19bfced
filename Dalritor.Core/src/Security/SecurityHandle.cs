/*
 * Value-type handle that pairs a string value with the authorization and authentication services
 * it was created with. Equality and hashing look only at Value, so two handles with the same
 * string are equal even when their services differ. Null is one shared handle with no services and
 * an empty value.
 */
namespace Dalritor.Core.Security
{
    public struct SecurityHandle
    {
        #region Props

        public string Value { get; set; }

        internal IAuthorizationService AuthorizationService { get; private set; }

        internal IAuthenticationService AuthenticationService { get; private set; }

        #endregion Props

        #region Ctor

        public SecurityHandle(IAuthorizationService authorizationService, IAuthenticationService authenticationService, string value)
            : this()
        {
            Value = value;
            AuthorizationService = authorizationService;
            AuthenticationService = authenticationService;
        }

        #endregion Ctor

        #region Static

        public static SecurityHandle Null
        {
            get { return _nullHandle; }
        }

        private static readonly SecurityHandle _nullHandle = new SecurityHandle(null, null, string.Empty);

        #endregion Static

        #region Hashing

        public override int GetHashCode()
        {
            return Value.GetHashCode();
        }

        public override bool Equals(object obj)
        {
            return obj is SecurityHandle && Equals((SecurityHandle)obj);
        }

        private bool Equals(SecurityHandle obj)
        {
            return Value == obj.Value;
        }

        #endregion Hashing
    }
}
