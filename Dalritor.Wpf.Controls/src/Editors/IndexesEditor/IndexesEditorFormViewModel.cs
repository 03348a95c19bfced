/*
 * Edits the list of indexes of an entity type, held as one serialized string in Value and as
 * IndexViewModel items while the dialog is open. Add and Edit both go through
 * SelectPropertiesForIndex. It loops the property selector until the chosen properties pass the
 * SQL adapter's length check and do not duplicate another index, or until the user cancels. The
 * edit and delete commands depend on SelectedItem, whose setter refreshes their enabled state.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Microsoft.Scripting.Utils;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Common.Resource;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Core.QueryBuilder;
using Dalritor.Wpf.Controls.Dialogs;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Wpf.Controls.Editors.IndexesEditor
{
    public class IndexesEditorFormViewModel : ViewModelBase, IMetapropertyValueEditor<string>
    {
        private readonly EntityType _entityType;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISqlAdapter _sqlAdapter;
        private IndexViewModel _selectedItem;

        public ObservableCollection<IndexViewModel> ItemsSource { get; } = new ObservableCollection<IndexViewModel>();

        public IndexesEditorFormViewModel(EntityType entityType, IUIApplicationService uiApplicationService, ISqlAdapter sqlAdapter)
        {
            _entityType = entityType;
            _uiApplicationService = uiApplicationService;
            _sqlAdapter = sqlAdapter;

            AddCommand = new RelayCommand(DoAdd);
            EditCommand = new RelayCommand(DoEdit, CanEdit);
            DeleteCommand = new RelayCommand(DoDelete, CanDelete);
        }

        public IndexViewModel SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                // Edit and Delete availability depends on the selection, so their CanExecute is
                // re-queried on every change.
                this.SetPropertyValue(ref _selectedItem, value, new[] { nameof(SelectedItem) });
                EditCommand.OnCanExecuteChanged(null);
                DeleteCommand.OnCanExecuteChanged(null);
            }
        }

        /// <summary>
        /// Reading serializes the current items through EntityPropertyListsConverter; writing
        /// parses the string and replaces every item, discarding the previous view models.
        /// </summary>
        public string Value
        {
            get { return EntityPropertyListsConverter.GetSystemText(_entityType, ItemsSource.Select(i => i.EntityTypeIndex)); }
            set
            {
                ItemsSource.Clear();
                ItemsSource.AddRange(EntityPropertyListsConverter.GetIndexes(_entityType, value).Select(i => new IndexViewModel(i)));
            }
        }

        public System.Windows.Input.ICommand AddCommand { get; }
        public RelayCommand EditCommand { get; }
        public RelayCommand DeleteCommand { get; }

        private void DoAdd()
        {
            // The new item is added only after the user confirms a valid selection; cancelling
            // leaves the list unchanged.
            var indexViewModel = new IndexViewModel(new EntityTypeIndex());
            EntityTypeIndex index;

            if (!SelectPropertiesForIndex(indexViewModel, out index)) return;

            indexViewModel.EntityTypeIndex.AddRange(index);
            ItemsSource.Add(indexViewModel);
            SelectedItem = indexViewModel;
        }

        private void DoEdit()
        {
            // Returns when there is no selection, since SelectedItem is dereferenced below.
            if (!CanEdit()) return;

            EntityTypeIndex index;

            if (!SelectPropertiesForIndex(SelectedItem, out index)) return;

            // Contents are copied into the existing index object rather than replacing it, so the
            // item keeps its identity in ItemsSource. Caption is raised by hand because it is
            // derived from the index.
            if (!SelectedItem.EntityTypeIndex.Equals(index))
            {
                SelectedItem.EntityTypeIndex.Clear();
                SelectedItem.EntityTypeIndex.AddRange(index);
                SelectedItem.FirePropertyChanged(nameof(SelectedItem.Caption));
            }
        }

        private bool SelectPropertiesForIndex(IndexViewModel indexViewModel, out EntityTypeIndex index)
        {
            var properties = _entityType.GetAllowedProperties().OrderBy(p => p.Caption).ToArray();
            bool retrySelectProperties;
            bool indexAlreadyExists = true;

            // Works on a copy, so the wrapped index stays unchanged until the caller copies the
            // result in, and a cancel at any round discards all choices.
            index = new EntityTypeIndex(indexViewModel.EntityTypeIndex);
            do
            {                
                // Each round shows the previous round's selection as the starting choice.
                var selectorViewModel = new GenericSelectorViewModel<IRuntimePropertyInfo>(properties, info => info.Caption, false)
                                            {
                                                Title = Resources.Properties,
                                                AllowMultipleSelect = true,
                                                Results = index
                                            };
            
                var indexSelector = new GenericSelectorForm
                                        {
                                            DataContext = selectorViewModel
                                        };

                // A result other than true counts as cancel and ends the loop with false.
                if (_uiApplicationService.ShowWpfDialog(indexSelector) == true)
                {
                    index.Clear();
                    index.AddRange(selectorViewModel.Results);
                }
                else
                    return false;

                int maxIndexFieldsLen;
                // On failure the out value holds the maximum field length; it is put into the
                // warning and the selector is shown again.
                var indexLengthValid = EntityTypeIndexHelper.IndexLengthValidate(index, out maxIndexFieldsLen, _sqlAdapter);
                if (indexLengthValid == false)
                    _uiApplicationService.ShowMessage(string.Format(Properties.Resources.IndexCommandProvider_IndexLengthValidate_maxIndexFieldsLenExceeded, maxIndexFieldsLen),
                                                     Resources.Messages_WarningCaption, ButtonsType.Ok, IconType.Warning);

                // A length failure skips the duplicate check and retries directly.
                retrySelectProperties = indexLengthValid == false;

                if (!retrySelectProperties)
                {
                    // The item being edited is excluded so that saving it unchanged does not count
                    // as a duplicate; Contains compares indexes by their own equality.
                    indexAlreadyExists = ItemsSource.Except(new[] {indexViewModel}).Select(vm => vm.EntityTypeIndex).Contains(index);
                    if (indexAlreadyExists)
                        _uiApplicationService.ShowInfo(Properties.Resources.IndexSettingsEditor_IndexAlreadyExistsWarning);
                }

            } while (retrySelectProperties || indexAlreadyExists);

            // Reached only when the last selection passed both checks.
            return true;
        }

        private bool CanEdit()
        {
            return SelectedItem != null;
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
    }
}
