/*
 * Backs a search tab where the user picks an entity type, narrows it by child types, a filter
 * expression, a list view form, a text filter and a row limit, then runs the search into an
 * entities grid. Choosing a type rebuilds the child types, the list view forms and the filter
 * converter, and rechecks the current filter against the new type. Filter and FilterSystemText
 * mirror each other: each setter updates the other's backing field directly. Search builds a
 * repository from the current settings, swaps in a new grid view model, renames the tab as loading
 * proceeds and logs the search as a recent action. Refresh and current-data calls go to that grid
 * and do nothing before the first search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Common.Resource;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Controls.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.RecentActions;
using Dalritor.Wpf.Controls.Search;

#nullable enable

namespace Dalritor.Wpf.Controls.Search
{
    public class EntitySearchControlViewModel : ViewModelBase, ICurrentDataProvider, IRefreshableControl
    {
        /// <summary>
        /// Pairs an entity type with its caption, read once at construction. ToString returns that
        /// caption, so combo boxes and the String.Format calls in Search that take the selected
        /// item show the caption.
        /// </summary>
        public class DisplayEntityType
        {
            public DisplayEntityType(EntityType type)
            {
                this.Type = type;
                this.DisplayName = type.GetCaption();
            }

            [Browsable(false)]
            public EntityType Type { get; }
            public string DisplayName { get; }

            public override string ToString()
            {
                return this.DisplayName;
            }
        }

        private readonly IUIApplicationService _uiService;
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IEntityRepositoryFactory _entityRepositoryFactory;
        private readonly ISearchEntityRecentActionService _searchEntityRecentActionService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IExpressionValidator _expressionValidator;
        /// <summary>
        /// Boolean expression type of the model, used to parse, display and validate filters as
        /// conditions.
        /// </summary>
        private readonly ExpressionType _booleanExpressionType;

        public EntitySearchControlViewModel(IDataStructService dataStructService, IUIApplicationService uiService, IExpressionEditorFactory expressionEditorFactory, IEntitiesGridFactory entitiesGridFactory, IEntityRepositoryFactory entityRepositoryFactory, ISecurityService securityService, ISearchEntityRecentActionService searchEntityRecentActionService, IListViewSettingsService listViewSettingsService, IExpressionParsing expressionParsing, IExpressionConverter expressionConverter, IExpressionValidator expressionValidator)
        {
            this._uiService = uiService;
            this._expressionEditorFactory = expressionEditorFactory;
            this._entitiesGridFactory = entitiesGridFactory;
            this._entityRepositoryFactory = entityRepositoryFactory;
            this._searchEntityRecentActionService = searchEntityRecentActionService;
            this._listViewSettingsService = listViewSettingsService;
            this._expressionParsing = expressionParsing;
            this._expressionConverter = expressionConverter;
            this._expressionValidator = expressionValidator;
            this._booleanExpressionType = ExpressionType.GetBooleanType(dataStructService.GetModel());

            this.ControlName = ControlHelper.GetDefaultSearchControlId();
            this.EditChildTypesCommand = new ActionCommand(EditChildTypes);
            // The filter editor can only run when a real editor factory is present; FilterVisible
            // uses the same test to hide the filter UI.
            this.EditFilterCommand = new RelayCommand(EditFilter, () => !(expressionEditorFactory is NullExpressionEditorFactory));
            this.SearchCommand = new ActionCommand(Search);

            this.ClearTextFilterCommand = new ActionCommand(this.ClearTextFilter);
            this.IsParametersHidden = false;

            // Converter with no type context, used until a type is selected; the
            // SelectedEntityType setter replaces it.
            this.FilterExpressionConverter = new ExpressionSystemToDisplayConverter(null, this._booleanExpressionType, this._expressionConverter);

            // Admins see every business type; other users only see browsable ones. The model root
            // type is always excluded, and the list is sorted by caption.
            bool isAdmin = securityService.AuthorizationManager.IsAdmin(securityService.AuthenticationService.Identity);
            this.ListViewForms = new ObservableList<ListViewSettings>();
            this.EntityTypes = new ObservableList<DisplayEntityType>(
                dataStructService.GetModel()
                    .GetBusinessTypes()
                    .Where(entityType => (isAdmin || entityType.GetBrowsable()) && !entityType.IsModelRootType())
                    .Select(it => new DisplayEntityType(it))
                    .OrderBy(it => it.DisplayName));
            // Selecting the first type runs the full setter, so ListViewForms and
            // FilterExpressionConverter must already be assigned above; ChildTypes is ready
            // because field initializers run before the constructor body.
            if (this.EntityTypes.Count > 0)
                this.SelectedEntityType = this.EntityTypes.First();

            // Default row limit; MaxCount parses it to 50.
            this.MaxCountStr = "50";
        }

        /// <summary>
        /// Starts as an empty expression so Search and the And combination never see null.
        /// </summary>
        private Expression _filter = Expression.Empty;
        /// <summary>
        /// Фильтр записей.
        /// </summary>
        private string? _filterSystemText;

        public string ControlName { get; set; }

        /// <summary>
        /// Иконка для таба.
        /// </summary>
        public ImageSource? Icon { get; set; }

        /// <summary>
        /// Список типов сущностей, на основе которых можно осуществить поиск.
        /// </summary>
        public ObservableList<DisplayEntityType> EntityTypes { get; }

        private DisplayEntityType? _selectedEntityType;
        /// <summary>
        /// Выбранный тип сущностей для поиска.
        /// </summary>
        public DisplayEntityType? SelectedEntityType
        {
            get => this._selectedEntityType;
            // Everything before SetPropertyValue runs even when the same type is assigned again,
            // so reselecting a type resets the child types and the list view form selection.
            set
            {
                // BeginUpdate and EndUpdate wrap the Clear and AddRange so listeners see one
                // rebuild; finally still ends the update when the type lookup throws.
                this.ChildTypes.BeginUpdate();
                try
                {
                    this.ChildTypes.Clear();
                    if (value != null)
                    {
                        // Includes the type itself plus its descendants, minus abstract types,
                        // because only concrete types have rows to return.
                        this.ChildTypes.AddRange(value.Type.GetChildTypesAndSelf().Where(it => !it.IsAbstractType()));
                    }
                }
                finally
                {
                    this.ChildTypes.EndUpdate();
                }

                // With a null value the previous converter is kept.
                if (value != null)
                    this.FilterExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(value.Type), this._booleanExpressionType, this._expressionConverter);

                // Rechecks an existing filter against the newly chosen type. If it no longer
                // converts, for example because it names a property the new type lacks, it is
                // replaced with the empty expression through the Filter setter, which rewrites
                // FilterSystemText as well.
                if (!String.IsNullOrEmpty(this.FilterSystemText))
                {
                    this.FilterExpressionConverter.ExpressionSystemToDisplay(this.FilterSystemText, out bool isValid);
                    if (!isValid)
                        this.Filter = Expression.Empty;
                }

                this.ListViewForms.BeginUpdate();
                try
                {
                    this.ListViewForms.Clear();
                    if (value != null)
                    {
                        // Predefined settings are skipped; the list contains only the type's other
                        // list view settings.
                        foreach (ListViewSettings listViewSetting in this._listViewSettingsService.GetSettings(value.Type, true).Where(it => !it.IsPredefined))
                            this.ListViewForms.Add(listViewSetting);
                    }
                    // Picks the form marked default, else the first one, else null. Example: forms
                    // A and B with B default gives B; forms A and C with none default gives A; no
                    // forms gives null, and Search then refuses to run.
                    this.SelectedListViewForm = this.ListViewForms.Count <= 0 ? null : this.ListViewForms.FirstOrDefault(it => it.IsDefault) ?? this.ListViewForms.FirstOrDefault();
                }
                finally
                {
                    this.ListViewForms.EndUpdate();
                }

                // The extra names refresh bindings whose values were changed above without raising
                // their own notifications.
                this.SetPropertyValue(ref this._selectedEntityType, value, nameof(this.SelectedEntityType), nameof(this.IsEntityTypeSelected), nameof(this.ChildTypesText), nameof(this.FilterSystemText), nameof(this.ListViewForms));
            }
        }

        public bool IsEntityTypeSelected => this._selectedEntityType != null;

        /// <summary>
        /// Дочерние типы сущностей.
        /// </summary>
        public readonly ObservableList<EntityType> ChildTypes = new ObservableList<EntityType>();

        public string ChildTypesText
        {
            get
            {
                var stringBuilder = new StringBuilder();
                foreach (EntityType childType in this.ChildTypes)
                {
                    if (stringBuilder.Length > 0)
                        stringBuilder.Append(", ");
                    stringBuilder.Append(childType.GetCaption());
                }
                return stringBuilder.ToString();
            }
        }

        public ICommand EditChildTypesCommand { get; }

        /// <summary>
        /// Requires a selected entity type. The dialog receives the current ChildTypes; only an OK
        /// result copies its Value back. Cancel or a null result leaves the list unchanged.
        /// </summary>
        private void EditChildTypes()
        {
            var viewModel = new ChildTypesListEditorFormViewModel
            {
                RootType = this.SelectedEntityType.Type,
                Value = this.ChildTypes
            };
            var form = new ChildTypesListEditorForm
            {
                DataContext = viewModel
            };
            bool? dialogResult = this._uiService.ShowWpfDialog(form);
            if ((dialogResult ?? false))
            {
                this.ChildTypes.Clear();
                foreach (EntityType childType in viewModel.Value)
                    this.ChildTypes.Add(childType);
                // ChildTypesText is computed, so it has to be announced by hand after the list is
                // refilled.
                this.OnPropertyChanged(nameof(this.ChildTypesText));
            }
        }

        /// <summary>
        /// Фильтр записей.
        /// </summary>
        public Expression Filter
        {
            get => this._filter;
            // When the expression changes, its text form is written straight to the backing field
            // instead of through FilterSystemText, which avoids parsing it back again.
            set
            {
                if (this.SetPropertyValue(ref this._filter, value, nameof(this.Filter)))
                {
                    this._filterSystemText = value.ToString();
                    this.OnPropertyChanged(nameof(this.FilterSystemText));
                }

            }
        }

        /// <summary>
        /// Фильтр записей в виде строкового выражения.
        /// </summary>
        public string? FilterSystemText
        {
            get => this._filterSystemText;
            set
            {
                // Unchanged text does nothing, so typing the same text again does not parse it
                // again.
                if (!this.SetPropertyValue(ref this._filterSystemText, value, nameof(this.FilterSystemText)))
                    return;

                // Without a selected type there is no context to parse against, so the filter is
                // cleared while the typed text is kept.
                if (this.SelectedEntityType == null)
                {
                    this._filter = Expression.Empty;
                    this.OnPropertyChanged(nameof(this.Filter));
                    return;
                }

                Expression filter = this._expressionParsing.Parse(value, new EntityTypeContext(this.SelectedEntityType.Type), this._booleanExpressionType, this._expressionValidator,
                    out bool isValid);

                // Invalid text is kept for the user to correct, but the last valid expression
                // stays in _filter and is the one Search uses.
                if (!isValid)
                    return;

                // Writes the field, not Filter, so the user's text is not overwritten with the
                // expression's own ToString form.
                this._filter = filter;

                this.OnPropertyChanged(nameof(this.Filter));
            }
        }

        private ExpressionSystemToDisplayConverter _expressionValueConverter;
        public ExpressionSystemToDisplayConverter FilterExpressionConverter
        {
            get => this._expressionValueConverter;
            private set => this.SetPropertyValue(ref this._expressionValueConverter, value, nameof(this.FilterExpressionConverter));
        }

        public ICommand EditFilterCommand { get; }

        /// <summary>
        /// Requires a selected entity type. The editor opens with the current text and a boolean
        /// return type. Cancel leaves everything unchanged. OK goes through FilterSystemText, so an
        /// invalid result keeps the previous expression.
        /// </summary>
        private void EditFilter()
        {
            IExpressionEditorControl? editor = this._expressionEditorFactory.CreateFilterEditorControl(new EntityTypeContext(this.SelectedEntityType.Type), false);
            if (editor == null)
                return;

            editor.ReturnType = ExpressionType.GetBooleanType(this.SelectedEntityType.Type.Model);
            editor.SetExpression(this.FilterSystemText ?? string.Empty);
            if (editor.ShowDialog(Resources.EntitySearchControl_EditFilter) != DalritorDialogResult.OK)
                return;

            this.FilterSystemText = editor.ExpressionString;
        }

        /// <summary>
        /// Возможные формы просмотра.
        /// </summary>
        public ObservableList<ListViewSettings> ListViewForms { get; }

        private ListViewSettings? _selectedListViewForm;
        /// <summary>
        /// Выбранная форма просмотра.
        /// </summary>
        public ListViewSettings? SelectedListViewForm
        {
            get => this._selectedListViewForm;
            set => this.SetPropertyValue(ref this._selectedListViewForm, value, nameof(this.SelectedListViewForm));
        }

        private string _maxCountStr;
        public string MaxCountStr
        {
            get => this._maxCountStr;
            set => this.SetPropertyValue(ref this._maxCountStr, value, nameof(this.MaxCountStr));
        }

        /// <summary>
        /// Text that does not parse gives null. Example: "50" gives 50, while "" or "abc" gives
        /// null, which is then passed on as the query's Top.
        /// </summary>
        public int? MaxCount => int.TryParse(this.MaxCountStr, out int value) ? value : (int?)null;

        private string? _textFilter;
        /// <summary>
        /// Текстовый фильтр.
        /// </summary>
        public string? TextFilter
        {
            get => this._textFilter;
            set => this.SetPropertyValue(ref this._textFilter, value, nameof(this.TextFilter));
        }

        public ICommand ClearTextFilterCommand { get; }

        private void ClearTextFilter() => this.TextFilter = string.Empty;

        public ICommand SearchCommand { get; }

        private bool _isParametersHidden;
        public bool IsParametersHidden
        {
            get => this._isParametersHidden;
            set => this.SetPropertyValue(ref this._isParametersHidden, value, nameof(this.IsParametersHidden));
        }

        private EntitiesGridViewModel? _entitiesGridViewModel;
        public EntitiesGridViewModel? EntitiesGridViewModel
        {
            get => this._entitiesGridViewModel;
            set => this.SetPropertyValue(ref this._entitiesGridViewModel, value, nameof(this.EntitiesGridViewModel));
        }

        public bool FilterVisible => !(_expressionEditorFactory is NullExpressionEditorFactory);

        /// <summary>
        /// Needs a selected list view form, and dereferences SelectedEntityType, so a type must be
        /// selected too.
        /// </summary>
        private void Search()
        {
            if (this.SelectedListViewForm == null)
            {
                this._uiService.ShowMessage("Форма просмотра не выбрана.", Dalritor.Common.Resource.Properties.Resources.Warning, ButtonsType.OK, IconType.Warning);
                return;
            }

            // Detaches from the previous grid before it is replaced, so its later events cannot
            // rename this tab or raise CurrentDataChanged.
            if (this.EntitiesGridViewModel != null)
            {
                this.EntitiesGridViewModel.PropertyChanged -= this.EntitiesGridViewModelOnPropertyChanged;
                this.EntitiesGridViewModel.CurrentDataChanged -= EntitiesGridViewModel_CurrentDataChanged;
            }

            string? changeControlId = null;
            // A tab still under the default search id gets a fresh search id on its first search.
            // ControlName then follows it, so later renames address the same tab.
            if (this.ControlName == ControlHelper.GetDefaultSearchControlId())
            {
                changeControlId = ControlHelper.GetSearchControlId();
            }
            this._uiService.RenameControl(this.ControlName, changeControlId,
                String.Format(Resources.EntitySearchControl_CaptionInProgress, this.SelectedEntityType));
            if (changeControlId != null)
                this.ControlName = changeControlId;

            // The lambda reads the fields at the moment it is called, not when Search runs. The
            // stored filter is combined with the text filter derived from the chosen form.
            var repository = this._entityRepositoryFactory.GetDbEntitiesRepository<IEntity>(this.SelectedEntityType.Type, this.SelectedListViewForm,
                s =>
                {
                    s.Filter = (this._filter ?? Expression.Empty).And(FilterExpressionHelper.GetTextFilter(this.SelectedListViewForm, this._textFilter));
                    s.PossibleChildTypes = this.ChildTypes;
                    s.Top = this.MaxCount;
                });

            // The grid is created without loading so the handlers below are attached before Load
            // starts and see its first ItemsSource or ErrorMessage change.
            this.EntitiesGridViewModel = this._entitiesGridFactory.CreateEntitiesGridViewModel(
                repository,
                isAsync: true,
                loadImmediately: false,
                this.SelectedEntityType.Type.GetPresentationProperty());
            this.EntitiesGridViewModel.PropertyChanged += this.EntitiesGridViewModelOnPropertyChanged;
            this.EntitiesGridViewModel.CurrentDataChanged += EntitiesGridViewModel_CurrentDataChanged;
            this.EntitiesGridViewModel.Load();

            // Hides the parameter panel once results are requested.
            this.IsParametersHidden = true;

            // StartSearch is true so that replaying this context from the recent action list runs
            // the search again.
            var searchEntityContext = new SearchEntityContext
            {
                EntityType = this.SelectedEntityType.Type,
                ChildTypes = this.ChildTypes.ToArray(),
                ListViewSettings = this.SelectedListViewForm,
                Filter = this.Filter,
                MaxCount = this.MaxCount,
                ContainsFilter = this.TextFilter,
                StartSearch = true,
                ControlName = ControlName
            };
            this._searchEntityRecentActionService.LogAction(searchEntityContext, this.Icon);
        }

        private void EntitiesGridViewModel_CurrentDataChanged() => this.CurrentDataChanged?.Invoke();

        private void EntitiesGridViewModelOnPropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            // A new result set puts the entity caption and row count into the tab title; a
            // non-empty error message resets the title to the default caption.
            if (e.PropertyName == nameof(this.EntitiesGridViewModel.ItemsSource))
            {
                this._uiService.RenameControl(this.ControlName, null, String.Format(Resources.EntitySearchControl_Caption, this.SelectedEntityType, this.EntitiesGridViewModel!.ItemsSource!.Count));
            }
            else if (e.PropertyName == nameof(this.EntitiesGridViewModel.ErrorMessage) &&
                     !String.IsNullOrEmpty(this.EntitiesGridViewModel!.ErrorMessage))
            {
                this._uiService.RenameControl(this.ControlName, null, Resources.EntitySearchControl_DefaultCaption);
            }
        }

        public CurrentDataObject? GetCurrentDataObject()
        {
            // Returns null until a search has created a grid.
            return ((ICurrentDataProvider?)this._entitiesGridViewModel)?.GetCurrentDataObject();
        }

        public event Action? CurrentDataChanged;

        /// <summary>
        /// Refresh and the members below go to the current grid and do nothing or return null
        /// before any search.
        /// </summary>
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            this.EntitiesGridViewModel?.Refresh(refreshParent, refreshFromDb);
        }

        public IEnumerable<IEntity>? GetRefreshableEntities()
        {
            return this.EntitiesGridViewModel?.GetRefreshableEntities();
        }

        public RelayCommand? RefreshCommand => this.EntitiesGridViewModel?.RefreshCommand;
        
        public Action<bool, RefreshFormDb>? GetRefreshAction()
        {
            return this.EntitiesGridViewModel?.GetRefreshAction();
        }
    }
}
