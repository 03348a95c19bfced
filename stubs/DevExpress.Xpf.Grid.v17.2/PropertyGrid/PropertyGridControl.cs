// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Grid.v17.2): DevExpress.Xpf.PropertyGrid.PropertyGridControl. It draws nothing of its own;
// only the members that the parts call are here.

using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using DevExpress.Xpf.Grid;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>
    /// Shows the properties of SelectedObject (or of all SelectedObjects). <see cref="SetPropertyValue"/>
    /// checks a new value through the definition of the property, sets it on the selected objects and
    /// raises CellValueChanged. It draws nothing of its own.
    /// </summary>
    [ContentProperty("PropertyDefinitions")]
    public class PropertyGridControl : Control
    {
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register(nameof(SelectedObject), typeof(object), typeof(PropertyGridControl));

        public static readonly DependencyProperty SelectedObjectsProperty =
            DependencyProperty.Register(nameof(SelectedObjects), typeof(IEnumerable), typeof(PropertyGridControl));

        public PropertyGridControl()
        {
            PropertyDefinitions = new PropertyDefinitionCollection();
            PropertyDefinitions.CollectionChanged += (sender, e) =>
            {
                if (e.OldItems != null)
                {
                    foreach (var item in e.OldItems)
                    {
                        RemoveLogicalChild(item);
                    }
                }

                if (e.NewItems != null)
                {
                    foreach (var item in e.NewItems)
                    {
                        AddLogicalChild(item);
                    }
                }
            };
        }

        public object SelectedObject
        {
            get { return GetValue(SelectedObjectProperty); }
            set { SetValue(SelectedObjectProperty, value); }
        }

        public IEnumerable SelectedObjects
        {
            get { return (IEnumerable)GetValue(SelectedObjectsProperty); }
            set { SetValue(SelectedObjectsProperty, value); }
        }

        public PropertyDefinitionCollection PropertyDefinitions { get; }

        public event CellValueChangedEventHandler CellValueChanged;

        /// <summary>Reads the property values of the selected objects again (no values are kept here, so there is nothing to drop).</summary>
        public void InvalidateData()
        {
        }

        /// <summary>Sets a property of the selected objects, unless the property's definition refuses the value.</summary>
        public bool SetPropertyValue(string path, object value)
        {
            var targets = SelectedObjects != null ? SelectedObjects.Cast<object>().ToList() : new[] { SelectedObject }.Where(o => o != null).ToList();

            if (targets.Count == 0)
            {
                return false;
            }

            var property = TypeDescriptor.GetProperties(targets[0])[path];
            var oldValue = property?.GetValue(targets[0]);
            var definition = PropertyDefinitions.OfType<PropertyDefinition>().FirstOrDefault(d => d.Path == path);
            object errorContent;

            if (definition != null && !definition.RaiseValidateCell(oldValue, value, out errorContent))
            {
                return false;
            }

            foreach (var target in targets)
            {
                TypeDescriptor.GetProperties(target)[path]?.SetValue(target, value);
            }

            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(DataControlBase.InvalidRowHandle, null, value, oldValue, targets[0]));
            return true;
        }
    }
}
