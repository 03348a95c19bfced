/*
 * Wraps one PropertyHierarchyData level for editing in the form. Sort, EmptyValue and
 * SortPropertyName read and write the wrapped data directly, while the icon is resolved through
 * the icon table into an ImageSource the view can show. For a reference-typed property it also
 * builds the list of that type's sub-properties that the level may be sorted by. EditImageCommand
 * opens an icon picker and, on OK, writes the chosen icon id back into the data.
 */
using System.Collections.Generic;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Data;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.SelectIcon;

namespace Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor
{
    public class PropertyHierarchyDataViewModel : ViewModelBase
    {
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IEntityIconTable _entityIconTable;
        private ImageSource _iconImage;

        public PropertyHierarchyDataViewModel(PropertyHierarchyData data, IUIApplicationService uiApplicationService, IEntityIconTable entityIconTable)
        {
            _uiApplicationService = uiApplicationService;
            _entityIconTable = entityIconTable;
            Data = data;

            EditImageCommand = new ActionCommand(DoEditImage);
            // If there is no icon id, or the table returns nothing for it, IconImage stays null.
            IconImage = data.IconId != null ? _entityIconTable.GetIconById(data.IconId.Value)?.Bitmap : null;

            // Only reference-typed properties get sub-properties to sort by; for any other type,
            // SortPropertyNameList is an empty list.
            CanEditSortPropertyName = data.Property.PropertyType.IsReferenceType;

            List<GenericItemInfo<string>> tmpList = new List<GenericItemInfo<string>>();

            if (CanEditSortPropertyName)
            {
                // The first entry has an empty name and value, which gives the list a blank choice
                // ahead of the real sub-properties.
                tmpList.Add(new GenericItemInfo<string>() { Name = string.Empty, Value = string.Empty });

                foreach (var property in data.Property.GetPropertyType().GetSortedProperties(false))
                {
                    // The caption is shown to the user, while the property's Name is the value
                    // stored in SortPropertyName.
                    tmpList.Add(new GenericItemInfo<string>() { Name = PropertyUIHelper.GetCaption(property), Value = property.Name });
                }
            }

            SortPropertyNameList = tmpList;
        }

        public PropertyHierarchyData Data { get; }

        public string DisplayPropertyName => Data.DisplayPropertyName;

        /// <summary>
        /// These pass-through properties write straight into Data and raise no change notification
        /// of their own.
        /// </summary>
        public PropertyHierarchyData.SortType Sort
        {
            get => Data.Sort;
            set => Data.Sort = value;
        }

        public string EmptyValue
        {
            get => Data.EmptyValue;
            set => Data.EmptyValue = value;
        }

        public string SortPropertyName
        {
            get => Data.SortPropertyName;
            set => Data.SortPropertyName = value;
        }

        public bool CanEditSortPropertyName { get; }

        public ImageSource IconImage
        {
            get => _iconImage;
            set => this.SetPropertyValue(ref _iconImage, value, nameof(IconImage));
        }

        public IEnumerable<GenericItemInfo<string>> SortPropertyNameList { get; }
        public ICommand EditImageCommand { get; }

        private void DoEditImage()
        {
            SelectImageWindow form = new SelectImageWindow();
            SelectIconWindowViewModel viewModel = new SelectIconWindowViewModel(_uiApplicationService, _entityIconTable);
            form.DataContext = viewModel;
            if (Data.IconId != null)
            {
                // Preselects the current icon so the picker opens on the existing choice.
                viewModel.SelectIcon(Data.IconId.Value);
            }
            var dialogResult = _uiApplicationService.ShowWpfDialog(form);
            // A null dialog result counts as cancel; only an explicit true writes the selection
            // back.
            if (dialogResult ?? false)
            {
                // The id becomes null when no icon entity is selected. The displayed image is
                // taken from the dialog's SelectedImage, not looked up again in the icon table.
                Data.IconId = viewModel.SelectedEntityIcon?.Id;
                IconImage = viewModel.SelectedImage;
            }
        }
    }
}
