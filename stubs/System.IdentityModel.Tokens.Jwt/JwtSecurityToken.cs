// Stand-in for System.IdentityModel.Tokens.JwtSecurityToken (System.IdentityModel.Tokens.Jwt 4.x, not served here):
// a JSON web token: issuer, audience, claims, validity and the credentials it is signed with.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Security.Claims;

namespace System.IdentityModel.Tokens
{
    public class JwtSecurityToken : SecurityToken
    {
        private readonly string _id = Guid.NewGuid().ToString();

        public JwtSecurityToken(string issuer, string audience, IEnumerable<Claim> claims, DateTime? notBefore, DateTime? expires, SigningCredentials signingCredentials)
        {
            if (expires.HasValue && notBefore.HasValue && expires.Value <= notBefore.Value)
                throw new ArgumentException("The token expires before it becomes valid.", nameof(expires));
            Issuer = issuer;
            Audience = audience;
            Claims = (claims ?? Enumerable.Empty<Claim>()).ToList();
            NotBefore = notBefore?.ToUniversalTime();
            Expires = expires?.ToUniversalTime();
            SigningCredentials = signingCredentials;
        }

        public override string Id => _id;

        public override ReadOnlyCollection<SecurityKey> SecurityKeys => new ReadOnlyCollection<SecurityKey>(new List<SecurityKey>());

        public override DateTime ValidFrom => NotBefore ?? DateTime.MinValue;

        public override DateTime ValidTo => Expires ?? DateTime.MaxValue;

        /// <summary>
        /// In the library, Issuer, Claims and SigningCredentials are public; here these members are
        /// internal.
        /// </summary>
        internal string Issuer { get; }

        internal string Audience { get; }

        internal IList<Claim> Claims { get; }

        internal DateTime? NotBefore { get; }

        internal DateTime? Expires { get; }

        internal SigningCredentials SigningCredentials { get; }
    }
}
