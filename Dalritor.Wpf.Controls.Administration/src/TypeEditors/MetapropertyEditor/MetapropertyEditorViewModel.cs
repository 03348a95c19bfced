/*
 * Edits one type of the model and its properties inside a single edit session of that type.
 * UpdateModel cancels the session, rebuilds the type and property view models and begins a new
 * session; SaveChanges ends the session, stores the model and then begins the next one. Each child
 * view model, and each value dialog the user confirms, reports through FireChanged, which raises
 * Changed for the owning editor. The names of properties added since the last load or save are
 * kept, so that only stored properties are checked for uses before they are deleted. Adding and
 * deleting are open only to reference types.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.LongOperation;
using Dalritor.Core.QueryBuilder;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Editors.CheckListEditor;
using Dalritor.Wpf.Controls.Editors.IndexesEditor;
using Dalritor.Wpf.Controls.Editors.ItemListEditor;
using Dalritor.Wpf.Controls.Editors.SystemNameEditor;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor
{
    /// <summary>
    /// View model of the metaproperty page of the type editor: the settings of the type and of
    /// each of its properties, edited in an edit session of the type. Save writes the model;
    /// UpdateModel drops unsaved edits and shows the type as stored.
    /// </summary>
    public class MetapropertyEditorViewModel : ViewModelBase, IEntityTypeEditorPageViewModel
    {
        private readonly EntityTypeEditorViewModel _parentViewModel;
        private readonly IDataStructService _dataStructService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly ILongOperationExecutor _longOperationExecutor;
        private readonly ISecurityService _securityService;
        private readonly IDesignerFormService _designerFormService;
        private readonly ISqlAdapter _sqlAdapter;
        private readonly IExpressionConverter _expressionConverter;
        /// <summary>
        /// Names of the properties added in the current session; cleared on reload and on a
        /// successful save, and kept in step when a property is deleted.
        /// </summary>
        private readonly List<string> _newPropertyNames = new List<string>();
        private EntityPropertyInfoViewModel _selectedPropertyViewModel;
        private object _selectedViewModel;
        private EntityTypeViewModel _entityTypeInfoViewModel;

        public MetapropertyEditorViewModel(EntityType entityType,
            EntityTypeEditorViewModel parentViewModel,
            IDataStructService dataStructService,
            IUIApplicationService uiApplicationService,
            IExpressionEditorFactory expressionEditorFactory,
            ILongOperationExecutor longOperationExecutor,
            ISecurityService securityService,
            IDesignerFormService designerFormService,
            ISqlAdapter sqlAdapter,
            IEntityIconTable entityIconTable,
            IExpressionConverter expressionConverter,
            IWpfContextMenuService wpfContextMenuService)
        {
            EntityType = entityType;
            _parentViewModel = parentViewModel;
            _dataStructService = dataStructService;
            _uiApplicationService = uiApplicationService;
            _expressionEditorFactory = expressionEditorFactory;
            _longOperationExecutor = longOperationExecutor;
            _securityService = securityService;
            _designerFormService = designerFormService;
            _sqlAdapter = sqlAdapter;
            EntityIconTable = entityIconTable;
            _expressionConverter = expressionConverter;
            ContextMenuService = wpfContextMenuService;
            ExpressionHelper = new ExpressionHelper(entityType.Model);
            // Every type of the model, sorted by caption, wrapped as a lookup entry; built once
            // here and not rebuilt by UpdateModel.
            EntityTypes = new ObservableList<EntityTypeLookupViewModel>(entityType.Model.GetEntityTypes()
                .OrderBy(it => it.DisplayName)
                .Select(it => new EntityTypeLookupViewModel(it, entityIconTable)));

            // Add depends only on the kind of type, which is fixed for this view model; the Delete
            // state is re-queried whenever the selection changes.
            AddPropertyCommand = new RelayCommand(AddProperty, () => IsReferanceType);
            DeletePropertyCommand = new RelayCommand(DeleteProperty, CanDeleteProperty);

            // Loads the type into the page and opens its first edit session.
            UpdateModel();
        }

        public EntityType EntityType { get; }

        /// <summary>
        /// Only reference types have properties of their own to add, delete and export.
        /// </summary>
        public bool IsReferanceType => EntityType is BaseReferenceEntityType;

        public ExpressionHelper ExpressionHelper { get; }

        public IEntityIconTable EntityIconTable { get; }

        public IWpfContextMenuService ContextMenuService { get; }

        /// <summary>
        /// The types a property may take.
        /// </summary>
        public ObservableList<EntityTypeLookupViewModel> EntityTypes { get; }

        /// <summary>
        /// The categories used by the properties of the type, offered when a category is entered.
        /// </summary>
        public ObservableCollection<string> Categories { get; } = new ObservableCollection<string>();

        public EntityTypeViewModel EntityTypeInfoViewModel
        {
            get => _entityTypeInfoViewModel;
            private set => SetPropertyValue(ref _entityTypeInfoViewModel, value, nameof(EntityTypeInfoViewModel));
        }

        public ObservableCollection<EntityPropertyInfoViewModel> Properties { get; } = new ObservableCollection<EntityPropertyInfoViewModel>();

        public EntityPropertyInfoViewModel SelectedPropertyViewModel
        {
            get => _selectedPropertyViewModel;
            set
            {
                // Selecting a property also hands it to the page's editors and re-queries Delete,
                // because only properties declared by this type may be deleted.
                SetPropertyValue(ref _selectedPropertyViewModel, value, nameof(SelectedPropertyViewModel));
                SelectedViewModel = value;
                DeletePropertyCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// The type or the property whose settings the editors of the page work on.
        /// </summary>
        public object SelectedViewModel
        {
            get => _selectedViewModel;
            set => SetPropertyValue(ref _selectedViewModel, value, nameof(SelectedViewModel));
        }

        public RelayCommand AddPropertyCommand { get; }

        public RelayCommand DeletePropertyCommand { get; }

        public event Action Changed;

        public bool HasChanges => EntityType.IsChanged;

        /// <summary>
        /// Properties added in this edit session; their type may still be changed.
        /// </summary>
        public bool IsPropertyNew(IRuntimePropertyInfo property)
        {
            // The declaring type is checked as well as the name, so an inherited property that
            // shares its name with a new one does not count as new.
            return property.DeclaringType == EntityType && _newPropertyNames.Contains(property.Name);
        }

        public void CategoriesPropertyChanged()
        {
            Categories.Clear();
            // Blank categories are skipped, duplicates are merged and the rest are sorted; for
            // example, properties in "B", "", "A" and "B" give the list "A", "B".
            foreach (var category in Properties.Select(it => it.Category).Where(it => !string.IsNullOrEmpty(it)).Distinct().OrderBy(it => it))
            {
                Categories.Add(category);
            }
            // UpdateModel calls this method too, so every reload also raises Changed.
            FireChanged();
        }

        /// <summary>
        /// Drops unsaved edits of the type and starts a new edit session on it.
        /// </summary>
        public void UpdateModel()
        {
            // Discards the edits of the current session before a new one opens, so the view models
            // built below read the type without them.
            EntityType.CancelEdit();
            // After a cancelled session, no property counts as new any longer.
            _newPropertyNames.Clear();
            EntityType.BeginEdit();
            EntityTypeInfoViewModel = CreateEntityTypeViewModel(EntityType);
            Properties.Clear();
            foreach (var property in EntityType.GetSortedProperties(true))
            {
                // Each property view model is wired to FireChanged through
                // CreatePropertyViewModel.
                Properties.Add(CreatePropertyViewModel(property));
            }
            CategoriesPropertyChanged();
            // Selects the first property, or null when the type has none; the setter also updates
            // SelectedViewModel and the Delete state.
            SelectedPropertyViewModel = Properties.FirstOrDefault();
        }

        /// <summary>
        /// Ends the edit session of the type and stores the model; on failure the message of the
        /// storage is returned as an error and the type stays in editing.
        /// </summary>
        public bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            var model = EntityType.Model;
            // The type's edits are committed before the model that holds them is stored.
            EntityType.EndEdit();
            if (!_dataStructService.SaveModel(model, _securityService.GetCurrentUserName(), tags, now, out var message))
            {
                // On failure the session is reopened so that editing can go on and saving can be
                // tried again; AcceptChanges is not called on this path.
                EntityType.BeginEdit();
                // A single error carrying the storage message, located at this type by its caption
                // and its system name.
                errors = new[] { new ValidationModelResult(ValidationResultLevel.Error, message, new[] { $"Тип {EntityType.DisplayName}" }, EntityType.Name) };
                return false;
            }
            // Changes are accepted only after a successful store; with the new-name list cleared,
            // every property now counts as stored, so deleting any of them first checks for uses.
            model.AcceptChanges();
            _newPropertyNames.Clear();
            // A new session begins at once so that the page stays editable after saving.
            EntityType.BeginEdit();
            errors = Enumerable.Empty<ValidationModelResult>();
            return true;
        }

        public void EditExpression(ExpressionType returnType, Func<string> valueGetter, Action<string> valueSetter, string caption)
        {
            // The editor works on this type with the given result type and is seeded with the
            // current value, a null value becoming an empty string; the setter runs only on OK,
            // and the editor is disposed on either outcome.
            using (var editorControl = _expressionEditorFactory.CreateExpressionEditorControl(EntityType))
            {
                editorControl.ReturnType = returnType;
                editorControl.SetExpression(valueGetter() ?? string.Empty);
                if (editorControl.ShowDialog(caption) == DalritorDialogResult.OK)
                {
                    valueSetter(editorControl.ExpressionString);
                }
            }
        }

        /// <summary>
        /// Editor of the filter of a reference property, written against the property's type.
        /// </summary>
        public IExpressionEditorControl GetFilterEditorControl(IRuntimePropertyInfo property)
        {
            // The context is built from the property alone; disposing the returned editor is left
            // to the caller.
            return _expressionEditorFactory.CreateFilterEditorControl(new EntityTypeContext(property));
        }

        /// <summary>
        /// The editor is seeded with the current value; the value is written back only when the
        /// dialog is confirmed.
        /// </summary>
        public void EditValue<T>(Window editorForm, IMetapropertyValueEditor<T> editor, Func<T> valueGetter, Action<T> valueSetter)
        {
            editor.Value = valueGetter();
            // A result of false or null leaves the value untouched and raises no change.
            if (_uiApplicationService.ShowWpfDialog(editorForm) == true)
            {
                valueSetter(editor.Value);
                FireChanged();
            }
        }

        public void EditIndexes(Func<string> valueGetter, Action<string> valueSetter)
        {
            // Each call makes a new editor model and form, which EditValue shows.
            var viewModel = new IndexesEditorFormViewModel(EntityType, _uiApplicationService, _sqlAdapter);
            EditValue(new IndexesEditorForm { DataContext = viewModel }, viewModel, valueGetter, valueSetter);
        }

        public void EditCheckList(Func<string> valueGetter, Action<string> valueSetter)
        {
            var viewModel = new CheckListEditorFormViewModel(EntityType, _expressionEditorFactory, _expressionConverter, _uiApplicationService);
            EditValue(new CheckListEditorForm { DataContext = viewModel }, viewModel, valueGetter, valueSetter);
        }

        /// <summary>
        /// The list of values of the selected property, or of the selected value type.
        /// </summary>
        public void EditItemList(Func<string> valueGetter, Action<string> valueSetter)
        {
            // When the type itself is selected and it is not a value type, nothing opens.
            if (SelectedViewModel is EntityPropertyInfoViewModel propertyViewModel)
            {
                var viewModel = new ItemListEditorFormViewModel(propertyViewModel.PropertyInfo);
                EditValue(new ItemListEditorForm(_designerFormService, propertyViewModel.PropertyInfo, viewModel), viewModel, valueGetter, valueSetter);
            }
            else if (SelectedViewModel is ValueEntityTypeViewModel)
            {
                var viewModel = new ItemListEditorFormViewModel(EntityType);
                EditValue(new ItemListEditorForm(_designerFormService, EntityType, viewModel), viewModel, valueGetter, valueSetter);
            }
        }

        /// <summary>
        /// Asks for the names of the new property and adds it as a string property of the type.
        /// </summary>
        private void AddProperty()
        {
            var nameViewModel = new SystemNameEditorViewModel("Новое свойство", EntityType.DisplayName);
            // A null dialog result counts as cancelled, the same as false.
            if (_uiApplicationService.ShowWpfDialog(new SystemNameEditor { DataContext = nameViewModel }) != true)
            {
                return;
            }
            // A name already used in the type stops the add with an error message, and nothing is
            // changed.
            if (EntityType.GetProperty(nameViewModel.SystemName, true) != null)
            {
                _uiApplicationService.ShowMessageDialog($"Свойство '{nameViewModel.SystemName}' уже есть в типе {EntityType.DisplayName}",
                    "Ошибка", ButtonsType.OK, IconType.Error);
                return;
            }

            // The cast holds because the add command is enabled only for reference types.
            var referenceType = (BaseReferenceEntityType)EntityType;
            // The new property is typed as string and receives the next member id from the model.
            var property = referenceType.AddProperty(nameViewModel.SystemName, EntityType.Model.GetEntityType(typeof(string).Name),
                EntityType.Model.GetMaxMemberIdAndIncrement());
            UIMetaProperty.SetDisplayName(property, nameViewModel.DisplayName);
            // Recorded as new, so deleting it skips the check for uses.
            _newPropertyNames.Add(property.Name);

            var viewModel = CreatePropertyViewModel(property);
            Properties.Add(viewModel);
            SelectedPropertyViewModel = viewModel;
            FireChanged();
        }

        private bool CanDeleteProperty()
        {
            return IsReferanceType && SelectedPropertyViewModel != null && SelectedPropertyViewModel.DeclaringType == EntityType;
        }

        /// <summary>
        /// Deletes a property declared by the type. The places that still use a stored property
        /// are shown first, and the user decides whether to go on.
        /// </summary>
        private void DeleteProperty()
        {
            // Repeats the command's condition before anything is touched.
            if (!CanDeleteProperty())
            {
                return;
            }
            var property = SelectedPropertyViewModel.PropertyInfo;
            var caption = SelectedPropertyViewModel.DisplayName;
            // Only stored properties can be in use elsewhere; new properties go straight to the
            // removal confirmation.
            if (!IsPropertyNew(property))
            {
                var dependencies = _parentViewModel.GetDependeciesForEntityPropertyInfo(property);
                // An empty dependency text means no uses were found; otherwise any answer other
                // than Yes stops the deletion.
                if (!string.IsNullOrEmpty(dependencies)
                    && _uiApplicationService.ShowMessageDialog(dependencies, $"Свойство '{caption}' используется. Удалить его?",
                        ButtonsType.YesNo, IconType.Warning) != DalritorDialogResult.Yes)
                {
                    return;
                }
            }
            // Both paths end with the general removal confirmation, so a property that is in use
            // is confirmed twice.
            if (!_uiApplicationService.ShowRemovalConfirmation(caption, "свойство"))
            {
                return;
            }

            ((BaseReferenceEntityType)EntityType).RemoveProperty(property.Name);
            // Removing a name that is not in the list does nothing, so this line also serves
            // stored properties.
            _newPropertyNames.Remove(property.Name);
            Properties.Remove(SelectedPropertyViewModel);
            // The selection moves to the first property, or to null when none remain.
            SelectedPropertyViewModel = Properties.FirstOrDefault();
            FireChanged();
        }

        private EntityPropertyInfoViewModel CreatePropertyViewModel(IRuntimePropertyInfo property)
        {
            var viewModel = new EntityPropertyInfoViewModel(property, this, _expressionConverter);
            // Any property change in a child view model marks the page as changed.
            viewModel.PropertyChanged += (sender, e) => FireChanged();
            return viewModel;
        }

        private EntityTypeViewModel CreateEntityTypeViewModel(EntityType entityType)
        {
            EntityTypeViewModel viewModel;
            // The stored-type view model is tested for first, before the general reference one;
            // any other type is cast to a value type, and that cast throws if the type is not one.
            if (entityType is ReferenceModelEntityType referenceModelEntityType)
            {
                viewModel = new ReferenceModelEntityTypeViewModel(referenceModelEntityType);
            }
            else if (entityType is BaseReferenceEntityType baseReferenceEntityType)
            {
                viewModel = new EmbeddedEntityTypeViewModel(baseReferenceEntityType);
            }
            else
            {
                viewModel = new ValueEntityTypeViewModel((ValueEntityType)entityType);
            }
            viewModel.PropertyChanged += (sender, e) => FireChanged();
            return viewModel;
        }

        private void FireChanged()
        {
            Changed?.Invoke();
        }
    }
}
