/*
 * Lightweight aircraft placement identified only by its unique identifier: equality and hash codes
 * both delegate to that identifier, so two instances with equal identifiers count as one placement
 * in sets and dictionaries.
 */
using Dalritor.Core.Common;
using Dalritor.Toir.Interfaces.Entity;
using System;

namespace Dalritor.Toir.Entities.Lite
{
    /// <summary> Стандартная позиция самолета </summary>
    public class StandardPlacement : IStandardPlacement, IEquatable<StandardPlacement>
    {
        #region Constructor

        /// <summary> Конструктор </summary>
        public StandardPlacement(IUniqueIdentifier uid)
        {
            // The identifier is the sole state and the field is readonly, so the reference behind
            // the hash code is fixed after construction.
            _uid = uid;
        }

        #endregion

        #region Fields

        /// <summary> Id </summary>
        private readonly IUniqueIdentifier _uid;

        #endregion

        #region Public Interface

        #region IUniqueIdentifiable implementation
        /// <summary> Id </summary>
        public IUniqueIdentifier Uid { get { return _uid; } }
        #endregion

        #region IEquatable<StandardPlacement> implementation
        public bool Equals(StandardPlacement other)
        {
            if (other == null) { return false; }

            if (ReferenceEquals(this, other)) { return true; }

            return _uid.Equals(other._uid);
        }
        #endregion
        public override bool Equals(object obj)
        {
            if (obj == null) { return false; }

            if (ReferenceEquals(this, obj)) { return true; }

            // An exact runtime type match is required, so a subclass instance never equals a plain
            // StandardPlacement even with the same identifier.
            if (obj.GetType() != this.GetType()) { return false; }

            return this.Equals((StandardPlacement)obj);
        }
        #region IEquatable<IStandardPlacement> implementation
        public bool Equals(IStandardPlacement obj)
        {
            if (obj == null) { return false; }

            if (ReferenceEquals(this, obj)) { return true; }

            // Another IStandardPlacement implementation is unequal even when its Uid matches,
            // since only the same runtime type reaches the identifier comparison.
            if (obj.GetType() != this.GetType()) { return false; }

            return this.Equals((StandardPlacement)obj);
        }
        #endregion

        #endregion
        #region Методы вспомогательные

        public override int GetHashCode()
        {
            return _uid.GetHashCode();
        }

        #endregion
    }
}
