/*
 * Value type pairing an identity with its context token; copying it copies the references, so the
 * copies share one token.
 */
namespace Dalritor.Core.Security
{
    public struct SecurityInfo
    {
        public ISecurityIdentity Identity;
        public SecurityContextToken Token;

        public SecurityInfo(ISecurityIdentity identity, SecurityContextToken token)
        {
            Identity = identity;
            Token = token;
        }
    }
}
