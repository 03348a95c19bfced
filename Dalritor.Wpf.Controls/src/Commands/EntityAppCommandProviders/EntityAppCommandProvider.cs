/*
 * Supplies the entity-related application commands: open file, print, download, edit file, add and
 * delete links, add, edit, view, edit rights, change log, revisions, delete, copy, paste and find
 * in tree. The constructor pairs each execute method with its enable check in a RelayCommand.
 * GetCommands then wraps those relay commands in context-aware app commands, but only for the
 * command descriptions the configuration service returns. Every check and action reads the current
 * data service again at call time instead of caching it. Many commands try a document-context
 * branch before the general entity branch. Copy and Paste share the clipboard service, and Copy
 * raises PasteCommand's can-execute change when it finishes.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.Document;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.DataStruct.Meta;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Commands.Security;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Dialogs;
using Dalritor.Wpf.Controls.Dialogs.GenericSelectorForm;
using Dalritor.Wpf.Controls.Dialogs.Model;
using Dalritor.Wpf.Controls.Documents;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.TagsSelector;
using Dalritor.Wpf.Controls.Tree;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using SecurityRole = Dalritor.Core.DataStruct.StandardEntities.SecurityRole;
using SysUser = Dalritor.Core.DataStruct.StandardEntities.SysUser;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Wpf.Controls.Commands.EntityAppCommandProviders
{
    /// <summary>
    /// Command provider whose commands act on whatever the current data service reports when a
    /// command is queried or run. All decisions come from the injected services, so the provider
    /// holds no selection state of its own.
    /// </summary>
    public class EntityAppCommandProvider : IAppCommandProvider
    {
        /// <summary>
        /// Constructor-injected services, assigned once and read by the enable checks and actions
        /// below.
        /// </summary>
        private readonly ICurrentDataService _currentDataService;
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly ISecurityService _securityService;
        private readonly IClipboardService _clipboardService;
        private readonly IEntityManager _entityManager;
        private readonly IExpressionEvaluator _expressionEvaluator;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IEntityCopyService _entityCopyService;
        private readonly IEntityCommandFactory _entityCommandFactory;
        private readonly IDataStructService _dataStructService;
        private readonly IEntitiesCommandFactory _entitiesCommandFactory;
        private readonly IDocumentCommandFactory _documentCommandFactory;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityTypeCommandFactory _entityTypeCommandFactory;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IFileEditService _fileEditService;

        /// <summary>
        /// Stores every service, then builds the sixteen relay commands exposed as public fields.
        /// Each command pairs one execute method with one enable method from the regions below.
        /// </summary>
        public EntityAppCommandProvider(
            ICurrentDataService currentDataService,
            ICommandsConfigurationService commandsConfigurationService,
            IUIApplicationService uiApplicationService,
            ISecurityService securityService,
            IClipboardService clipboardService,
            IEntityManager entityManager,
            IExpressionEvaluator expressionEvaluator,
            IExpressionParsing expressionParsing,
            IEntityCopyService entityCopyService,
            IEntityCommandFactory entityCommandFactory,
            IDataStructService dataStructService,
            IEntitiesCommandFactory entitiesCommandFactory,
            IDocumentCommandFactory documentCommandFactory,
            IEntitiesGridFactory entitiesGridFactory,
            IEntityTypeCommandFactory entityTypeCommandFactory,
            IListViewSettingsService listViewSettingsService,
            IFileEditService fileEditService)
        {
            _currentDataService = currentDataService;
            _commandsConfigurationService = commandsConfigurationService;
            _uiApplicationService = uiApplicationService;
            _securityService = securityService;
            _clipboardService = clipboardService;
            _entityManager = entityManager;
            _expressionEvaluator = expressionEvaluator;
            _expressionParsing = expressionParsing;
            _entityCopyService = entityCopyService;
            _entityCommandFactory = entityCommandFactory;
            _dataStructService = dataStructService;
            _entitiesCommandFactory = entitiesCommandFactory;
            _documentCommandFactory = documentCommandFactory;
            _entitiesGridFactory = entitiesGridFactory;
            _entityTypeCommandFactory = entityTypeCommandFactory;
            _listViewSettingsService = listViewSettingsService;
            _fileEditService = fileEditService;

            // Each RelayCommand takes the action first and the enable predicate second, so each
            // region below supplies both halves of one command.
            FindInTreeCommand = new RelayCommand(FindInTree, FindInTreeEnabled);
            PasteCommand = new RelayCommand(Paste, PasteEnabled);
            DeleteEntityCommand = new RelayCommand(DeleteEntity, DeleteEntityEnabled);
            CopyCommand = new RelayCommand(Copy, CopyEnabled);
            ShowRevisionCommand = new RelayCommand(ShowRevision, ShowRevisionEnabled);
            ShowEntityLogCommand = new RelayCommand(ShowEntityLog, ShowEntityLogEnabled);
            EditCommand = new RelayCommand(Edit, EditEnabled);
            ViewCommand = new RelayCommand(View, ViewEnabled);
            EditRightCommand = new RelayCommand(EditRight, EditRightEnabled);
            AddCommand = new RelayCommand(Add, AddEnabled);
            AddLinkCommand = new RelayCommand(AddLink, AddLinkEnabled);
            DeleteLinkCommand = new RelayCommand(DeleteLink, DeleteLinkEnabled);
            EditFileCommand = new RelayCommand(EditFile, EditFileEnabled);
            DownloadCommand = new RelayCommand(Download, DownloadEnabled);
            PrintCommand = new RelayCommand(Print, PrintEnabled);
            OpenFileCommand = new RelayCommand(OpenFile, OpenFileEnabled);
        }

        #region OpenFile

        /// <summary>
        /// Enabled when the document-context check passes. Otherwise it needs a loaded selection
        /// with no new entities and at least one entity that is a Document or Instruction by type
        /// name, or that has a file property.
        /// </summary>
        private bool OpenFileEnabled()
        {
            if (OpenDocumentEnabled())
                return true;
            else
            {
                // The loaded entities are re-enumerated several times below, so any lazy source is
                // evaluated once per Any call.
                var entitiesss = _currentDataService.GetCurrentData()?.GetLoadedEntities();

                // A single unsaved entity disables the command for the whole selection, even if
                // other selected entities have files.
                if (entitiesss == null || !entitiesss.Any() || entitiesss.Any(e => e.IsNew))
                    return false;

                // The "!e.IsNew" clause repeats the rejection above. The real test is the
                // type-name match or a non-empty list of file properties from GetProperties(true,
                // IsFileProperty).
                return entitiesss.Any(e => !e.IsNew && (e.EntityType.Name == "Document" || e.EntityType.Name == "Instruction" || e.EntityType.GetProperties(true, info => MetaPropertyHelper.IsFileProperty(info)).Any()));
            }
        }

        /// <summary>
        /// Prefers opening the document context's selected documents. Otherwise it walks the loaded
        /// entities and opens one file per entity through the file edit service.
        /// </summary>
        private void OpenFile()
        {
            if (OpenDocumentEnabled())
                OpenDocument();
            else
            {
                var entities = _currentDataService.GetCurrentData()?.GetLoadedEntities();

                if (entities == null)
                    return;

                // When every loaded entity is a DocumentEntity, all of them are handed to
                // DocumentOpen in one call instead of being opened one by one.
                if (entities.All(e => e is DocumentEntity))
                    _documentCommandFactory.DocumentOpen(entities.Cast<DocumentEntity>());
                else
                {
                    // Mixed selection: the first DocumentEntity met is opened alone and ends the
                    // method, so entities after it are skipped. Non-document entities before it
                    // each get their file opened.
                    foreach (var entity in entities)
                    {
                        if (entity is DocumentEntity)
                        {
                            _documentCommandFactory.DocumentOpen(new DocumentEntity[] { entity as DocumentEntity });
                            return;
                        }
                        else
                        {
                            IRuntimePropertyInfo property;

                            // An InstructionEntity always reads its file from the property named
                            // "Content_1" and never shows the chooser.
                            if (entity is InstructionEntity)
                            {
                                property = entity.EntityType.GetProperty("Content_1");
                            }
                            else
                            {
                                var properties = entity.EntityType.GetProperties(true, info => MetaPropertyHelper.IsFileProperty(info)).ToArray();

                                // An entity with no file property is skipped silently and the loop
                                // moves on.
                                if (properties.Length == 0)
                                    continue;

                                property = properties.First();

                                // With two or more file properties, a selector dialog lists them
                                // by caption. The first property is only the value kept when there
                                // is exactly one.
                                if (properties.Length > 1)
                                {
                                    var dialogViewModel = new GenericSelectorViewModel<IRuntimePropertyInfo>(properties, info => info.Caption, false)
                                    {
                                        Title = $"Выберите свойство объекта \"{entity}\" для открытия файла"
                                    };

                                    var dialog = new GenericSelectorForm() { DataContext = dialogViewModel };

                                    var dialogResult = _uiApplicationService.ShowWpfDialog(dialog);

                                    // A cancelled or closed dialog gives false or null, and both
                                    // skip this entity instead of stopping the loop.
                                    if (!(dialogResult ?? false))
                                        continue;

                                    property = dialogViewModel.Result;
                                }
                            }

                            // Only Win32Exception is caught here; it is reported and the loop goes
                            // on to the next entity. Any other exception from the property read or
                            // OpenFile escapes the command.
                            try
                            {
                                // If the property value is not an IAttachedFile, null included, an
                                // error naming the property and the entity is shown and the whole
                                // method returns, so later entities are not opened.
                                if (!(entity[property.Name] is IAttachedFile file))
                                {
                                    var propNameStr = property.GetDisplayName();
                                    _uiApplicationService.ShowMessage($"Значение свойства \"{propNameStr}\" у объекта \"{entity}\" не задано.", Resources.Messages_ErrorCaption, ButtonsType.Ok, IconType.Error);
                                    return;
                                }

                                _fileEditService.OpenFile(file);
                            }
                            catch (Win32Exception ex)
                            {
                                _uiApplicationService.ShowMessage("Ошибка при открытии/запуске файла: " + ex.Message, Resources.Messages_ErrorCaption, ButtonsType.Ok, IconType.Error);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shared gate for opening context documents. The document context must have selected
        /// documents, all context entities must give a non-null common entity type, none may be
        /// deleted or a UserProfileBranch, and at least one selected document must be saved.
        /// </summary>
        private bool OpenDocumentEnabled()
        {
            var dataContext = _currentDataService.GetCurrentData()?.DocumentContext;

            if (dataContext?.SelectedDocuments == null)
                return false;

            var selectedDocuments = dataContext.SelectedDocuments.ToList();
            // The Any() test also guards the empty case. For example, two entities of different
            // types, or an empty Entities set, make this false and disable the command.
            var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(dataContext.Entities) != null && dataContext.Entities.Any();
            var anyDeletedEntity = dataContext.Entities.Any(entity => entity != null && entity.IsDeleted);
            var anyUserProfileEntity = dataContext.Entities.Any(entity => entity is UserProfileBranch);

            bool openDocumentEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && selectedDocuments.Count > 0;

            // The nested ifs are one AND. For example, two selected documents that are both new
            // fail the "!e.IsNew" test and give false, even when every context check passed.
            if (selectedDocuments.Count > 0)
                if (selectedDocuments.Any(e => !e.IsNew))
                    if (openDocumentEnabled)
                        return true;

            return false;
        }

        /// <summary>
        /// Passes the selected documents as they are; OpenFile calls this only after
        /// OpenDocumentEnabled has passed.
        /// </summary>
        private void OpenDocument()
        {
            var dataContext = _currentDataService.GetCurrentData()?.DocumentContext;

            if (dataContext != null)
                _documentCommandFactory.DocumentOpen(dataContext.SelectedDocuments);
        }
        #endregion

        #region print

        /// <summary>
        /// Same rules as OpenDocumentEnabled, but the document context comes from
        /// GetDocumentContext() instead of the DocumentContext property.
        /// </summary>
        private bool PrintEnabled()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext?.SelectedDocuments == null)
                return false;

            var selectedDocuments = dataContext.SelectedDocuments.ToList();
            var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(dataContext.Entities) != null && dataContext.Entities.Any();
            var anyDeletedEntity = dataContext.Entities.Any(entity => entity != null && entity.IsDeleted);
            var anyUserProfileEntity = dataContext.Entities.Any(entity => entity is UserProfileBranch);

            bool editFileEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && selectedDocuments.Count > 0;

            if (selectedDocuments.Count > 0)
                if (selectedDocuments.Any(e => !e.IsNew))
                    if (editFileEnabled)
                        return true;

            return false;
        }

        /// <summary>
        /// Sends every selected document to the document command factory's Print in one call.
        /// </summary>
        private void Print()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext != null)
                _documentCommandFactory.Print(dataContext.SelectedDocuments);
        }

        #endregion

        #region Download

        /// <summary>
        /// Same gate as Print: a common non-null type, nothing deleted, no UserProfileBranch, and
        /// at least one saved selected document.
        /// </summary>
        private bool DownloadEnabled()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext?.SelectedDocuments == null)
                return false;

            var selectedDocuments = dataContext.SelectedDocuments.ToList();
            var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(dataContext.Entities) != null && dataContext.Entities.Any();
            var anyDeletedEntity = dataContext.Entities.Any(entity => entity != null && entity.IsDeleted);
            var anyUserProfileEntity = dataContext.Entities.Any(entity => entity is UserProfileBranch);

            bool downloadEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && selectedDocuments.Count > 0;

            if (selectedDocuments.Count > 0)
                if (selectedDocuments.Any(e => !e.IsNew))
                    if (downloadEnabled)
                        return true;

            return false;
        }

        /// <summary>
        /// Hands the selected documents to DocumentUpload on the document command factory.
        /// </summary>
        private void Download()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext != null)
                _documentCommandFactory.DocumentUpload(dataContext.SelectedDocuments);
        }
        #endregion

        #region EditFile

        /// <summary>
        /// Stricter than Print: exactly one selected document, and the authorization service must
        /// allow ObjectMetaEdit on it.
        /// </summary>
        private bool EditFileEnabled()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext?.SelectedDocuments == null)
                return false;

            bool isAllowed = false;
            var selectedDocuments = dataContext.SelectedDocuments.ToList();

            // The right is checked only on the first selected document. With an empty selection
            // isAllowed stays false.
            if (selectedDocuments.Any())
                isAllowed = _securityService.AuthorizationService.IsAllowed(selectedDocuments.First(), SecurityRightTypes.ObjectMetaEdit, false);

            var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(dataContext.Entities) != null && dataContext.Entities.Any();
            var anyDeletedEntity = dataContext.Entities.Any(entity => entity != null && entity.IsDeleted);
            var anyUserProfileEntity = dataContext.Entities.Any(entity => entity is UserProfileBranch);

            // Count == 1 here, where Print and Download accept any positive count, so selecting
            // two documents disables file editing.
            bool editFileEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && selectedDocuments.Count == 1;

            if (selectedDocuments.Count > 0)
            {
                if (selectedDocuments.Any(e => !e.IsNew))
                    if (editFileEnabled && isAllowed)
                        return true;
            }

            return false;
        }

        /// <summary>
        /// Edits only the first selected document. The enable check has already required exactly
        /// one.
        /// </summary>
        private void EditFile()
        {
            var dataContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (dataContext != null)
                _documentCommandFactory.DocumentEditFile(dataContext.SelectedDocuments.First());
        }
        #endregion

        #region DeleteLink

        /// <summary>
        /// Enabled when a writable array context whose element type is not an additional type has
        /// at least one selected item.
        /// </summary>
        private bool DeleteLinkEnabled()
        {
            // A grid inside a form takes priority over the list context. Either one counts only if
            // it is an ArrayDataContext.
            var linkContext = _currentDataService.GetCurrentData()?.FormContext?.GridInfo as ArrayDataContext ??
                _currentDataService.GetCurrentData()?.EntityListContext as ArrayDataContext;

            // "!= false" rejects three cases. A null Array or EntityType gives null, an additional
            // type gives true, and both differ from false, so the method returns false. Only a
            // known non-additional type reaches the selection test.
            if (linkContext == null || linkContext.IsReadOnly || linkContext.Array?.EntityType?.IsAdditionalEntityType() != false)
                return false;

            if (linkContext.Selected != null && linkContext.Selected.Any())
                return true;

            return false;
        }

        /// <summary>
        /// Removes the selected items from the owning array after the user confirms. No entity is
        /// deleted, only the link in the array.
        /// </summary>
        private void DeleteLink()
        {
            var linkContext = _currentDataService.GetCurrentData()?.FormContext?.GridInfo as ArrayDataContext ??
                _currentDataService.GetCurrentData().EntityListContext as ArrayDataContext;

            if (linkContext == null)

                return;

            // The confirmation uses the singular and plural link captions. After removal the
            // current control is refreshed without a database reload, and the main control's Save
            // command re-evaluates whether it can run.
            if (_uiApplicationService.ShowRemovalConfirmation(linkContext.Selected, Resources.LinkToObject, Resources.LinksToObjects))
            {
                foreach (var item in linkContext.Selected)
                {
                    // Removes items while enumerating linkContext.Selected, so this relies on
                    // Selected not being the same live collection that Remove changes.
                    linkContext.Array.Remove(item);
                }

                (_uiApplicationService.GetCurrentActiveControl() as IRefreshableControl)?.Refresh(true, RefreshFormDb.No);
                (_uiApplicationService.GetMainActiveControl() as IChangeableRibbonControl)?.SaveCommand.OnCanExecuteChanged(null);
            }
        }

        #endregion

        #region AddLink

        /// <summary>
        /// Same context rules as DeleteLinkEnabled, without the selection requirement, so links can
        /// be added to an empty array.
        /// </summary>
        private bool AddLinkEnabled()
        {
            var linkContext = _currentDataService.GetCurrentData()?.FormContext?.GridInfo as ArrayDataContext ??
                _currentDataService.GetCurrentData()?.EntityListContext as ArrayDataContext;

            if (linkContext == null || linkContext.IsReadOnly || linkContext.Array?.EntityType?.IsAdditionalEntityType() != false)
                return false;
            else
                return true;
        }

        /// <summary>
        /// Lets the user pick entities of an allowed type in a grid dialog and appends the chosen
        /// ones to the current array.
        /// </summary>
        private void AddLink()
        {
            var linkContext = _currentDataService.GetCurrentData()?.FormContext?.GridInfo as ArrayDataContext ??
                _currentDataService.GetCurrentData().EntityListContext as ArrayDataContext;

            if (linkContext == null)

                return;

            var array = linkContext.Array;

            var linkEntityType = array.OwnerProperty.GetDataType();
            // The owner property's child types, if any, limit which types may be linked. Otherwise
            // its data type is the only choice.
            var allowedTypes = array.OwnerProperty.GetChildTypes()?.ToArray() ?? new[] { linkEntityType };

            // With more than one allowed type a type chooser is shown, and cancelling ends the
            // command. With a single type it is used directly.
            if (allowedTypes.Length > 1)
            {
                var dialog = new TypeChoosingForm()
                {
                    DataContext = new TypeChoosingViewModel(allowedTypes.Select(t => new EntityTypeViewModel(t)))
                };

                var dialogResult = _uiApplicationService.ShowWpfDialog(dialog);

                if (dialogResult ?? false)
                    linkEntityType = ((TypeChoosingViewModel)dialog.DataContext).SelectedType.Type;
                else
                    return;
            }
            else
                linkEntityType = allowedTypes.First();

            var refreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

            // Column and sort settings come from the source's list view provider when present.
            // Otherwise they are the list view service's defaults for the chosen type.
            var listViewSettings = linkContext.Source.ListViewFormSettingsProvider?.ListViewSettings ?? _listViewSettingsService.GetDefaultSettings(linkEntityType, true, false);
            var filterExpression = array.OwnerProperty.GetFilterExpression(array.Owner, _expressionParsing);
            // The owner property's filter for this owner is ANDed with NOT(UID IN array). For
            // example, if the array already holds entities A and B, the picker lists only entities
            // other than A and B that pass the property filter.
            filterExpression = filterExpression.And(new NotOpExpression(Expression.In(Expression.EntityProperty("UID"), array)));

            // The repository loads only the properties the list view needs and sorts by the view's
            // sorting pairs. If the factory does not return an EntitiesGrid, the command ends
            // without a dialog.
            if (!(_entitiesGridFactory.CreateGridWithAsyncDataStore(new DbEntitiesRepository<IEntity>(new DbEntitiesRepositorySettings()
            {
                Filter = filterExpression,
                CollectionItemEntityType = linkEntityType,
                ListViewSettings = listViewSettings,
                PropertiesToLoad = DbEntitiesRepositorySettings.CreatePropertiesToLoad(listViewSettings, true),
                DefaultSort = listViewSettings.View.GetSorting().Select(s => new OrderByProperty(s.Item1, s.Item2)).ToList()
            }, _entityManager), true, true, refreshableControl) is EntitiesGrid grid))
                return;

            // Turns off AllowSetCurrentData on the picker grid's view model; every enable check in
            // this class reads the current data.
            if (grid.DataContext is BaseEntitiesGridViewModel gridViewModel)
                gridViewModel.AllowSetCurrentData = false;

            // The grid's default action (choosing an item) presses the dialog's default button.
            // Only an Ok result adds the selected items to the array.
            var result = _uiApplicationService.ShowDialog(grid, "Выберите добавляемые значения", ButtonsType.OkCancel);
            // Ok is the only result that changes the array; Cancel or closing leaves it untouched.
            if (result == DalritorDialogResult.Ok)
            {
                // Appends every selected grid row's entity. The refresh skips a database reload,
                // and the Save command re-checks whether it can run because the array changed.
                array.AddRange(grid.ViewModel.SelectedItems.Select(i => i.Entity));
                refreshableControl?.Refresh(true, RefreshFormDb.No);
                (_uiApplicationService.GetMainActiveControl() as IChangeableRibbonControl)?.SaveCommand.OnCanExecuteChanged(null);
            }
        }

        #endregion

        #region Add

        /// <summary>
        /// Decides whether Add can run. The document context comes first, then repository-based
        /// checks on the item type, its allowed child types, the add rights and whether the list is
        /// an array.
        /// </summary>
        private bool AddEnabled()
        {
            var currentData = _currentDataService.GetCurrentData();

            if (currentData == null || currentData.IsReadOnly)
                return false;

            // Добавление разрешено через быструю кнопку только в случае, если в выборке находится только 1 объект.
            var documentContext = currentData.DocumentContext;
            // Taken only when some context entity is saved and the "Document" type allows adding.
            // Inside this branch the result depends only on the entity count.
            if (documentContext != null && (documentContext.Entities.Any(e => !e.IsNew) && _dataStructService.GetModel().GetEntityType("Document").CanAddData(_securityService)))
            {
                if (documentContext.Entities.Count() == 1)
                    return true;
                else
                    return false;
            }

            var entityRepository = currentData.GetEntitiesRepository();

            if (entityRepository == null)
                return false;

            var entityType = entityRepository.Settings.CollectionItemEntityType;

            if (entityType == null)
                return false;

            // While the form's own entity is still new, adding into its entity-list grid is
            // disabled.
            if (currentData.FormContext != null && currentData.FormContext.FormEntity.IsNew)
                if (currentData.FormContext?.GridInfo is EntityListDataContext)
                    return false;

            // Document collections bypass the rights checks below and need only a container on the
            // repository to add into.
            if (DocumentEntity.IsDocumentType(entityRepository.Settings.CollectionItemEntityType))
                return entityRepository.Settings.Container != null;

            // When PossibleChildTypes is set, any addable child type counts. When it is null, the
            // collection item type's own add right decides.
            var allowAdd = currentData.IsReadOnly ? false : (entityRepository.Settings.PossibleChildTypes?.Any(childType => childType.CanAddData(_securityService)) ?? entityRepository.Settings.CollectionItemEntityType.CanAddData(_securityService));
            var isArrayContext = (currentData.EntityListContext ?? currentData.FormContext?.GridInfo) is ArrayDataContext;

            // An array of a non-additional type holds links, not owned items, so Add is off there.
            // Linking is AddLink's job.
            if (isArrayContext && !entityRepository.Settings.CollectionItemEntityType.IsAdditionalEntityType())
                return false;

            if (allowAdd)
            {
                // With exactly one allowed type, it must be addable and either not additional or
                // inside an array. An additional type outside an array falls through to false.
                // With several types, one qualifying non-null type is enough. For example, types
                // {A additional, B plain} outside an array enable Add through B.
                var allowedTypes = entityRepository.Settings.PossibleChildTypes?.ToArray() ?? new[] { entityType };

                if (allowedTypes.OnlyOne())
                {
                    if (allowedTypes[0].CanAddData(_securityService))
                    {
                        if (!allowedTypes[0].IsAdditionalEntityType() || isArrayContext)
                            return true;
                        else
                            return false;
                    }
                }
                else
                    return allowedTypes.Any(childEntityType => childEntityType != null && (!childEntityType.IsAdditionalEntityType() || isArrayContext) && childEntityType.CanAddData(_securityService));
            }

            // Reached when allowAdd is false, or when the single allowed type itself cannot be
            // added.
            return false;
        }

        /// <summary>
        /// Mirrors AddEnabled's branches: add a document into the document context, add a document
        /// into the repository's container, or add an entity of a chosen type either into an array
        /// or through the entity factory.
        /// </summary>
        private void Add()
        {
            var dataContext = _currentDataService.GetCurrentData()?.DocumentContext;

            // Uses the first context entity as the target. A card dialog is shown only when the
            // current data has a form context.
            if (dataContext != null && (dataContext.Entities.Any(e => !e.IsNew) && _dataStructService.GetModel().GetEntityType("Document").CanAddData(_securityService)))
            {
                _documentCommandFactory.AddDocument(new EntityEditCommandContext
                {
                    Entity = dataContext.Entities.First(),
                    ParentRefreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl,
                    ShowDialog = _currentDataService.GetCurrentData().FormContext != null//нужно ли всё равно открывать заполнение карточки
                });
            }
            else
            {
                var entityRepository = _currentDataService.GetCurrentData().GetEntitiesRepository();

                // For document collections the repository's container is the target and the item
                // type is passed along, with no type choice.
                if (DocumentEntity.IsDocumentType(entityRepository.Settings.CollectionItemEntityType))
                {
                    _documentCommandFactory.AddDocument(new EntityEditCommandContext
                    {
                        Entity = entityRepository.Settings.Container,
                        EntityType = entityRepository.Settings.CollectionItemEntityType,
                        ParentRefreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl,
                        ShowDialog = _currentDataService.GetCurrentData().FormContext != null//нужно ли всё равно открывать заполнение карточки
                    });
                }
                else
                {
                    // Unlike the other lookups, the list context is preferred over the form grid
                    // here; a link context exists only when that one is an ArrayDataContext.
                    var context = _currentDataService.GetCurrentData()?.EntityListContext ?? _currentDataService.GetCurrentData()?.FormContext?.GridInfo;

                    var linkContext = context as ArrayDataContext;
                    EntityType entityType = entityRepository.Settings.CollectionItemEntityType;    //Тип добавляемой сущности
                    EntityType[] allowedTypes = entityRepository.Settings.PossibleChildTypes?.ToArray() ?? new[] { entityType };   //Типы которых можно добавлять

                    // Only types the user may add are offered. For example, allowed {A, B, C} with
                    // only B addable picks B without a dialog, while two addable types show the
                    // chooser, where cancelling ends the command.
                    if (allowedTypes.Length > 1)
                    {
                        var possibleTypes = allowedTypes.Where(t => t.CanAddData(_securityService)).ToList();

                        if (possibleTypes.Count == 1)
                            entityType = possibleTypes.First();
                        else
                        {
                            var dialog = new TypeChoosingForm()
                            {
                                DataContext = new TypeChoosingViewModel(possibleTypes.Select(t => new EntityTypeViewModel(t)))
                            };

                            var dialogResult = _uiApplicationService.ShowWpfDialog(dialog);

                            if (dialogResult ?? false)
                                entityType = ((TypeChoosingViewModel)dialog.DataContext).SelectedType.Type;
                            else
                                return;
                        }
                    }
                    else
                        entityType = allowedTypes.First();

                    var refreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

                    //Вызов окна добавления дочерней сущности
                    if (linkContext != null)
                    {
                        // The new entity is created with no parent argument and is not yet in any
                        // collection; it joins the array only if the edit succeeds.
                        var entity = _entityManager.CreateEntity(entityType, null);

                        if (entityRepository.Settings.Filter != null)
                        {
                            // Applying the repository filter fills in the values the filter
                            // implies. The entity must then also satisfy the array's owner filter,
                            // or an error naming the owner property is shown and nothing is added.
                            entityRepository.Settings.Filter.ApplyTo(entity);

                            if (linkContext.Array.Owner != null && !entity.IsSatisfiedArrayDataFilter(linkContext.Array.Owner, linkContext.Array.OwnerProperty, _expressionParsing, _expressionEvaluator))
                            {
                                _uiApplicationService.ShowError(string.Format(Resources.AddCommand_DataFilterInsatisfiedMessage, linkContext.Array.OwnerProperty.GetDisplayName()));
                                return;
                            }
                        }

                        // The edit dialog is always shown and validated. Only non-additional types
                        // are saved by the editor, and additional types get a title built from the
                        // type caption. The bool result controls whether the entity is appended.
                        if (_entityCommandFactory.EntityEdit(new EntityEditCommandContext
                        {
                            Entity = entity,
                            ShowDialog = true,
                            NeedSave = !entityType.IsAdditionalEntityType(),
                            NeedValidate = true,
                            NeedRefresh = false,
                            CustomTitle = entity.EntityType.IsAdditionalEntityType() ? "Добавление " + entity.EntityType.GetCaption() : null
                        }))
                        {
                            // After a successful edit the entity joins the array and the current
                            // control is refreshed without a database reload.
                            linkContext.Array.Add(entity);
                            refreshableControl?.Refresh(true, RefreshFormDb.No);
                        }
                    }
                    else
                    {
                        // Outside an array, the entity factory creates the entity. The repository
                        // filter is optimized for the chosen type and passed as the expression,
                        // and a dialog is shown only inside a form.
                        _entityCommandFactory.AddEntity(new EntityAddCommandContext
                        {
                            ShowDialog = (_currentDataService.GetCurrentData().FormContext != null),
                            EntityType = entityType,
                            Expression = entityRepository.Settings.Filter?.Optimize(new EntityTypeContext(entityType)),
                            ParentRefreshableControl = refreshableControl
                        });
                    }
                }
            }
        }
        #endregion

        #region EditRight

        /// <summary>
        /// Needs the global Allow right on the security object before anything else is examined.
        /// </summary>
        private bool EditRightEnabled()
        {
            if (!_securityService.IsSecurityAllowed(SecurityObject.SecuritySO, SecurityRightTypes.Allow, false))
                return false;

            var currentData = _currentDataService.GetCurrentData();

            if (currentData == null)
                return false;

            var selectedEntities = currentData.GetLoadedEntities()?.ToArray();

            // A selection with any saved entity decides the result. Every selected entity must be
            // a non-additional type with an entity manager, not a user or role, and the Allow
            // right must hold for the whole selection.
            if (selectedEntities != null && selectedEntities.Any(e => !e.IsNew))
                return !selectedEntities.Any(e => e.EntityType.IsAdditionalEntityType() || e.EntityManager == null || e is SysUser || e is SecurityRole) && _securityService.IsSecurityAllowed(selectedEntities, SecurityRightTypes.Allow, false);

            // With no saved selection, a repository alone enables the command, so rights can be
            // edited for a list.
            if (currentData.EntityRepository != null)
                return true;

            return false;
        }

        /// <summary>
        /// Uses GetEntities, not the loaded selection. An empty result shows an info message
        /// instead of opening the rights editor.
        /// </summary>
        private void EditRight()
        {
            var entities = _currentDataService.GetCurrentData().GetEntities();

            if (!entities.Any())
            {
                _uiApplicationService.ShowMessage("Нельзя выполнить команду на пустом списке.", IconType.Info);
                return;
            }

            _entityCommandFactory.EditRights(new EditRightCommandContext() { Context = new DataEventArgs<object>(entities) });
        }
        #endregion

        #region View

        /// <summary>
        /// Inside a form, a missing grid selection or a new non-additional entity disables View.
        /// Outside a form only the loaded, non-deleted entities are checked.
        /// </summary>
        private bool ViewEnabled()
        {
            var currentData = _currentDataService.GetCurrentData();

            if (currentData?.FormContext != null)
            {
                var entities = currentData.FormContext.GridInfo?.Selected;

                if (entities == null || entities.Any(e => !e.EntityType.IsAdditionalEntityType() && e.IsNew))//Новый объект в случае, если это не тип связи
                    return false;
            }

            var list = _currentDataService.GetCurrentData()?.GetLoadedEntities()?.Where(e => !e.IsDeleted);

            if (list == null)
                return false;

            // Reuses the sequence if it already is a list, to avoid enumerating the filtered query
            // again for Count and First.
            var entityList = list as IList<IEntity> ?? list.ToList();

            if (!entityList.Any())
                return false;

            // One entity can be viewed only when the active control is not an
            // IChangeableRibbonControl and the entity factory allows viewing it.
            if (entityList.Count == 1)
            {
                var entity = entityList.First();

                if (!(_uiApplicationService.GetCurrentActiveControl() is IChangeableRibbonControl) && _entityCommandFactory.CanViewEntity(entity))
                    return true;
            }
            else
            {
                // Several entities need a common entity type, and read access on every distinct
                // type among them.
                var types = entityList.Select(e => e.EntityType).Distinct();

                if (entityList.GetCommonEntityTypeOfEntities() == null)
                    return false;

                return types.All(childType => childType.CanReadData(_securityService));
            }

            return false;
        }

        /// <summary>
        /// Repeats ViewEnabled's filtering of deleted entities so that one or many entities pick
        /// the matching factory call.
        /// </summary>
        private void View()
        {
            var list = _currentDataService.GetCurrentData()?.GetLoadedEntities()?.Where(e => !e.IsDeleted);

            if (list == null)
                return;

            var entityList = list as IList<IEntity> ?? list.ToList();

            // In the single case the entity comes from GetEntity(), not from the filtered list,
            // and is wrapped in an edit context for ViewEntity.
            if (entityList.Count == 1)
                _entityCommandFactory.ViewEntity(new EntityEditCommandContext() { Entity = _currentDataService.GetCurrentData().GetEntity() });
            else
                _entitiesCommandFactory.ViewEntities(entityList);
        }

        #endregion

        #region Edit

        /// <summary>
        /// With a document context and the Document add right, the document rules decide alone.
        /// Otherwise the general entity rules apply, adding a form-edit check and the modify right.
        /// </summary>
        private bool EditEnabled()
        {
            var documentContext = _currentDataService.GetCurrentData()?.DocumentContext;

            if (documentContext != null)
            {
                // If the Document type cannot be added, or the selection is null, the document
                // branch is skipped and the general rules below run even with a document context.
                if (_dataStructService.GetModel().GetEntityType("Document").CanAddData(_securityService) && documentContext.SelectedDocuments != null)
                {
                    bool isAllowed = false;
                    var selectedDocuments = documentContext.SelectedDocuments.ToList();

                    if (selectedDocuments.Any())
                        isAllowed = _securityService.AuthorizationService.IsAllowed(selectedDocuments.First(), SecurityRightTypes.ObjectMetaEdit, false);

                    var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(documentContext.Entities) != null && documentContext.Entities.Any();
                    var anyDeletedEntity = documentContext.Entities.Any(entity => entity != null && entity.IsDeleted);
                    var anyUserProfileEntity = documentContext.Entities.Any(entity => entity is UserProfileBranch);

                    bool countSelectedDocument = selectedDocuments.Count == 1;

                    bool editFileEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && countSelectedDocument;

                    // Requires exactly one selected document that is neither new nor deleted,
                    // passes the context checks and has ObjectMetaEdit allowed on it.
                    if (selectedDocuments.Count == 1 && !selectedDocuments[0].IsNew && !selectedDocuments[0].IsDeleted)
                        if (editFileEnabled && isAllowed)
                            return true;

                    // Once the document branch is entered it always decides, so the entity rules
                    // below cannot enable Edit.
                    return false;
                }
            }

            var currentData = _currentDataService.GetCurrentData();

            if (currentData?.FormContext != null)
            {
                var selectedEntities = currentData.FormContext.GridInfo?.Selected;
                // In a form, new non-additional entities disable Edit. Additional-type rows, which
                // are link entries, can be edited only while the form is in edit mode.
                if (selectedEntities == null || selectedEntities.Any(e => !e.EntityType.IsAdditionalEntityType() && e.IsNew) || (!currentData.FormContext.IsInEdit && selectedEntities.Any(e => e.EntityType.IsAdditionalEntityType())))//Новый объект в случае, если это не тип связи
                    return false;
            }

            var list = _currentDataService.GetCurrentData()?.GetLoadedEntities()?.Where(e => !e.IsDeleted);
            if (list == null)
                return false;

            var entityList = list as IList<IEntity> ?? list.ToList();

            if (!entityList.Any(e => !e.IsDeleted))
                return false;

            // One entity: same active-control rule as View, with CanEditEntity. Several entities
            // need a common type and modify rights on each distinct type.
            if (entityList.Count == 1)
            {
                var entity = entityList.First();

                if (!(_uiApplicationService.GetCurrentActiveControl() is IChangeableRibbonControl) && _entityCommandFactory.CanEditEntity(entity))
                    return true;
            }
            else
            {
                var types = entityList.Select(e => e.EntityType).Distinct();

                if (entityList.GetCommonEntityTypeOfEntities() == null)
                    return false;

                return types.All(childType => childType.CanModifyData(_securityService));
            }

            return false;
        }

        /// <summary>
        /// Edits a single document or entity in place, or hands several entities to the bulk
        /// editor.
        /// </summary>
        private void Edit()
        {
            var documentContext = _currentDataService.GetCurrentData()?.DocumentContext;

            if (documentContext != null && _dataStructService.GetModel().GetEntityType("Document").CanAddData(_securityService) && documentContext.SelectedDocuments != null)
            {
                // Mirrors EditEnabled's document branch and edits the first selected document with
                // no parent control to refresh.
                var dataContext = new EntityEditCommandContext
                {
                    Entity = documentContext.SelectedDocuments.FirstOrDefault(),
                    ParentRefreshableControl = null
                };

                var entity = dataContext.Entity;

                // A saved but partly loaded document is fetched by UID before IsDeleted is read,
                // so a document deleted elsewhere is reported instead of edited.
                if (!entity.IsNew && !entity.IsFullLoaded)
                    _entityManager.GetEntity(entity.UID, entity.EntityType, true);

                if (entity.IsDeleted)
                {
                    _uiApplicationService.ShowWarning(Resources.Edit_EntityHasBeenDeleted);
                    return;
                }

                // VisualizeEntity is called with true and the entity, and the method returns so
                // the entity path below never runs.
                _entityCommandFactory.VisualizeEntity(dataContext, true, entity);
                return;
            }

            var list = _currentDataService.GetCurrentData()?.GetLoadedEntities()?.Where(e => !e.IsDeleted);

            if (list == null)
                return;

            var entityList = list as IList<IEntity> ?? list.ToList();

            if (entityList.Count == 1)
            {
                // The edited entity comes from GetEntity(), not from the filtered list.
                var entity = _currentDataService.GetCurrentData().GetEntity();

                if (!entity.EntityType.IsAdditionalEntityType())
                {
                    // Non-additional entities are reloaded first so that deletion by another
                    // session is caught before editing. Additional types are not reloaded.
                    _entityManager.RefreshEntity(entity);

                    if (entity.IsDeleted)
                    {
                        _uiApplicationService.ShowWarning(Resources.Edit_EntityHasBeenDeleted);
                        return;
                    }
                }

                Func<bool> onBeforeSave = null;
                // For DesktopEntity, saving first asks for tags. The hook returns false if the tag
                // selector is cancelled and true after setting the chosen tags.
                if (entity is DesktopEntity desktopEntity)
                    onBeforeSave = () =>
                    {
                        var model = _dataStructService.GetModel();
                        if (!TagsSelectorViewModel.SelectTags(_uiApplicationService, model, out var tags))
                            return false;
                        desktopEntity.SetTags(tags);
                        return true;
                    };

                // An additional-type entity always opens in a dialog and skips save, revert and
                // validation. Other entities are saved, reverted and validated, and use a dialog
                // only inside a form.
                _entityCommandFactory.EntityEdit(new EntityEditCommandContext
                {
                    Entity = entity,
                    ParentRefreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl,
                    NeedSave = !entity.EntityType.IsAdditionalEntityType(),
                    ShowDialog = entity.EntityType.IsAdditionalEntityType() || _currentDataService.GetCurrentData()?.FormContext != null,
                    NeedRevert = !entity.EntityType.IsAdditionalEntityType(),
                    NeedValidate = !entity.EntityType.IsAdditionalEntityType(),
                    OnBeforeSave = onBeforeSave
                });
            }
            else
                _entitiesCommandFactory.EditEntities(entityList);
        }

        #endregion

        #region ShowEntityLog

        /// <summary>
        /// A business entity type on the context enables the command with or without a selection.
        /// Otherwise exactly one saved, non-additional entity is needed, and it may not be of the
        /// type named "Log".
        /// </summary>
        private bool ShowEntityLogEnabled()
        {
            var currentContext = _currentDataService.GetCurrentData();
            if (currentContext?.EntityType?.IsBusinessEntityType() == true)
                return true;
            var entity = currentContext?.GetOnlyOneLoadedEntity();

            if (entity == null || entity.IsNew)
                return false;

            if (entity.EntityType.Name == "Log")
                return false;

            return !entity.EntityType.IsAdditionalEntityType();
        }

        /// <summary>
        /// Chooses between the type-level log and the log of the single loaded entity, using the
        /// same business-type test as the enable check.
        /// </summary>
        private void ShowEntityLog()
        {
            var context = _currentDataService.GetCurrentData();

            if (context == null)
                return;

            // The type-level log takes priority whenever the context has a business type.
            if (context.EntityType?.IsBusinessEntityType() == true)
                _entityTypeCommandFactory.ShowEntityTypeLog(context.EntityType);
            else
                _entityCommandFactory.ShowEntityLog(context.GetOnlyOneLoadedEntity());
        }

        #endregion

        #region ShowRevisions

        /// <summary>
        /// Needs exactly one saved entity of a concrete, non-additional type with a UID, and the
        /// Read right on version management.
        /// </summary>
        private bool ShowRevisionEnabled()
        {
            var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity();

            if (entity == null || entity.EntityType.IsAdditionalEntityType() || entity.IsNew || entity.EntityType.IsAbstractType())
                return false;

            if (!_securityService.IsSecurityAllowed(SecurityObject.ObjectVersionManagementGroupSO, SecurityRightTypes.Read, false) || entity.UID == null)
                return false;

            return true;
        }

        /// <summary>
        /// Relies on the enable check having ensured one loaded entity; GetOnlyOneLoadedEntity is
        /// called again here.
        /// </summary>
        private void ShowRevision()
        {
            _entityCommandFactory.ShowRevisions(_currentDataService.GetCurrentData().GetOnlyOneLoadedEntity());
        }

        #endregion

        #region DeleteEntity

        /// <summary>
        /// A document context decides alone. Otherwise the current data must be writable, not a
        /// report form and not a link array, and the loaded entities must pass the
        /// delete-prohibition, read-only and security checks.
        /// </summary>
        private bool DeleteEntityEnabled()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (documentContext != null)
            {
                if (documentContext.SelectedDocuments != null)
                {
                    bool isAllowed;
                    var selectedDocuments = documentContext.SelectedDocuments.ToList();

                    // An empty document selection returns false at once. Otherwise ObjectMetaEdit
                    // is checked on the first selected document only.
                    if (selectedDocuments.Any())
                        isAllowed = _securityService.AuthorizationService.IsAllowed(selectedDocuments.First(), SecurityRightTypes.ObjectMetaEdit, false);
                    else
                        return false;

                    var sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(documentContext.Entities) != null && documentContext.Entities.Any();
                    var anyDeletedEntity = documentContext.Entities.Any(entity => entity != null && entity.IsDeleted);
                    var anyUserProfileEntity = documentContext.Entities.Any(entity => entity is UserProfileBranch);

                    bool deleteFileEnabled = sameTypeSelectedEntities && !anyDeletedEntity && !anyUserProfileEntity && selectedDocuments.Count > 0;

                    if (selectedDocuments.Count > 0)
                        if (selectedDocuments.Any(e => !e.IsNew))
                            if (deleteFileEnabled && isAllowed)
                                return true;
                }

                // Any document context that fails the rules above disables Delete, even when the
                // entity rules would allow it.
                return false;
            }

            var currentData = _currentDataService.GetCurrentData();

            if (currentData == null)
                return false;

            if (currentData.IsReadOnly)
                return false;

            if (currentData.FormContext != null && currentData.FormContext.FormType == FormDataType.Report)
                return false;

            var entitiesRepository = _currentDataService.GetCurrentData()?.GetEntitiesRepository();

            if (entitiesRepository != null)
            {
                // In an array whose item type is not additional, the rows are links, so Delete is
                // disabled here and DeleteLink handles them.
                if ((currentData.EntityListContext ?? currentData.FormContext?.GridInfo) is ArrayDataContext && !entitiesRepository.Settings.CollectionItemEntityType.IsAdditionalEntityType())
                    return false;
            }

            var list = currentData.GetLoadedEntities();

            if (list == null)
                return false;

            var loadedEntities = list.ToList();

            if (loadedEntities.Count == 0)
                return false;

            var isPropertyDeleteAcceptable = true;
            var contextReadOnly = false;

            // Every loaded entity can block deletion. The prohibit flags are combined with AND and
            // the read-only state with OR, so one forbidden or read-only entity disables the
            // command for all.
            foreach (var entity in loadedEntities)
            {
                var prohibitAttrValue = ReadOnlyMetaProperty.GetProhibitAttribute(entity.EntityType);
                // The masked flag must equal ForbiddenDelete. For example, a type whose prohibit
                // value contains ForbiddenDelete together with other flags still gives false after
                // masking.
                isPropertyDeleteAcceptable &= (prohibitAttrValue & ProhibitFlags.ForbiddenDelete) != ProhibitFlags.ForbiddenDelete;
                contextReadOnly |= entity.IsReadOnly(_expressionEvaluator, _expressionParsing);
            }

            // After the security and read-only checks, only the first entity's type chooses the
            // rule. For a non-additional type that entity must be saved, have a UID and not be
            // deleted; for an additional type it must only not be deleted.
            if (_securityService.IsSecurityAllowed(loadedEntities, SecurityRightTypes.Allow, false) && !contextReadOnly)
            {
                if (!loadedEntities[0].EntityType.IsAdditionalEntityType())
                {
                    if (!loadedEntities[0].IsNew && loadedEntities[0].UID != null && !loadedEntities[0].IsDeleted && isPropertyDeleteAcceptable)
                        return true;
                }
                else if (!loadedEntities[0].IsDeleted && isPropertyDeleteAcceptable)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// A document context removes the selected documents. Otherwise the loaded entities are
        /// removed through the entity factory.
        /// </summary>
        private void DeleteEntity()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            var currentData = _currentDataService.GetCurrentData();

            if (documentContext != null)
            {
                _documentCommandFactory.RemoveDocuments(documentContext.SelectedDocuments);
                return;
            }

            var entitiesToDelete = _currentDataService.GetCurrentData().GetLoadedEntities().ToArray();

            // In an array context the factory gets a callback that also drops the removed entities
            // from the array; elsewhere removal goes only through the factory.
            if ((currentData.EntityListContext ?? currentData.FormContext?.GridInfo) is ArrayDataContext arrayContext)
                _entityCommandFactory.Remove(entitiesToDelete, () => arrayContext.Array.RemoveMany(entitiesToDelete));
            else
                _entityCommandFactory.Remove(entitiesToDelete);
        }

        #endregion

        #region Copy

        /// <summary>
        /// A document context decides alone: all selected documents must be saved and non-empty,
        /// and the copy right must hold. Otherwise the loaded entities must be non-empty, saved and
        /// of non-additional types.
        /// </summary>
        private bool CopyEnabled()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            if (documentContext != null)
            {
                if (documentContext.SelectedDocuments != null)
                {
                    // All() is true on an empty selection, so the Any() test below is what rejects
                    // empty document selections.
                    if (documentContext.SelectedDocuments.All(e => !e.IsNew))
                    {
                        var selectedDocuments = documentContext.SelectedDocuments.ToList();

                        if (_securityService.IsSecurityAllowed(SecurityObject.CopyDataSO, SecurityRightTypes.Exe, false) && selectedDocuments.Any())
                            return true;
                    }
                }

                return false;
            }

            var entitiesList = _currentDataService.GetCurrentData()?.GetLoadedEntities();

            if (entitiesList == null)
                return false;

            var loadedEntities = entitiesList.ToList();

            if (loadedEntities.Count == 0 || loadedEntities.Any(e => e.EntityType.IsAdditionalEntityType() || e.IsNew))
                return false;

            if (_securityService.IsSecurityAllowed(SecurityObject.CopyDataSO, SecurityRightTypes.Exe, false))
                return true;

            return false;
        }

        /// <summary>
        /// async void, so an exception after the await cannot be caught by the caller. Documents
        /// are copied when any are selected; otherwise the loaded entities are copied.
        /// </summary>
        private async void Copy()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            //Copy Documents
            if (documentContext?.SelectedDocuments != null && documentContext.SelectedDocuments.Any())
            {
                // The paste notification below runs only after the document copy has been awaited.
                await _clipboardService.SetDocuments(documentContext.SelectedDocuments);
            }
            //Copy Entities
            else if (_currentDataService.GetCurrentData().GetLoadedEntities().Any())
            {
                // Several entities are copied together with the repository's list view settings. A
                // single entity is copied on its own.
                if (_currentDataService.GetCurrentData().GetLoadedEntities().MoreThanOne())
                {
                    _clipboardService.SetData(_currentDataService.GetCurrentData().GetLoadedEntities(),
                                              _currentDataService.GetCurrentData().GetEntitiesRepository().ListViewFormSettingsProvider.ListViewSettings);
                }
                else
                {
                    _clipboardService.SetData(_currentDataService.GetCurrentData().GetOnlyOneLoadedEntity());
                }
            }

            // The clipboard contents have changed, so the Paste command is told to check again
            // whether it can run.
            PasteCommand.OnCanExecuteChanged(null);
        }

        #endregion

        #region Paste

        /// <summary>
        /// Document pasting is considered first. When it does not return, the repository rules
        /// below apply, so a document context does not block entity pasting.
        /// </summary>
        private bool PasteEnabled()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            // The document branch returns only when all context entities are saved and the copy
            // right holds. It then needs a common type, ObjectMetaEdit on the document security
            // object, and documents or files on the clipboard.
            if (documentContext?.SelectedDocuments != null && documentContext.Entities != null)
            {
                if (documentContext.Entities.All(e => !e.IsNew))
                {
                    bool copyDocumentSecurity = _securityService.AuthorizationService.IsAllowed(DocumentEntitiesModule.DocumentSO, SecurityRightTypes.ObjectMetaEdit, false);
                    bool sameTypeSelectedEntities = EntityCollectionHelper.GetCommonEntityTypeOfEntities(documentContext.Entities) != null && documentContext.Entities.Any();
                    if (_securityService.IsSecurityAllowed(SecurityObject.CopyDataSO, SecurityRightTypes.Exe, false))
                    {
                        bool haveInBuffer = _clipboardService.HasDocuments() || _clipboardService.HasFiles();

                        return sameTypeSelectedEntities && copyDocumentSecurity && haveInBuffer;
                    }
                }
            }

            var currentData = _currentDataService.GetCurrentData();

            if (currentData?.GetEntitiesRepository() != null)
            {
                var repository = currentData.GetEntitiesRepository();
                // Document collections never accept entity pastes. Other collections follow the
                // same child-type add-right rule as AddEnabled.
                bool canAddData = !DocumentEntity.IsDocumentType(repository.Settings.CollectionItemEntityType) ? repository.Settings.PossibleChildTypes?.Any(childType => childType.CanAddData(_securityService)) ?? repository.Settings.CollectionItemEntityType.CanAddData(_securityService) : false;

                bool canEditData = _securityService.IsSecurityAllowed(repository.Settings.CollectionItemEntityType, SecurityRightTypes.ObjectMetaEdit, false);
                bool haveInBuffer = _clipboardService.HasDalritorObjectInBuffer();

                // Besides the add right, the user needs ObjectMetaEdit on the item type, and the
                // clipboard service must report a copied object.
                return canAddData && canEditData && haveInBuffer;
            }

            return false;
        }

        /// <summary>
        /// With a selected-documents context, clipboard documents or files are copied into the
        /// first context entity. Otherwise the single clipboard entity, or the clipboard entity
        /// list, is copied into the current repository.
        /// </summary>
        private void Paste()
        {
            var documentContext = _currentDataService.GetCurrentData()?.GetDocumentContext();

            var refreshableControl = _uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;

            // Branches only on SelectedDocuments being non-null, unlike PasteEnabled, which also
            // needs saved entities and the copy right for its document branch.
            if (documentContext?.SelectedDocuments != null)
            {
                bool result = false;
                //Paste documents
                if (_clipboardService.HasDocuments())
                {
                    // Documents take priority over files when both are on the clipboard. With
                    // neither, result stays false and nothing is refreshed.
                    var documents = _clipboardService.GetDocuments();
                    result = _entityCopyService.CopyDocuments(documents, documentContext.Entities.FirstOrDefault());
                }
                else if (_clipboardService.HasFiles())
                {
                    var files = _clipboardService.GetFiles();
                    result = _entityCopyService.CopyFiles(files, documentContext.Entities.FirstOrDefault());
                }

                if (result && refreshableControl != null)
                {
                    refreshableControl.Refresh(true, RefreshFormDb.WhenNotChanged);
                }
            }
            else
            {
                // When the clipboard holds a single entity it is used and the entity list is
                // ignored.
                var cdo = _currentDataService.GetCurrentData();
                var entity = _clipboardService.GetEntity();
                var entities = _clipboardService.GetEntities();

                // A single entity needs its type's copy-enabled meta property, and permission to
                // paste that type into the current repository. Each failure shows its own error
                // and stops.
                if (entity != null)
                {
                    if (!CopyEnabledMetaProperty.GetCopyEnabled(entity.EntityType))
                    {
                        _uiApplicationService.ShowMessage($"Сущности типа {entity.EntityType.GetCaption()} запрещено копировать.", IconType.Error);
                        return;
                    }

                    if (!_entityCopyService.PasteIsAllowed(entity.EntityType, cdo.GetEntitiesRepository()))
                    {
                        _uiApplicationService.ShowMessage($"Не удалось вставить сущность, так как в выбранный список нельзя добавлять сущности типа {entity.EntityType.GetCaption()}.", IconType.Error);
                        return;
                    }

                    if (_entityCopyService.CopyEntity(entity, cdo.GetEntitiesRepository()) && refreshableControl != null)
                    {
                        refreshableControl.Refresh(true, RefreshFormDb.WhenNotChanged);
                    }
                }
                else if (entities != null)
                {
                    // For a list, one entity whose type forbids copying stops the whole paste. The
                    // paste permission is then checked once per distinct type.
                    if (entities.Any(it => !CopyEnabledMetaProperty.GetCopyEnabled(it.EntityType)))
                    {
                        _uiApplicationService.ShowMessage("Невозможно встаивть сущности, т к среди вставляемых сущностей есть те, для которых операция вставить запрещена.", IconType.Error);
                        return;
                    }

                    if (entities.Select(it => it.EntityType).Distinct().Any(it => !_entityCopyService.PasteIsAllowed(it, cdo.GetEntitiesRepository())))
                    {
                        _uiApplicationService.ShowMessage($"Не удалось вставить сущность, так как в выбранный список нельзя добавлять сущности типа копируемого типа.", IconType.Error);
                        return;
                    }

                    // The control is refreshed only when the copy service reports success; the
                    // refresh reloads from the database only when the form has not changed.
                    if (_entityCopyService.CopyEntities(entities, cdo.GetEntitiesRepository()) && refreshableControl != null)
                    {
                        refreshableControl.Refresh(true, RefreshFormDb.WhenNotChanged);
                    }
                }
            }
        }

        #endregion

        #region FindInTree

        /// <summary>
        /// One saved, non-additional entity enables the command. Otherwise it is enabled only when
        /// the current data has an entity repository to locate.
        /// </summary>
        private bool FindInTreeEnabled()
        {
            var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity();

            if (entity == null || entity.EntityType.IsAdditionalEntityType() || entity.IsNew)
                return _currentDataService.GetCurrentData()?.EntityRepository != null;

            return true;
        }

        /// <summary>
        /// May select twice: first the single loaded entity, then the repository, but only when the
        /// active layout panel is the catalog tree control itself.
        /// </summary>
        private void FindInTree()
        {
            var context = _currentDataService.GetCurrentData();

            if (context.GetOnlyOneLoadedEntity() != null)
                FindInTree(context.GetOnlyOneLoadedEntity());

            if (context.EntityRepository != null && _uiApplicationService.GetActiveLayoutPanel() == _uiApplicationService.GetWpfControl("NewCatalogTree_Wpf"))
                FindInTree(context.EntityRepository);
        }

        /// <summary>
        /// Does nothing unless the control registered under this name is a WpfTreeControl2.
        /// </summary>
        private void FindInTree(object context)
        {
            (_uiApplicationService.GetWpfControl("NewCatalogTree_Wpf") as WpfTreeControl2)?.SelectObject(context);
        }

        #endregion

        /// <summary>
        /// Builds the command list in a fixed order. A command is included only when the
        /// configuration service returns a description for its CommandName, so configuration can
        /// hide any of them.
        /// </summary>
        public IEnumerable<IAppCommand> GetCommands()
        {
            var result = new List<IAppCommand>();

            // OpenInTree maps to FindInTreeCommand and ShowChanges maps to ShowEntityLogCommand;
            // every other name matches its command field.
            var findItemsInTreeCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.OpenInTree.ToString());
            if (findItemsInTreeCommandDescription != null)
                result.Add(GetEntityContextAppCommand(findItemsInTreeCommandDescription, FindInTreeCommand));

            var pasteCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Paste.ToString());
            if (pasteCommandDescription != null)
                result.Add(GetEntityContextAppCommand(pasteCommandDescription, PasteCommand));

            var copyCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Copy.ToString());
            if (copyCommandDescription != null)
                result.Add(GetEntityContextAppCommand(copyCommandDescription, CopyCommand));

            var deleteCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Delete.ToString());
            // Delete, Edit, View, EditRights, Add and AddLink use the control-and-entity wrapper,
            // which also gets the UI application service. The other ten commands use the
            // entity-only wrapper.
            if (deleteCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(deleteCommandDescription, DeleteEntityCommand));

            var showRevisionCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.ShowRevisions.ToString());
            if (showRevisionCommandDescription != null)
                result.Add(GetEntityContextAppCommand(showRevisionCommandDescription, ShowRevisionCommand));

            var showChangesCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.ShowChanges.ToString());
            if (showChangesCommandDescription != null)
                result.Add(GetEntityContextAppCommand(showChangesCommandDescription, ShowEntityLogCommand));

            var editCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Edit.ToString());
            if (editCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(editCommandDescription, EditCommand));

            var viewCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.View.ToString());
            if (viewCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(viewCommandDescription, ViewCommand));

            var editRightsCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.EditRights.ToString());
            if (editRightsCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(editRightsCommandDescription, EditRightCommand));

            var addCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Add.ToString());
            if (addCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(addCommandDescription, AddCommand));

            var addLinkCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.AddLink.ToString());
            if (addLinkCommandDescription != null)
                result.Add(GetControlAndEntityContextAppCommand(addLinkCommandDescription, AddLinkCommand));

            var deleteLinkCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.DeleteLink.ToString());
            if (deleteLinkCommandDescription != null)
                result.Add(GetEntityContextAppCommand(deleteLinkCommandDescription, DeleteLinkCommand));

            var editFileCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.EditFile.ToString());
            if (editFileCommandDescription != null)
                result.Add(GetEntityContextAppCommand(editFileCommandDescription, EditFileCommand));

            var printCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Print.ToString());
            if (printCommandDescription != null)
                result.Add(GetEntityContextAppCommand(printCommandDescription, PrintCommand));

            var downloadDescription = _commandsConfigurationService.GetCommandDescription(CommandName.Download.ToString());
            if (downloadDescription != null)
                result.Add(GetEntityContextAppCommand(downloadDescription, DownloadCommand));

            var openFileCommandDescription = _commandsConfigurationService.GetCommandDescription(CommandName.OpenFile.ToString());
            if (openFileCommandDescription != null)
                result.Add(GetEntityContextAppCommand(openFileCommandDescription, OpenFileCommand));

            return result;
        }

        /// <summary>
        /// Wraps a relay command with this provider's Owner, the description and the current data
        /// service. The label and icon size are copied from the description.
        /// </summary>
        private EntityContextAppCommand GetEntityContextAppCommand(CommandDescription commandDescription, RelayCommand command)
        {
            return new EntityContextAppCommand(Owner, commandDescription, _currentDataService, command)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon
            };
        }

        /// <summary>
        /// Same as the entity wrapper, but also passes the UI application service to the
        /// control-aware command type.
        /// </summary>
        private ControlAndEntityContextAppCommand GetControlAndEntityContextAppCommand(CommandDescription commandDescription, RelayCommand command)
        {
            return new ControlAndEntityContextAppCommand(Owner, commandDescription, _currentDataService, _uiApplicationService, command)
            {
                ShowText = commandDescription.ShowLabel,
                UseLargeIcon = commandDescription.UseLargeIcon
            };
        }

        /// <summary>
        /// Empty owner string given to every wrapped command this provider creates.
        /// </summary>
        public string Owner => "";

        /// <summary>
        /// Public command fields, each assigned once in the constructor. PasteCommand is also
        /// raised by Copy so paste availability follows clipboard changes.
        /// </summary>
        public RelayCommand FindInTreeCommand;
        public RelayCommand PasteCommand;
        public RelayCommand DeleteEntityCommand;
        public RelayCommand CopyCommand;
        public RelayCommand ShowRevisionCommand;
        public RelayCommand ShowEntityLogCommand;
        public RelayCommand EditCommand;
        public RelayCommand ViewCommand;
        public RelayCommand EditRightCommand;
        public RelayCommand AddCommand;
        public RelayCommand AddLinkCommand;
        public RelayCommand DeleteLinkCommand;
        public RelayCommand EditFileCommand;
        public RelayCommand PrintCommand;
        public RelayCommand DownloadCommand;
        public RelayCommand OpenFileCommand;
    }
}
