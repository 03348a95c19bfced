/*
 * Wraps list view settings for the designer, showing the settings caption as Name and the entity
 * type's display name as TypeName. Equality compares the settings Name, which can differ from the
 * displayed caption. Missing settings count as a null name.
 */
using System.ComponentModel;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;

namespace Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels
{
    public class ListViewDesignViewModel : ViewModelBase
    {
        protected bool Equals(ListViewDesignViewModel other)
        {
            // For example, two distinct settings objects whose Name is "Orders" are equal even if
            // their captions differ.
            return Equals(ViewFormSettings?.Name, other.ViewFormSettings?.Name);
        }

        public override int GetHashCode()
        {
            return ViewFormSettings?.GetHashCode() ?? 0;
        }

        public static bool operator ==(ListViewDesignViewModel left, ListViewDesignViewModel right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ListViewDesignViewModel left, ListViewDesignViewModel right)
        {
            return !Equals(left, right);
        }

        public ListViewSettings ViewFormSettings { get; }

        public ListViewDesignViewModel(ListViewSettings listViewSettings)
        {
            ViewFormSettings = listViewSettings;
        }

        public string Name
        {
            // Null settings or a null caption yield an empty string, so ToString never returns
            // null.
            get { return ViewFormSettings?.Caption ?? ""; }
        }

        public string TypeName
        {
            // Unlike Name, there is no null guard here, so both the settings and its EntityType
            // must be set.
            get { return ViewFormSettings.EntityType.DisplayName; }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((ListViewDesignViewModel) obj);
        }

        public override string ToString()
        {
            // Lists that display items through ToString show the caption.
            return Name;
        }
    }
}
