// Stand-in for System.IdentityModel.Tokens.JwtSecurityTokenHandler (System.IdentityModel.Tokens.Jwt 4.x, not served here):
// writes a token in its compact form: base64url(header).base64url(payload).base64url(signature).
// The payload holds iss, aud, nbf and exp (Unix seconds) and the claims by their types (several
// claims of one type become an array); the signature is HMAC-SHA256 over the first two parts with
// the bytes of the symmetric signing key. An unsigned token gets "alg":"none" and no signature.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;

namespace System.IdentityModel.Tokens
{
    /// <summary>
    /// The library's handler also reads and validates tokens; this stub only writes them.
    /// </summary>
    public class JwtSecurityTokenHandler
    {
        private const string HmacSha256Signature = "http://www.w3.org/2001/04/xmldsig-more#hmac-sha256";

        private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public string WriteToken(SecurityToken token)
        {
            var jwt = token as JwtSecurityToken;
            if (jwt == null)
                throw new ArgumentException("Only a JwtSecurityToken can be written.", nameof(token));

            SigningCredentials credentials = jwt.SigningCredentials;
            // Unlike the library, which can also sign with asymmetric keys such as RSA, this stub
            // accepts only HMAC-SHA256 and throws NotSupportedException for any other algorithm.
            if (credentials != null && credentials.SignatureAlgorithm != HmacSha256Signature)
                throw new NotSupportedException("The signature algorithm '" + credentials.SignatureAlgorithm + "' is not supported.");

            string header = "{\"alg\":\"" + (credentials == null ? "none" : "HS256") + "\",\"typ\":\"JWT\"}";
            string signingInput = Base64UrlEncode(Encoding.UTF8.GetBytes(header)) + "." + Base64UrlEncode(Encoding.UTF8.GetBytes(WritePayload(jwt)));
            if (credentials == null)
                return signingInput + ".";

            var key = credentials.SigningKey as SymmetricSecurityKey;
            if (key == null)
                throw new NotSupportedException("Only a symmetric key can sign the token.");
            using (var hmac = new HMACSHA256(key.GetSymmetricKey()))
            {
                byte[] signature = hmac.ComputeHash(Encoding.ASCII.GetBytes(signingInput));
                return signingInput + "." + Base64UrlEncode(signature);
            }
        }

        private static string WritePayload(JwtSecurityToken jwt)
        {
            var members = new List<string>();
            if (jwt.Issuer != null)
                members.Add(JsonString("iss") + ":" + JsonString(jwt.Issuer));
            if (jwt.Audience != null)
                members.Add(JsonString("aud") + ":" + JsonString(jwt.Audience));
            foreach (IGrouping<string, Claim> claims in jwt.Claims.GroupBy(claim => claim.Type))
            {
                List<string> values = claims.Select(claim => JsonString(claim.Value)).ToList();
                members.Add(JsonString(claims.Key) + ":" + (values.Count == 1 ? values[0] : "[" + string.Join(",", values) + "]"));
            }
            if (jwt.NotBefore.HasValue)
                members.Add(JsonString("nbf") + ":" + UnixSeconds(jwt.NotBefore.Value));
            if (jwt.Expires.HasValue)
                members.Add(JsonString("exp") + ":" + UnixSeconds(jwt.Expires.Value));
            return "{" + string.Join(",", members) + "}";
        }

        private static string UnixSeconds(DateTime utc)
        {
            return ((long)(utc - UnixEpoch).TotalSeconds).ToString(CultureInfo.InvariantCulture);
        }

        private static string JsonString(string value)
        {
            var json = new StringBuilder("\"");
            foreach (char c in value)
            {
                switch (c)
                {
                    case '"': json.Append("\\\""); break;
                    case '\\': json.Append("\\\\"); break;
                    case '\b': json.Append("\\b"); break;
                    case '\f': json.Append("\\f"); break;
                    case '\n': json.Append("\\n"); break;
                    case '\r': json.Append("\\r"); break;
                    case '\t': json.Append("\\t"); break;
                    default:
                        if (c < ' ')
                            json.Append("\\u").Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
                        else
                            json.Append(c);
                        break;
                }
            }
            return json.Append('"').ToString();
        }

        private static string Base64UrlEncode(byte[] bytes)
        {
            return Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
        }
    }
}
