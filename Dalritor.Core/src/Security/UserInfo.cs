/*
 * Extends the subject record with a user's login, display name, group, security question and
 * answer, e-mail, password hash, and the unfinished-registration and Windows flags. The active and
 * built-in flags go to the base constructor. The description, and so ToString, shows the user name
 * and falls back to the login when the name is null or empty.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Описывает пользователя
    /// </summary>
    [Serializable]
    public class UserInfo : SIDInfo
    {
        public UserInfo(IUniqueIdentifier uid, string login, string userName, IUniqueIdentifier groupSid, string question, string answer,
            bool isBuiltIn, string email, string passwordHash, bool isActive, bool registrationNotFinished, bool isWindows)
            : base(uid, isActive, isBuiltIn)
        {
            Login = login;
            UserName = userName;
            GroupSid = groupSid;
            Question = question;
            Answer = answer;
            Email = email;
            PasswordHash = passwordHash;
            RegistrationNotFinished = registrationNotFinished;
            IsWindows = isWindows;
        }

        /// <summary>
        /// Логин
        /// </summary>
        public string Login { get; set; }

        /// <summary>
        /// Имя пользователя
        /// </summary>
        public string UserName { get; set; }

        public IUniqueIdentifier GroupSid { get; set; }

        public string Question { get; set; }

        public string Answer { get; set; }

        public string Email { get; set; }

        public string PasswordHash { get; set; }

        public bool RegistrationNotFinished { get; set; }

        /// <summary>
        /// Пользователь Windows (проверяется в ActiveDirectory)
        /// </summary>
        public bool IsWindows { get; set; }

        public override string SIDDescription
        {
            // For example, an empty UserName with Login "operator" gives "operator", and a null
            // UserName with a null Login gives null.
            get { return string.IsNullOrEmpty(UserName) ? Login : UserName; }
        }

        public override string ToString()
        {
            return SIDDescription;
        }
    }
}
