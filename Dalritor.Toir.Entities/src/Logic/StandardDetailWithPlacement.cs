/*
 * Pairs a required standard detail with an optional placement and gives the pair value equality:
 * two instances are equal when both components are equal by their own Equals, and the hash
 * combines both so equal pairs hash alike.
 */
using System;
using Dalritor.Toir.Interfaces.Entity;

namespace Dalritor.Toir.Entities.Logic
{
    public class StandardDetailWithPlacement : IStandardDetailWithPlacement, IEquatable<StandardDetailWithPlacement>
    {
        private readonly IStandardDetailWithMethods _standardDetail;
        private readonly IStandardPlacement _standardPlacement;

        public StandardDetailWithPlacement(IStandardDetailWithMethods standardDetail, IStandardPlacement standardPlacement)
        {
            // Only the detail is checked; a null placement is accepted, and equality and hashing
            // treat it as a value.
            if (standardDetail == null)
                throw new ArgumentNullException(nameof(standardDetail));
            _standardDetail = standardDetail;
            _standardPlacement = standardPlacement;
        }

        public IStandardDetailWithMethods StandardDetail => _standardDetail;

        public IStandardPlacement StandardPlacement => _standardPlacement;

        public bool Equals(StandardDetailWithPlacement other)
        {
            if (other == null)
                return false;
            if (ReferenceEquals(this, other))
                return true;

            return Equals(_standardDetail, other._standardDetail) && Equals(_standardPlacement, other._standardPlacement);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            // An exact type match keeps Equals symmetric, so a subclass instance never equals a
            // base instance.
            if (obj.GetType() != GetType())
                return false;
            return Equals((StandardDetailWithPlacement) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Multiplying the first hash by 397 before the XOR keeps swapped components apart;
                // a null component adds 0, and unchecked lets the product wrap on overflow.
                return ((_standardDetail != null ? _standardDetail.GetHashCode() : 0) * 397) ^ (_standardPlacement != null ? _standardPlacement.GetHashCode() : 0);
            }
        }

        public static bool operator ==(StandardDetailWithPlacement left, StandardDetailWithPlacement right)
        {
            // Static object.Equals handles null on either side, so two nulls compare equal.
            return Equals(left, right);
        }

        public static bool operator !=(StandardDetailWithPlacement left, StandardDetailWithPlacement right)
        {
            return !Equals(left, right);
        }
    }
}
