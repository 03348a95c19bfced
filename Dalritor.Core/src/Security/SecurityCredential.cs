/*
 * Serializable wrapper around one UserInfo, the result of a successful AcquireCredential. UserName
 * reads and writes the wrapped user's Login, so setting it changes that UserInfo, and both
 * accessors throw if the user is null.
 */
using System;

namespace Dalritor.Core.Security
{
    [Serializable]
    public class SecurityCredential
    {
        private readonly UserInfo _user;

        public SecurityCredential(UserInfo user)
        {
            _user = user;
        }


        public string UserName
        {
            get
            {
                return User.Login;
            }
            set
            {
                User.Login = value;
            }
        }

        public UserInfo User
        {
            get
            {
                return _user;
            }
        }
    }
}
