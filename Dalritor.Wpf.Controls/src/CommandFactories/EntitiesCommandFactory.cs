/*
 * Opens entity collections as grid tabs and shows groups of entities in a modal editor dialog.
 * NewViewEntityList works out a title and icon from the list context's parents and then calls
 * NewViewEntityCollection. NewViewEntityCollection either creates a grid tab, keyed by a control
 * id, or activates the tab that already has that id, and can log the opening as a recent action.
 * ExecuteShowEntitiesInTabRecentAction replays such a logged action by rebuilding a repository
 * from its arguments. EditEntities and ViewEntities both go through VisualizeEntities, which loads
 * missing data, wraps the entities in one virtual entity and saves the changes when the dialog
 * returns Yes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Collections;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Commands;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Wpf.Controls.RecentActions;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Common.Interfaces;
using System.Windows;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.Tree;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Common.Resource;
using Dalritor.Common.Resource.Properties;
using System.Windows.Controls;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Wpf.Controls.TagsSelector;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.CommandFactories
{
  /// <summary>
  /// Реализует команды для показа и редактирования сущностей в GUI.
  /// </summary>
  public class EntitiesCommandFactory : IEntitiesCommandFactory
  {
    /// <summary>
    /// Icon name looked up in the entity icon table when a user profile branch has no icon of its
    /// own.
    /// </summary>
    private const String DEFAULT_CATALOG_ICON = "CatalogDefault";
    
    private readonly IEntitiesGridFactory _entitiesGridFactory;
    private readonly IUIApplicationService _uiApplicationService;
    private readonly IEntityManager _entityManager;
    private readonly IExpressionEvaluator _expressionEvaluator;
    private readonly IEditorFormFactory _editorFormWpfFactory;
    private readonly IExpressionParsing _expressionParsing;
    private readonly IEntityRepositoryFactory _entityRepositoryFactory;
    private readonly IShowEntitiesInTabRecentActionService _showEntitiesInTabRecentActionService;
    private readonly IUIEntityManager _uiEntityManager;
    private readonly IAppCommandService _appCommandService;
    private readonly IEntityIconTable _entityIconTable;
    private readonly IExpressionConverter _expressionConverter;
    private readonly IExpressionValidator _expressionValidator;
    
    
    /// <summary>
    /// Stores the injected services as given; no argument is checked for null.
    /// </summary>
    public EntitiesCommandFactory(IEntitiesGridFactory entitiesGridFactory, IUIApplicationService uiApplicationService,
      IEntityManager entityManager, IExpressionEvaluator expressionEvaluator, IEditorFormFactory editorFormWpfFactory, IExpressionParsing expressionParsing,
      IEntityRepositoryFactory entityRepositoryFactory, IShowEntitiesInTabRecentActionService showEntitiesInTabRecentActionService, IUIEntityManager uiEntityManager,
      IAppCommandService appCommandService, IEntityIconTable entityIconTable, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
    {
      _entitiesGridFactory = entitiesGridFactory; 
      _uiApplicationService = uiApplicationService;
      _entityManager = entityManager;
      _expressionEvaluator = expressionEvaluator;
      _editorFormWpfFactory = editorFormWpfFactory;
      _expressionParsing = expressionParsing;
      _entityRepositoryFactory = entityRepositoryFactory;
      _showEntitiesInTabRecentActionService = showEntitiesInTabRecentActionService;
      _uiEntityManager = uiEntityManager;
      _appCommandService = appCommandService;
      _entityIconTable = entityIconTable;
      _expressionConverter = expressionConverter;
      _expressionValidator = expressionValidator;
    }

    /// <summary>
    /// Defaults to the caption of the collection's item type and a generic grid icon; a parent
    /// context can replace both before the grid is opened.
    /// </summary>
    public void NewViewEntityList(ViewEntityListContext listContext, IRefreshableControl parentControl)
    {
      var title = listContext.CollectionProvider.Settings.CollectionItemEntityType.GetCaption();
      var icon = ImageResourceHelper.GetImage("Image/new_dalritor/ShowEntitiesInGrid_16.png", "Dalritor.Common.Resource");
      var repository = listContext.CollectionProvider;

      // Only the first parent is tested here: a fictive catalog node there supplies its own title
      // and icon, and the branch search below is skipped.
      if (listContext.Parents.Any() && (listContext.Parents[0] is FictiveCatalogTreeNodeContext))
      {
        var cntx = (FictiveCatalogTreeNodeContext)listContext.Parents[0];
        title = cntx.Title;
        icon = cntx.Icon;
      }
      else if (listContext.Parents.Any())
      {
        if (listContext.Parents.FirstOrDefault(
          p => p is IUserProfileBranch) != null)
        {
          var branch = listContext.Parents.FirstOrDefault(
            p => p is IUserProfileBranch) as IUserProfileBranch;
          // The label entity is the first parent that is an entity but not a branch; if there is
          // none, the repository's container is used, which may also be null.
          var selectedEntity = listContext.Parents.FirstOrDefault(
            p => p is IEntity && !(p is IUserProfileBranch)) ?? repository.Settings.Container;
          // For example, a parent entity shown as "Orders" and a branch named "Archive" give
          // "Orders->Archive"; with no entity and no container the title is just "Archive".
          title = (selectedEntity != null ? selectedEntity + "->" : "") + branch.BranchName;
          var iconImage = branch.Icon ?? _entityIconTable.GetIconByName(DEFAULT_CATALOG_ICON);
          // If neither the branch icon nor the default icon is found, the tab gets a null icon.
          icon = iconImage?.Bitmap;
        }
      }

      this.NewViewEntityCollection(repository, repository.ListViewFormSettingsProvider.ListViewSettings, title, icon, parentControl,
        listContext.LogRecentAction);
    }

    
    
    /// <summary>
    /// Returns nothing; a tab is opened or reused, and logRecentAction controls whether the opening
    /// is recorded.
    /// </summary>
    public void NewViewEntityCollection(IEntitiesRepository<IEntity> entitiesRepository, ListViewSettings listViewSettings, String title,
      ImageSource icon, IRefreshableControl parentControl, Boolean logRecentAction = true, 
      Dictionary<String, RelayCommand> additionalCommands = null)
    {
      // The id depends on the repository and the list view settings, so reopening the same
      // collection with the same settings reaches the existing tab instead of making a second one.
      var controlId = ControlHelper.GetEntitiesControlId(entitiesRepository, listViewSettings);
      
      if (!this._uiApplicationService.IsControlShowed(controlId))
      {
        // Repositories that report async support get a grid with an async data store; all others
        // get a synchronous one.
        var control = entitiesRepository.SupportAsync
          ? this._entitiesGridFactory.CreateGridWithAsyncDataStore(entitiesRepository, parentControl)
          : this._entitiesGridFactory.CreateGridWithDataStore(entitiesRepository, parentControl);

        // A control that is not an EntitiesGrid is still shown, but it gets no caption, title,
        // extra commands or layout handling.
        var grid = control as EntitiesGrid;
        
        if (grid != null)
        {
          grid.MainEntitiesGridControl.GridCaption = title;

          if (additionalCommands != null)
          {
            grid.ViewModel?.SetAdditionalCommands(additionalCommands);
          }
          
          if (grid.ViewModel != null)
          {
            grid.ViewModel.ControlId = controlId;
            grid.ViewModel.Title = title;
          }
        }

        // The layout is saved before the control goes on the tab and restored after, so the grid
        // keeps the layout it had before ShowControlOnTab ran; the Seek is needed because saving
        // leaves the stream at its end.
        using (var stream = new MemoryStream())
        {
          grid?.SaveLayoutToStream(stream);
          this._uiApplicationService.ShowControlOnTab(controlId, control, title, true, icon, true);
          stream.Seek(0, SeekOrigin.Begin);
          grid?.RestoreLayoutFromStream(stream);
          
        }
      }
      else
      {
        this._uiApplicationService.ActivateControl(controlId);
      }

      // This runs on both branches, so activating an existing tab is logged as well.
      if (logRecentAction)
      {
        var args = new ShowEntitiesInTabRecentActionArgs
        {
          EntityType = entitiesRepository.Settings.CollectionItemEntityType,
          Filter = entitiesRepository.Settings.Filter,
          Icon = icon,
          ListViewSettings = listViewSettings,
          Title = title,
          PossibleChildTypes = entitiesRepository.Settings.PossibleChildTypes,
          Container = entitiesRepository.Settings.Container
        };
        
        this._showEntitiesInTabRecentActionService.LogAction(args, controlId);
      }
    }
 
    /// <summary>
    /// Returns true only when the dialog ends with Yes; ViewEntities below returns the same kind of
    /// result.
    /// </summary>
    public Boolean EditEntities(IEnumerable<IEntity> entities)
    {
      return this.VisualizeEntities(entities, true);
    }

    public Boolean ViewEntities(IEnumerable<IEntity> entities)
    {
      return this.VisualizeEntities(entities, false);
    }

    private Boolean VisualizeEntities(IEnumerable<IEntity> entities, Boolean allowEdit)
    {
      // The sequence is enumerated once here; every later step works on this list.
      var entityList = entities.ToList();

      // The common type of all entities defines both the properties that are loaded and the editor
      // that is built.
      var type = EntityTypeHelper.GetCommonType(entityList.Select(e => e.EntityType));
      var entity = new VirtualDalritorModelEntity(type, entityList, this._entityManager);
      // Only stored entities that are not fully loaded are fetched again, in one request by UID
      // that asks for every property of the common type.
      var dbEntities = entityList.Where(ent => !ent.IsNew && !ent.IsFullLoaded).ToArray();
      
      if (dbEntities.Length > 0)
      {
        var options = new RetrieveOptions(type) { UidList = dbEntities.Select(e => e.UID), LoadAllChildTypes = true, LoadReferencePropertyEntityTypes = true, LoadReferencePropertyDisplayNames = true};
        options.AddProperties(type.GetProperties().Select(p => new CombinedEntityPropertyInfo(p)));
        // The return value is discarded; the check below reads IsDeleted and IsFullLoaded on the
        // same instances after this call.
        this._entityManager.GetEntities(options);
      }

      // If any entity is deleted or still not fully loaded, a warning is shown and no dialog
      // opens.
      if (entityList.Any(e => e.IsDeleted || !e.IsFullLoaded))
      {
        this._uiApplicationService.ShowWarning(Resources.Edit_AnyEntityWasDeleted);
        return false;
      }

      var control = new EntityEditControl { ShowMainCategoryAsDefault = true };
      // The form is read-only when editing is not allowed.
      var form = this._editorFormWpfFactory.GetStandardEditorForm(entity, control, !allowEdit);
      // For link entity types, editing is turned off even in edit mode: both flags passed to the
      // view model and the button set below use !isLinkEntity & allowEdit.
      var isLinkEntity = type.IsAdditionalEntityType();


      var parentControl = this._uiApplicationService.GetCurrentActiveControl() as IRefreshableControl;
      var title = $"{(allowEdit ? "Редактирование" : "Просмотр")} группы сущностей типа \"{type}\"";
      // The final callback returns false only when the user cancels tag selection; if any wrapped
      // entity is a DesktopEntity, the chosen tags go to those entities and nothing is pushed,
      // otherwise the virtual entity's changes are pushed.
      var viewModel = new EntityEditControlViewModel(entity, title, allowEdit, parentControl, this._uiApplicationService,
        this._expressionEvaluator, this._expressionParsing, (LayoutControlViewModel)form.DataContext, this._uiEntityManager,
          this._expressionConverter, FormDataType.Form, this._expressionValidator, !isLinkEntity & allowEdit, !isLinkEntity & allowEdit, null, 
        () =>
        {
          var desktopEntities = entity.GetEntities().OfType<DesktopEntity>().ToArray();

          if (desktopEntities.Any())
          {
            var model = entity.EntityType.GetModel();
            List<String> tags;
            if (!TagsSelectorViewModel.SelectTags(this._uiApplicationService, model, out tags))
            {
              return false;
            }

            desktopEntities.ForEach(d => d.SetTags(tags));
            return true;
          }
          else
          {
            entity.PushChanges();
            return true;
          }
        });
      
      control.DataContext = viewModel;
      // The form is placed in row 1 of the edit control's layout grid.
      form.SetValue(System.Windows.Controls.Grid.RowProperty, 1);
      control.LayoutContainer.Children.Add(form);

      // Editable groups get Yes/No buttons; read-only and link groups get only Close.
      var buttons = !isLinkEntity & allowEdit ? ButtonsType.YesNo : ButtonsType.Close;

      if (this._uiApplicationService.ShowDialog(control, title, buttons, true, false, false, icon:AppearanceMetaProperty.GetImageFromMetadata(type, _entityIconTable), appCommandService:this._appCommandService) == DalritorDialogResult.Yes)
      {
        if (!isLinkEntity & allowEdit)
        {
          // The virtual entity's changes are pushed first, then the original list is saved through
          // the UI entity manager; the parent control is refreshed in either mode.
          entity.PushChanges();
          this._uiEntityManager.SaveEntities(entityList);
        }
        parentControl?.Refresh();
        return true;
      }

      return false;
    }
    
    
    /// <summary>
    /// Rebuilds a database repository with the logged filter, child types and container, then opens
    /// it with no parent control.
    /// </summary>
    public void ExecuteShowEntitiesInTabRecentAction(ShowEntitiesInTabRecentActionArgs args)
    {
      var repository = this._entityRepositoryFactory.GetDbEntitiesRepository<IEntity>(args.EntityType, args.ListViewSettings, s =>
      {
          s.Filter = args.Filter;
          s.PossibleChildTypes = args.PossibleChildTypes;
          s.Container = args.Container;
      });
      
      // logRecentAction keeps its default of true, so replaying an action logs it again.
      this.NewViewEntityCollection(repository, args.ListViewSettings, args.Title, args.Icon, null);
    }
  }
}
