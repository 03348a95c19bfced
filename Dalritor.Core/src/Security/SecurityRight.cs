using System;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Набор типов прав (флаги <see cref="SecurityRightTypes"/>)
    /// </summary>
    [Serializable]
    public class SecurityRight
    {
        public SecurityRight()
        {
        }

        public SecurityRight(SecurityRightTypes rights)
        {
            Rights = rights;
        }

        /// <summary>
        /// Флаги прав
        /// </summary>
        public SecurityRightTypes Rights { get; set; }

        /// <summary>
        /// True when every flag of the given type is in the set; the empty type is never contained.
        /// </summary>
        public bool this[SecurityRightTypes rightType]
        {
            get { return rightType != SecurityRightTypes.None && (Rights & rightType) == rightType; }
            set
            {
                if (value)
                {
                    Add(rightType);
                }
                else
                {
                    Remove(rightType);
                }
            }
        }

        public void Add(SecurityRightTypes rights)
        {
            Rights |= rights;
        }

        public void Remove(SecurityRightTypes rights)
        {
            Rights &= ~rights;
        }

        public override string ToString()
        {
            return Rights.ToString();
        }
    }
}
