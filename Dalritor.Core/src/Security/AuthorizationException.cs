/*
 * Security exception carrying an AuthorizationError code, which SecurityClient.AcquireCredential
 * sets to tell failed sign-ins apart.
 */
namespace Dalritor.Core.Security
{
    public class AuthorizationException : SecurityException
    {
        public AuthorizationException(AuthorizationError errorCode, string message) : base(message)
        {
            ErrorCode = errorCode;
        }

        public AuthorizationError ErrorCode { get; }
    }
}
