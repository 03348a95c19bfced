/*
 * Identity shared by users and roles: a unique identifier with active and built-in flags, plus a
 * description that subclasses can replace and that ToString returns.
 */
using System;
using Dalritor.Core.Common;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Основная информация о субъекте безопасности (пользователе или роли)
    /// </summary>
    [Serializable]
    public class SIDInfo : ISIDInfo
    {
        public SIDInfo(IUniqueIdentifier uid, bool isActive, bool isBuiltIn)
        {
            UID = uid;
            IsActive = isActive;
            IsBuiltIn = isBuiltIn;
        }

        public IUniqueIdentifier UID { get; private set; }

        public virtual string SIDDescription
        {
            // A null UID gives a null description, and so a null ToString, instead of an
            // exception.
            get { return UID?.ToString(); }
        }

        public bool IsBuiltIn { get; set; }

        public bool IsActive { get; set; }

        public override string ToString()
        {
            return SIDDescription;
        }
    }
}
