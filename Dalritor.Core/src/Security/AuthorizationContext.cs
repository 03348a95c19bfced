/*
 * Holds one switch, CachingEntityRightsAllowed, which is true unless the constructor is given
 * false; SecurityClient creates one with the default.
 */
namespace Dalritor.Core.Security
{
    public class AuthorizationContext
    {
        public AuthorizationContext(bool cachingEntityRightsAllowed = true)
        {
            CachingEntityRightsAllowed = cachingEntityRightsAllowed;
        }

        public bool CachingEntityRightsAllowed { get; set; }
    }
}
