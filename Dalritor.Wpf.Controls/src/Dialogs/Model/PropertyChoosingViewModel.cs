/*
 * Builds the list of properties a user can choose from for an entity type and, when a starting
 * property is given, opens the tree along its dotted path to preselect it. Each cumulative prefix
 * of the path is matched against the current level, then that node's children are loaded and
 * become the next level. OK is enabled only while a property is selected.
 */
using System;
using System.Linq;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    public class PropertyChoosingViewModel : ViewModelBase
    {
        private PropertyChoosingPropertyViewModel _currentProperty;

        public PropertyChoosingViewModel(EntityType type, CombinedEntityPropertyInfo property)
        {
            Properties = new ObservableList<PropertyChoosingPropertyViewModel>(type.GetSortedProperties(false).Select(
                p => new PropertyChoosingPropertyViewModel(new CombinedEntityPropertyInfo(type, p.Name))));

            if (property != null)
            {
                var pathItems = property.Path.Split(new[] { '.' });

                var curPath = string.Empty;
                var curSet = Properties;
                PropertyChoosingPropertyViewModel curProp = null;
                // For a path "A.B.C" the prefixes tried are "A", "A.B", then "A.B.C". If any
                // prefix has no match, the loop breaks with curProp null, so nothing is
                // preselected; only a full match selects.
                for (var i = 0; i < pathItems.Length; i++)
                {
                    if (i == 0)
                        curPath = pathItems[0];
                    else
                        curPath = $"{curPath}.{pathItems[i]}";

                    curProp = curSet?.FirstOrDefault(p => p.Property.Path == curPath);
                    if (curProp == null)
                        break;
                    // Children must be loaded before they are read, because the next prefix is
                    // searched among them. The null-conditional on curSet covers a node whose
                    // Children is null.
                    curProp.LoadChildren();
                    curSet = curProp.Children;
                }

                if (curProp != null)
                    CurrentProperty = curProp;
            }
        }

        public ObservableList<PropertyChoosingPropertyViewModel> Properties { get; }

        public PropertyChoosingPropertyViewModel CurrentProperty
        {
            get => _currentProperty;
            // Names IsOKEnabled as well, because that flag is derived from this field.
            set => SetPropertyValue(ref _currentProperty, value, nameof(CurrentProperty), nameof(IsOKEnabled));
        }

        public bool IsOKEnabled => CurrentProperty != null;
    }
}
