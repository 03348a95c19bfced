/*
 * Describes a role as an SIDInfo: a UID with a role name, an optional description and a
 * registration flag. The name also serves as the SID description and as ToString. Equality and
 * hashing between roles rest on the UID alone.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Описывает роль группы
    /// </summary>
    [Serializable]
    public class RoleInfo : SIDInfo
    {
        /// <summary>
        /// Stays false unless the four-argument constructor sets it.
        /// </summary>
        private bool _registration;
        private string _description = string.Empty;
        private string _roleName = string.Empty;

        /// <summary>
        /// Same as the three-argument constructor with isBuiltIn set to false.
        /// </summary>
        public RoleInfo(IUniqueIdentifier uid, string roleName) : base(uid, true, false)
        {
            _roleName = roleName;
        }

        public RoleInfo(IUniqueIdentifier uid, string roleName, bool isBuiltIn)
            : base(uid, true, isBuiltIn)
        {
            _roleName = roleName;
        }

        public RoleInfo(IUniqueIdentifier uid, string roleName, bool isBuiltIn, bool registration)
            : base(uid, true, isBuiltIn)
        {
            _roleName = roleName;
            _registration = registration;
        }

        public string RoleName
        {
            get
            {
                return _roleName;
            }
            set
            {
                _roleName = value;
            }
        }

        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
            }
        }

        /// <summary>
        /// Если роль может быть назначена пользователю при регистрации, то будет добавлена в группу <see cref="BuiltInGroupInfo.ROLLSREGISTRATION_GROUP"/>.
        /// </summary>
        public bool Registration
        {
            get
            {
                return _registration;
            }
            set
            {
                _registration = value;
            }
        }

        #region SIDInfo members

        /// <summary>
        /// The role name is also what SIDInfo reports as the description.
        /// </summary>
        public override string SIDDescription
        {
            get { return _roleName; }
        }

        #endregion

        public override string ToString()
        {
            return _roleName;
        }

        /// <summary>
        /// Two roles are equal when their UIDs are equal, whatever their names; any other object
        /// falls back to SIDInfo's equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is RoleInfo)
            {
                return UID.Equals(((RoleInfo)obj).UID);
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Uses the UID so that it agrees with Equals for roles.
        /// </summary>
        public override int GetHashCode()
        {
            return UID.GetHashCode();
        }
    }
}
