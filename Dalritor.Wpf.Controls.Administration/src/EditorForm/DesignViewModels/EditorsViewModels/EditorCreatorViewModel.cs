/*
 * Wraps an editor design creator for the designer, exposing its inner control creator and that
 * creator's Name, both read through the wrapped object on each access. Two wrappers are equal when
 * their control creators have the same runtime type name, and the hash code uses that same name.
 * Only the short type name is compared, so creator classes with one name in different namespaces
 * count as equal.
 */
using System.ComponentModel;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels
{
    public class EditorCreatorViewModel : ViewModelBase
    {
        /// <summary>
        /// Hidden from property browsing, which leaves Name as the visible member.
        /// </summary>
        [Browsable(false)]
        public EditorFormControlCreator EditorCreator
        {
            get { return EditorDesignCreator.EditorControlCreator; }
        }

        [Browsable(false)]
        public EditorFormControlDesignCreator EditorDesignCreator { get; }

        public EditorCreatorViewModel(EditorFormControlDesignCreator editorDesignCreator)
        {
            EditorDesignCreator = editorDesignCreator;
        }

        public string Name
        {
            get { return EditorCreator.Name; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((EditorCreatorViewModel) obj);
        }

        protected bool Equals(EditorCreatorViewModel other)
        {
            // Instances are not compared, so two separate creators of the same class are equal
            // even if they are configured differently.
            return EditorCreator.GetType().Name == other.EditorCreator.GetType().Name;
        }

        public override int GetHashCode()
        {
            // Hashes the same short type name that Equals compares, so equal wrappers always give
            // equal hash codes.
            return EditorCreator?.GetType().Name.GetHashCode() ?? 0;
        }

        public static bool operator ==(EditorCreatorViewModel left, EditorCreatorViewModel right)
        {
            // object.Equals returns true for two nulls and false for one null; otherwise it calls
            // the overridden Equals(object).
            return Equals(left, right);
        }

        public static bool operator !=(EditorCreatorViewModel left, EditorCreatorViewModel right)
        {
            return !Equals(left, right);
        }
    }
}
