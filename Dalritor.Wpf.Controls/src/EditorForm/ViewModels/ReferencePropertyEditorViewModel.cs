/*
 * Drives a lookup editor for a reference property, whose value is the referenced entity wrapped in
 * an EntityViewModel. Its commands open that entity, pick another from a list, add a new one or
 * refresh. Reading the value treats a missing, DBNull or deleted entity as null. Writing goes
 * through the base setter, which runs triggers and notifications, then selects the entity in the
 * grid and updates the edit command's state. RefreshSourceIfNotLoaded keeps the grid's items and
 * the value in step and is reached from the commands, Refresh and both change handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Dialogs.Model;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.ViewModels
{
    public class ReferencePropertyEditorViewModel : BaseEntitiesEditorViewModel
    {
        private readonly bool _readAllowed;

        public ReferencePropertyEditorViewModel(BaseLayoutViewModel parentViewModel, string propertyName,
            ISecurityService securityService, IEditorFormFactory editorFormWpfFactory, IEntityManager entityManager, IExpressionParsing expressionParsing,
            IUIApplicationService uiApplicationService, IExpressionEvaluator expressionEvaluator)
            : base(parentViewModel, propertyName)
        {
            // Read permission on the referenced type is checked once here, and without it the
            // editor stays disabled.
            _readAllowed = securityService.IsSecurityAllowed(Entity.EntityType.GetProperty(PropertyName).PropertyType, SecurityRightTypes.Read, false);
            // The command is available only while a value is set. Editing needs a form not opened
            // for view plus edit rights; otherwise the entity opens read-only, and only if it may
            // be read at all.
            EditOrViewCommand = new RelayCommand(() =>
            {
                var viewModel = Value as EntityViewModel;
                if (viewModel != null && viewModel.Entity != null)
                {
                    var allowEdit = !parentViewModel.IsEntityOpenedOnlyForView && securityService.IsSecurityAllowed(viewModel.Entity, SecurityRightTypes.Edit, false);
                    if (!allowEdit && !securityService.IsSecurityAllowed(viewModel.Entity, SecurityRightTypes.Read, false))
                    {
                        uiApplicationService.ShowError("Недостаточно прав для просмотра объекта.");
                        return;
                    }
                    var saved = editorFormWpfFactory.VisualizeEntity(
                        new EntityEditCommandContext()
                        {
                            NeedRefresh = true,
                            NeedSave = true,
                            NeedValidate = true,
                            ShowDialog = true,
                            Entity = viewModel.Entity
                        }, allowEdit, viewModel.Entity);

                    // After the dialog, a deleted entity clears the reference and only the grid's
                    // current row is redrawn. A saved entity is written back, which reruns
                    // triggers, and then the grid is refreshed.
                    if (viewModel.Entity != null && viewModel.Entity.IsDeleted)
                    {
                        Value = null;
                        GridViewModel.CurrentItem?.UpdateView();
                    }
                    else if (saved)
                    {
                        Value = viewModel;
                        GridViewModel.Refresh(true, RefreshFormDb.No);
                    }
                }
            }, () => Value as EntityViewModel != null);
            // The command parameter must be the ReferenceLookUpEdit. It opens a single-select list
            // preset to the current entity, and the first chosen entity becomes the value.
            SelectCommand = new RelayCommand(o =>
            {
                var editor = o as ReferenceLookUpEdit;
                if (editor == null)
                    return;
                var currentValue = ((EntityViewModel)editor.EditValue)?.Entity;
                var currentValues = currentValue != null ? new[] { currentValue } : new IEntity[] { };
                var selection = editorFormWpfFactory.SelectEntitiesFromList(editor.EntitiesRepository, DevExpress.Xpf.Grid.MultiSelectMode.None, currentValues,
                    DisplayProperty, ParentProperty, editor.EditorViewModel.ShowOnlyDisplayProperty, editor.EditorViewModel.SearchEnabled, editor.EditorViewModel.LoadMannualy,
                    editor.EditorViewModel.ShowSettings, editor.EditorViewModel.LoadImmediately);
                if (selection.IsSelected)
                {
                    RefreshSourceIfNotLoaded(selection.SelectedEntities.FirstOrDefault());
                }
            });
            RefreshCommand = new RelayCommand(Refresh);
            AddCommand = new RelayCommand(() =>
            {
                var propertyInfo = Entity.EntityType.GetProperty(PropertyName);
                // Only subtypes of the property's type that the user may add are offered. With
                // none the command stops, with one it is used directly, and with several a dialog
                // asks; a cancelled or closed dialog, including a null result, stops the command.
                var entityTypes = propertyInfo.GetChildTypes().Where(t => t.CanAddData(securityService)).ToList();
                if (entityTypes.Count == 0)
                {
                    uiApplicationService.ShowError("Не удалось найти подходящий тип для добавления объекта.");
                    return;
                }

                EntityType type;
                if (entityTypes.Count == 1)
                {
                    type = entityTypes.First();
                }
                else
                {
                    var dialog = new TypeChoosingForm() { DataContext = new TypeChoosingViewModel(entityTypes.Select(t => new EntityTypeViewModel(t))) };
                    var result = uiApplicationService.ShowWpfDialog(dialog);
                    if (result ?? false)
                        type = ((TypeChoosingViewModel)dialog.DataContext).SelectedType.Type;
                    else
                        return;
                }

                var entity = entityManager.CreateEntity(type);
                // The property's data filter is parsed, bound to the current entity and applied to
                // the new entity, so the entity starts out matching it. The optimized expression
                // then goes to the editor dialog with WarningOnExpressionFailed set.
                var filter = DataMetaProperty.GetFilter(propertyInfo);
                Expression filterExpression = null;
                if (!filter.IsNullOrEmpty())
                {
                    filterExpression = expressionParsing.Parse(filter);
                    filterExpression = filterExpression.ApplyExtendedData(Entity, propertyInfo.PropertyType);
                    filterExpression.ApplyTo(entity);
                }
                filterExpression = filterExpression?.Optimize(new EntityTypeContext(MetaPropertyHelper.GetDataType(propertyInfo)));
                var saved = editorFormWpfFactory.VisualizeEntity(new EntityEditCommandContext()
                {
                    Entity = entity,
                    ShowDialog = true,
                    NeedSave = true,
                    NeedValidate = true,
                    NeedRefresh = false,
                    Expression = filterExpression,
                    WarningOnExpressionFailed = true,
                }, true, entity);
                if (saved)
                {
                    string error;
                    // The saved entity becomes the value only when the evaluation gives null or
                    // true; false or any other result leaves the current value unchanged.
                    var matched = expressionEvaluator.Evaluate(filterExpression, entity, out error, null, null, null, false, true);
                    if (matched == null || (matched is bool && (bool)matched))
                    {
                        RefreshSourceIfNotLoaded(new EntityViewModel(entity, DisplayProperty, ParentProperty));
                    }
                }
            });
        }

        /// <summary>
        /// With a loaded, idle grid the whole source is reloaded, and with a grid not yet loaded
        /// the value is added to its items if absent. The value is then written when it differs by
        /// reference from the one Value returns, and a null grid stops everything.
        /// </summary>
        private void RefreshSourceIfNotLoaded(EntityViewModel value)
        {
            if (GridViewModel == null)
                return;
            if (GridViewModel.Loaded && !GridViewModel.IsLoading)
            {
                GridViewModel.Load();
            }
            else if (!GridViewModel.Loaded && value != null && !GridViewModel.ItemsSource.Contains(value))
            {
                GridViewModel.ItemsSource.Add(value);
            }
            if ((EntityViewModel)Value != value)
            {
                Value = value;
            }
        }

        public override bool IsEnabled
        {
            get
            {
                // Missing read rights on the referenced type disable the editor regardless of the
                // base state.
                if (!_readAllowed)
                    return false;
                return base.IsEnabled;
            }
        }

        public override void Refresh()
        {
            // The grid source is synced before the base refresh runs.
            RefreshSourceIfNotLoaded(Value as EntityViewModel);
            base.Refresh();
        }
        
        public override object Value
        {
            get
            {
                var refEntity = Entity[PropertyName];
                // DBNull and deleted entities read as null, so a deleted reference shows as empty
                // and EditOrViewCommand cannot execute.
                return (refEntity == null || refEntity == DBNull.Value || ((IEntity)refEntity).IsDeleted)
                    ? null
                    : new EntityViewModel((IEntity)refEntity, DisplayProperty, ParentProperty);
            }
            set
            {
                // GridViewModel must be set before a value is written. After the base write, the
                // grid selection and the edit command's state follow the new entity.
                base.Value = value;
                GridViewModel.SelectItems(new[] { ((EntityViewModel)value)?.Entity });
                EditOrViewCommand.OnCanExecuteChanged();
            }
        }

        public override void OnEntityPropertyChanged(RefreshFormDb refreshFromDb)
        {
            // Same reload rule as the base: Yes always resyncs, and WhenNotChanged resyncs only
            // for an unchanged entity. The edit command's availability is updated on every call.
            if (refreshFromDb == RefreshFormDb.Yes || (refreshFromDb == RefreshFormDb.WhenNotChanged && !Entity.IsChanged))
            {
                RefreshSourceIfNotLoaded(Value as EntityViewModel);
            }
            EditOrViewCommand.OnCanExecuteChanged();
            base.OnEntityPropertyChanged(refreshFromDb);
        }

        public override void OnEntityPropertiesChanged(IEnumerable<string> updatedProperties)
        {
            // Only a change list naming this property resyncs the source, and the base then raises
            // its own notifications.
            if (updatedProperties != null && updatedProperties.Any(p => p == PropertyName))
            {
                RefreshSourceIfNotLoaded(Value as EntityViewModel);
            }
            base.OnEntityPropertiesChanged(updatedProperties);
        }
    }
}
