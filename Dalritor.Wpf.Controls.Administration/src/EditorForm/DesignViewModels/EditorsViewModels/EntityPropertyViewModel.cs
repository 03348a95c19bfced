/*
 * Wraps a runtime property for selection in the designer and shows its caption as Name. Two
 * wrappers are equal when their Property objects are equal by the property's own Equals, and the
 * hash code follows the same property.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels
{
    public class EntityPropertyViewModel : ViewModelBase
    {
        protected bool Equals(EntityPropertyViewModel other)
        {
            // Static object.Equals handles a null Property on either side, and two null properties
            // count as equal.
            return Equals(Property, other.Property);
        }

        public override int GetHashCode()
        {
            return Property?.GetHashCode() ?? 0;
        }

        public static bool operator ==(EntityPropertyViewModel left, EntityPropertyViewModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(EntityPropertyViewModel left, EntityPropertyViewModel right)
        {
            return !Equals(left, right);
        }

        public IRuntimePropertyInfo Property { get; }

        public EntityPropertyViewModel(IRuntimePropertyInfo property)
        {
            Property = property;
        }

        public string Name
        {
            // The property must also implement IProperty, because the explicit cast throws
            // otherwise.
            get { return ((IProperty) Property).Caption; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact runtime type must match, so an instance of a derived class never equals a
            // base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((EntityPropertyViewModel) obj);
        }
    }
}
