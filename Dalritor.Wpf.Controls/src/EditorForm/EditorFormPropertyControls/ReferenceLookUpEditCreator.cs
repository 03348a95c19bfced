/*
 * Builds the lookup editor used for references to other entities. GetEditorLayoutViewModel reads
 * layout XML attributes into a ReferencePropertyEditorViewModel. SetBinding then resolves list
 * view settings, the filter and the columns to load, builds a DbEntitiesRepository and a grid view
 * model that feeds the lookup's items, and rebinds EditValue to the view model's Value. When the
 * list is not fully loaded up front, SetValue and the EditValueChanged handler add the referenced
 * entity to the grid items so the selection has an item to show. The object-level GetValue and
 * SetValue throw; values flow through the bindings instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Extensions;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Grid;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
	public class ReferenceLookUpEditCreator : EditorFormControlCreator
    {
        private readonly IEntityManager _entityManager;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly ISecurityService _securityService;
        private readonly IEditorFormFactory _editorFormFactory;
        private readonly IUIApplicationService _uiApplicationService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionEvaluator _expressionEvaluator;

        public ReferenceLookUpEditCreator(IEntityManager entityManager, IEntitiesGridFactory entitiesGridFactory, IExpressionParsing expressionParsing, ISecurityService securityService, IEditorFormFactory editorFormFactory, IUIApplicationService uiApplicationService, IListViewSettingsService listViewSettingsService, IExpressionEvaluator expressionEvaluator)
        {
            _entityManager = entityManager;
            _entitiesGridFactory = entitiesGridFactory;
            _expressionParsing = expressionParsing;
            _securityService = securityService;
            _editorFormFactory = editorFormFactory;
            _uiApplicationService = uiApplicationService;
            _listViewSettingsService = listViewSettingsService;
            _expressionEvaluator = expressionEvaluator;
        }

        /// <summary>
        /// Reading happens through the Value binding set up in SetBinding, so a direct read is
        /// refused.
        /// </summary>
        public override object GetValue(FrameworkElement editor)
        {
            throw new NotSupportedException();
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            return new ReferenceLookUpEdit();
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property, EditorLayoutViewModel viewModel, string prefix = "")
        {
            // The base binding runs first. Any EditValue binding it sets up is cleared further
            // down and replaced once the items source is in place.
            base.SetBinding(editor, property, viewModel, prefix);

            var lookUp = editor as ReferenceLookUpEdit;
            if (lookUp == null)
                return;

            // The handler is attached before the view-model check. If the view model is not a
            // ReferencePropertyEditorViewModel, EditorViewModel is never set and the handler
            // returns early.
            lookUp.EditValueChanged += LookUp_EditValueChanged;

            var refViewModel = viewModel as ReferencePropertyEditorViewModel;
            if (refViewModel == null)
                return;

            var realType = property.GetDataType();

            bool isCustomListViewSettings;
            // The named settings are tried first, falling back to the type's default settings when
            // none are found. The out flag reports whether custom settings were found.
            var listViewSettings = _listViewSettingsService.GetSettingsByName(realType, refViewModel.ListViewSettingsName, out isCustomListViewSettings, false) ??
                                   _listViewSettingsService.GetDefaultSettings(realType);

            // With custom settings the parent property is dropped unless only the display property
            // is shown. For example, custom settings with ShowOnlyDisplayProperty false give null,
            // while default settings keep ParentProperty.
            var parentProperty = isCustomListViewSettings && !refViewModel.ShowOnlyDisplayProperty ? null : refViewModel.ParentProperty;

            // A null or empty filter string leaves Expression.Empty in place.
            var filter = Expression.Empty;
            string filterAsString = property.GetFilter();
            if (!filterAsString.IsNullOrEmpty())
            {
                var expressionList = _expressionParsing.Parse(filterAsString);
                filter = expressionList;
            }

            var possibleChildTypes = property.GetChildTypes();

            List<CombinedEntityPropertyInfo> propertiesToLoad;

            // Full mode loads the columns defined by the list view settings. Display-only mode
            // loads just the display property and the type's EntityIcon property.
            if (!refViewModel.ShowOnlyDisplayProperty)
                propertiesToLoad = DbEntitiesRepositorySettings.CreatePropertiesToLoad(listViewSettings, false);
            else
            {
                propertiesToLoad = new List<CombinedEntityPropertyInfo>();
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(refViewModel.DisplayProperty));
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(realType.GetProperty("EntityIcon")));
            }

            // The parent and display properties are appended only when no loaded column has the
            // same name, so no column is requested twice. Without a display property, the type's
            // presentation property is added instead.
            if (refViewModel.ParentProperty != null && propertiesToLoad.All(p => p.Name != refViewModel.ParentProperty.Name))
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(refViewModel.ParentProperty));

            if (refViewModel.DisplayProperty != null && propertiesToLoad.All(p => p.Name != refViewModel.DisplayProperty.Name))
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(refViewModel.DisplayProperty));
            else if (refViewModel.DisplayProperty == null && propertiesToLoad.All(p => p.Name != realType.GetPresentationProperty().Name))
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(realType.GetPresentationProperty()));

            // Top from the view model takes precedence and falls back to the list view's
            // MaxRowNumber when null. The sort order comes from the list view, and the edited
            // entity is passed as Container.
            var entitiesRepositorySettings = new DbEntitiesRepositorySettings
                                                 {
                                                     ListViewSettings = listViewSettings,
                                                     CollectionItemEntityType = realType,
                                                     Filter = filter,
                                                     DefaultSort = listViewSettings.View.GetSorting().Select(s => new OrderByProperty(s.Item1, s.Item2)).ToList(),
                                                     Container = viewModel.Entity,
                                                     PossibleChildTypes = possibleChildTypes,
                                                     PropertiesToLoad = propertiesToLoad,
                                                     Top = refViewModel.Top ?? listViewSettings.View.MaxRowNumber
                                                 };
            var entitiesRepository = new DbEntitiesRepository<IEntity>(entitiesRepositorySettings, _entityManager);

            lookUp.EditorViewModel = refViewModel;

            // Calculated properties are not queried. The grid holds only the current value: one
            // entity when Value is an EntityViewModel, otherwise nothing. Its repository is then
            // set to null.
            if (property.IsCalculatedProperty())
            {
                refViewModel.GridViewModel = _entitiesGridFactory.CreateEntitiesGridViewModel((viewModel.Value is EntityViewModel ? new[] { ((EntityViewModel)viewModel.Value).Entity } : new IEntity[] { }), realType, false, viewModel.GetTopMostParent().ParentControl);
                refViewModel.GridViewModel.SetEntityRepository(null);
            }
            else
            {
                // Other properties get a grid backed by the repository, which loads according to
                // LoadAsync and LoadImmediately.
                refViewModel.GridViewModel = _entitiesGridFactory.CreateSimpleEntitiesGridViewModel(entitiesRepository, refViewModel.LoadAsync, refViewModel.LoadImmediately, refViewModel.DisplayProperty, parentProperty, viewModel.GetTopMostParent().ParentControl);
            }
            refViewModel.GridViewModel.AllowContextMenu = false;
            lookUp.IsSynchronizedWithCurrentItem = true;
            // The EditValue binding is cleared and recreated last, after the items source and
            // repository are set. It uses PropertyChanged so each selection reaches Value at once.
            BindingOperations.ClearBinding(lookUp, BaseEdit.EditValueProperty);
            lookUp.SetBinding(ReferenceLookUpEdit.ItemsSourceFixedProperty, new Binding("GridViewModel.ItemsSource"));
            lookUp.EntitiesRepository = entitiesRepository;
            lookUp.SetBinding(BaseEdit.EditValueProperty, new Binding("Value") { UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }

        /// <summary>
        /// Keeps a newly chosen value present among the grid items. It does nothing when the list
        /// was loaded fully up front (LoadImmediately without LoadAsync or LoadMannualy), while the
        /// grid is not loaded or is still loading, or when the new value is null.
        /// </summary>
        private void LookUp_EditValueChanged(object sender, EditValueChangedEventArgs e)
        {
            var lookUp = sender as ReferenceLookUpEdit;
            if (lookUp == null)
                return;

            var editorViewModel = lookUp.EditorViewModel;
            if (editorViewModel == null)
                return;

            if (editorViewModel.LoadImmediately && !editorViewModel.LoadAsync && !editorViewModel.LoadMannualy)
                return;

            if (!editorViewModel.GridViewModel.Loaded || editorViewModel.GridViewModel.IsLoading) return;

            var value = e.NewValue;
            if (value == null) return;

            // The value is cast to EntityViewModel and added only when no existing item equals it.
            // An empty list always takes it.
            if(editorViewModel.GridViewModel.ItemsSource.Count == 0 || !editorViewModel.GridViewModel.ItemsSource.Any(evm => evm.Equals(value)))
				editorViewModel.GridViewModel.ItemsSource.Add((EntityViewModel)value);
        }

        /// <summary>
        /// Seeds the grid with the stored reference before the base SetValue runs, so the lookup
        /// has an item to display for lazily loaded lists.
        /// </summary>
        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {
            var lookUp = editor as ReferenceLookUpEdit;
            if (lookUp == null)
                return;

            var refViewModel = viewModel as ReferencePropertyEditorViewModel;
            if (refViewModel == null)
                return;
            
            // This is the negation of the handler's early exit: anything other than a synchronous
            // immediate load.
            if (!refViewModel.LoadImmediately || refViewModel.LoadAsync || refViewModel.LoadMannualy)
            {
                var value = entity[prefix + property.Name];
                // Both null and DBNull mean there is no reference to show.
                if (value != null && value != DBNull.Value)
                {
                    // Only an empty item list is seeded; when items are already present, nothing
                    // is added here.
                    if (refViewModel.GridViewModel.ItemsSource.Count == 0)
                    {
                        bool isCustomListViewSettings;
                        // Called for its out flag, which picks the parent property by the same
                        // rule as SetBinding.
                        _listViewSettingsService.GetSettingsByName(property.GetDataType(), refViewModel.ListViewSettingsName, out isCustomListViewSettings, true);

                        var parentProperty = isCustomListViewSettings && !refViewModel.ShowOnlyDisplayProperty ? null : refViewModel.ParentProperty;
                        var entityViewModel = new EntityViewModel(new EntityResult((IEntity)value), refViewModel.DisplayProperty, parentProperty);
                        // The item is flagged as not readable when the user lacks read rights on
                        // the referenced type.
                        entityViewModel.IsReadNotAllowed = !_securityService.IsSecurityAllowed(property.GetDataType(), SecurityRightTypes.Read, false);
                        refViewModel.GridViewModel.ItemsSource.Add(entityViewModel);
                        // Selecting the entity makes the grid's current item match the stored
                        // reference.
                        refViewModel.GridViewModel.SelectItems(new[] { (IEntity)value });
                    }
                }
            }
            base.SetValue(editor, viewModel, entity, property, prefix);
        }

        /// <summary>
        /// Direct writes are refused; the entity-based SetValue overload and the Value binding
        /// supply the editor's value.
        /// </summary>
        public override void SetValue(FrameworkElement editor, object value)
        {
            throw new NotSupportedException();
        }

        public override string Name
        {
            get { return "ReferenceLookUpEdit"; }
        }

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            // Only plain entity references qualify; additional entity types are excluded.
            return entityType.SystemType == typeof(IEntity) && !entityType.IsAdditionalEntityType();
        }

        /// <summary>
        /// Reads the editor options from the layout XML element. Missing boolean attributes default
        /// to true for LoadAsync, SearchEnabled and the four Show buttons, and to false for the
        /// rest. bool.Parse throws on any text other than true or false in any letter case. The
        /// Show buttons also require read rights on the property type, and DisplayCount falls back
        /// to a fixed literal when absent.
        /// </summary>
        public override EditorLayoutViewModel GetEditorLayoutViewModel(LayoutControlReadElementFromXMLEventArgs e, BaseLayoutViewModel parentViewModel, IRuntimePropertyInfo property, string prefix)
        {
            var isAllow = _securityService.IsSecurityAllowed(property.PropertyType, SecurityRightTypes.Read, false);

            var flayoutEditor = new ReferencePropertyEditorViewModel(parentViewModel, prefix + property.Name, _securityService, _editorFormFactory, _entityManager, _expressionParsing, _uiApplicationService, _expressionEvaluator)
            {
                ListViewSettingsName = e.Xml.GetAttribute("ListViewSettings"),
                LoadAsync = bool.Parse(e.Xml.GetAttribute("LoadAsync") ?? "true"),
                LoadImmediately = bool.Parse(e.Xml.GetAttribute("LoadImmediately") ?? "false"),
                SearchEnabled = bool.Parse(e.Xml.GetAttribute("SearchEnabled") ?? "true"),
                ShowAdd = isAllow && bool.Parse(e.Xml.GetAttribute("ShowAdd") ?? "true"),
                ShowClear = isAllow && bool.Parse(e.Xml.GetAttribute("ShowClear") ?? "true"),
                ShowEdit = isAllow && bool.Parse(e.Xml.GetAttribute("ShowEdit") ?? "true"),
                ShowRefresh = isAllow && bool.Parse(e.Xml.GetAttribute("ShowRefresh") ?? "true"),
                ShowOnlyDisplayProperty = bool.Parse(e.Xml.GetAttribute("ShowOnlyDisplayProperty") ?? "false"),
                ShowInWindow = bool.Parse(e.Xml.GetAttribute("ShowInWindow") ?? "false"),
                LoadMannualy = bool.Parse(e.Xml.GetAttribute("LoadMannualy") ?? "false"),
                ShowSettings = bool.Parse(e.Xml.GetAttribute("ShowSettings") ?? "false"),
				DisplayCount = e.Xml.GetAttribute("DisplayCount") ?? "Все"
            };

            // ParentProperty is resolved only when the attribute has text. For array properties
            // the name is looked up on the element type, otherwise on the data type.
            var parentPropertyName = e.Xml.GetAttribute("ParentProperty");
            if (!string.IsNullOrWhiteSpace(parentPropertyName))
            {
                flayoutEditor.ParentProperty = property.IsArrayTypeProperty()
                                                   ? property.GetArrayElementType().GetProperty(parentPropertyName)
                                                   : property.GetDataType().GetProperty(parentPropertyName);
            }
            // DisplayProperty is looked up on every call, using the name Name when the attribute
            // is absent, on the same type choice as ParentProperty.
            flayoutEditor.DisplayProperty = property.IsArrayTypeProperty()
                ? property.GetArrayElementType().GetProperty(e.Xml.GetAttribute("DisplayProperty") ?? "Name")
                : property.GetDataType().GetProperty(e.Xml.GetAttribute("DisplayProperty") ?? "Name");
            return flayoutEditor;
        }
    }
}
