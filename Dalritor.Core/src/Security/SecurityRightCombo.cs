using System;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Комбинация разрешенных и запрещенных прав. Запрет сильнее разрешения.
    /// </summary>
    [Serializable]
    public class SecurityRightCombo
    {
        public SecurityRightCombo()
        {
            Allowed = new SecurityRight();
            Denied = new SecurityRight();
        }

        public SecurityRightCombo(SecurityRightTypes allowed, SecurityRightTypes denied)
        {
            Allowed = new SecurityRight(allowed);
            Denied = new SecurityRight(denied);
        }

        /// <summary>
        /// Разрешенные права
        /// </summary>
        public SecurityRight Allowed { get; set; }

        /// <summary>
        /// Запрещенные права
        /// </summary>
        public SecurityRight Denied { get; set; }

        /// <summary>
        /// Действующие права: разрешенные без запрещенных
        /// </summary>
        public SecurityRight Effective
        {
            get { return new SecurityRight(Allowed.Rights & ~Denied.Rights); }
        }

        /// <summary>
        /// True when nothing is allowed or denied.
        /// </summary>
        public bool IsEmpty
        {
            get { return Allowed.Rights == SecurityRightTypes.None && Denied.Rights == SecurityRightTypes.None; }
        }

        /// <summary>
        /// Adds the allowed and the denied rights of another combo to this one.
        /// </summary>
        /// <summary>
        /// A copy with the same allowed and denied rights, which can be changed without changing this one.
        /// </summary>
        public SecurityRightCombo Clone()
        {
            return new SecurityRightCombo(Allowed.Rights, Denied.Rights);
        }

        public void Combine(SecurityRightCombo other)
        {
            if (other == null)
            {
                return;
            }
            Allowed.Add(other.Allowed.Rights);
            Denied.Add(other.Denied.Rights);
        }

        public override string ToString()
        {
            return $"+{Allowed} -{Denied}";
        }
    }
}
