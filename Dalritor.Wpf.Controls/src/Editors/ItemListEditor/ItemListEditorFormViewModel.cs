/*
 * Edits a list of allowed values kept in a CustomEnum read from an item-list metaproperty,
 * exchanged with the caller as one string through Value. Values appear as ValueViewModel items,
 * and ItemValue proxies the selected item's value for the editor control in the form. The
 * CustomEnum is shared state: reading Value rebuilds it from the items, and writing Value parses
 * into it and rebuilds the items. A display getter chosen from the type formats colors and dates;
 * other values use ToString.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Microsoft.Scripting.Utils;

namespace Dalritor.Wpf.Controls.Editors.ItemListEditor
{
    public class ItemListEditorFormViewModel : ViewModelBase, IMetapropertyValueEditor<string>
    {
        private readonly Func<object, string> _getDisplayValue;        
        private ValueViewModel _selectedItem;
        private readonly CustomEnum _customEnum;
        private readonly EntityType _entityType;

        public ObservableCollection<ValueViewModel> ItemsSource { get; } = new ObservableCollection<ValueViewModel>();

        /// <summary>
        /// The metaproperty provider supplies the item list, and the entity type decides display
        /// formatting, default values and the model used for parsing.
        /// </summary>
        private ItemListEditorFormViewModel(Dalritor.Core.DataStruct.Meta.IObjectMetaPropertyProvider metaPropertyProvider, EntityType entityType)
        {
            _customEnum = Dalritor.Core.DataStruct.Meta.ItemListMetaProperty.GetItemList(metaPropertyProvider);
            _entityType = entityType;
            _getDisplayValue = GetDisplayValueGetter(_entityType);

            AddCommand = new RelayCommand(DoAdd);
            DeleteCommand = new RelayCommand(DoDelete, CanDelete);
        }

        /// <summary>
        /// The property serves as both provider and source of its type; the getter is then rebuilt
        /// from the property so its own date-time setting applies.
        /// </summary>
        public ItemListEditorFormViewModel(IRuntimePropertyInfo property)
            : this(property, property.PropertyType)
        {
            _getDisplayValue = GetDisplayValueGetter(property);
        }

        public ItemListEditorFormViewModel(EntityType entityType)
            : this(entityType, entityType)
        {
        }
        
        public ValueViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // ItemValue is raised together with SelectedItem so the bound editor shows the
                // newly selected value.
                this.SetPropertyValue(ref _selectedItem, value, new[] { nameof(SelectedItem), nameof(ItemValue) });
                DeleteCommand.OnCanExecuteChanged(null);
            }
        }

        public object ItemValue
        {
            get { return SelectedItem?.Value; }
            set
            {
                // With no selection the assignment is dropped silently.
                if (SelectedItem != null)
                {
                    SelectedItem.Value = value;
                    OnPropertyChanged(nameof(ItemValue));                    
                }
            }
        }

        public string Value
        {
            get
            {
                // Each read overwrites the enum's contents with the current items before
                // serializing.
                _customEnum.Clear();
                _customEnum.AddRange(ItemsSource.Select(v => v.Value));
                return _customEnum.ToString();
            }
            set
            {
                // Existing view models are replaced; the entity type's model is passed to the
                // parser.
                _customEnum.FromString(value, _entityType.Model);

                ItemsSource.Clear();
                ItemsSource.AddRange(_customEnum.Select(v => new ValueViewModel(v, _getDisplayValue)).ToArray());
            }
        }

        public ICommand AddCommand { get; }

        public RelayCommand DeleteCommand { get; }

        private void DoAdd()
        {
            object defaultValue;

            // Strings get a placeholder text and dates the current time. Other types get a fresh
            // instance of the entity's system type, which needs a parameterless constructor unless
            // it is a value type.
            if (_customEnum.Type == typeof(string))
                defaultValue = "Новое значение";
            else if (_customEnum.Type == typeof(DateTime))
                defaultValue = DateTime.Now;
            else defaultValue = Activator.CreateInstance(_entityType.SystemType);

            var newValue = new ValueViewModel(defaultValue, _getDisplayValue);
            ItemsSource.Add(newValue);
            SelectedItem = newValue;
        }

        private void DoDelete()
        {
            if (!CanDelete()) return;
            ItemsSource.Remove(SelectedItem);
            SelectedItem = null;
        }

        private bool CanDelete()
        {
            return SelectedItem != null;
        }

        /// <summary>
        /// Colors are stored as ARGB integers and passed through ToHexString, while non-integers
        /// give null. Dates use the current culture's general pattern with time, or its short date
        /// pattern. Null means DisplayValue falls back to ToString.
        /// </summary>
        private Func<object, string> GetDisplayValueGetter(EntityType entityType)
        {
            if (entityType.IsColorType())
                return new Func<object, string>(o => o is int ? Color.FromArgb((int)o).ToHexString() : null);
            if (entityType.IsDateTimeType())
            {
                if (entityType.GetShowDateTime())
                    return new Func<object, string>(o => (o as DateTime?)?.ToString("G"));
                else
                    return new Func<object, string>(o => (o as DateTime?)?.ToString("d"));
            }
            return null;
        }

        /// <summary>
        /// Same choice as above, but the date-time display setting is read from the property rather
        /// than its type.
        /// </summary>
        private Func<object, string> GetDisplayValueGetter(IRuntimePropertyInfo property)
        {
            if (property.PropertyType.IsColorType())
                return new Func<object, string>(o => o is int ? Color.FromArgb((int)o).ToHexString() : null);
            if (property.PropertyType.IsDateTimeType())
            {
                if (property.GetShowDateTime())
                    return new Func<object, string>(o => (o as DateTime?)?.ToString("G"));
                else
                    return new Func<object, string>(o => (o as DateTime?)?.ToString("d"));
            }
            return null;
        }
    }

    public class ValueViewModel : ViewModelBase
    {
        private object _value;
        private readonly Func<object, string> _getDisplayValue;

        public ValueViewModel(object value, Func<object, string> getDisplayValue = null)
        {
            _value = value;
            _getDisplayValue = getDisplayValue;
        }

        public object Value
        {
            get => _value;
            // DisplayValue is raised too because it is computed from Value.
            set => this.SetPropertyValue(ref _value, value, new[] { nameof(Value), nameof(DisplayValue) });
        }

        public string DisplayValue
        {
            get
            {
                if (_getDisplayValue == null)
                    return Value.ToString();
                return _getDisplayValue(Value);
            }
        }
    }
}
