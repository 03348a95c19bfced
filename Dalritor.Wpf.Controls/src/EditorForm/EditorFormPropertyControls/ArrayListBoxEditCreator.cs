/*
 * Builds a token lookup editor that shows an array-of-entities property as a list of selected
 * entries. CreateControl only creates the ReferenceLookUpEdit. SetBinding then builds a
 * database-backed repository from the list-view settings, the property's filter and its child
 * types, stores a new grid view model on the ArrayPropertyEditorViewModel and binds the editor's
 * items to it. SetValue reads that GridViewModel, so for a given view model SetBinding has to run
 * first. Both overrides call the base implementation last.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.LookUp;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.ViewModels;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.EditorForm.EditorFormPropertyControls
{
    // Core.X in this file means the core's namespaces, not Dalritor.Wpf.Controls.Core.
    using Core = Dalritor.Core;
    using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

    /// <summary>
    /// Редактор ссылки на сущность, представляющей собой список из нескольких строк.
    /// </summary>
    internal class ArrayListBoxEditCreator : BaseArrayEditCreator
    {
        private readonly IEntityManager _entityManager;
        private readonly IEntitiesGridFactory _entitiesGridFactory;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IListViewSettingsService _listViewSettingsService;

        public ArrayListBoxEditCreator(IEntityManager entityManager, IEntitiesGridFactory entitiesGridFactory,
            IExpressionParsing expressionParsing, IEditorFormFactory editorFormFactory, IListViewSettingsService listViewSettingsService,
            Core.DataStruct.EntityFilter.IExpressionEvaluator expressionEvaluator) : base(entityManager, expressionParsing, editorFormFactory, expressionEvaluator)
        {
            _entityManager = entityManager;
            _entitiesGridFactory = entitiesGridFactory;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
        }

        public override FrameworkElement CreateControl(EditorLayoutViewModel viewModel)
        {
            // Tokens cannot be edited in place and no position is given for entering new ones;
            // selected entries are joined with ";" in the editor text.
            var editor = new ReferenceLookUpEdit
            {
                StyleSettings = new TokenLookUpEditStyleSettings()
                {
                    AllowEditTokens = false,
                    NewTokenPosition = NewTokenPosition.None
                },
                SeparatorString = ";",
                AutoComplete = true,
            };
            return editor;
        }

        protected override void SetBinding(FrameworkElement editor, IRuntimePropertyInfo property,
            EditorLayoutViewModel viewModel, string prefix = "")
        {
            var refViewModel = viewModel as ArrayPropertyEditorViewModel;
            if (refViewModel == null)
                return;

            if (!(editor is ReferenceLookUpEdit referenceEdit))
                return;

            var dataType = property.GetDataType();

            // The lookup falls back to defaults as in the grid creator, though here the last
            // argument to GetSettingsByName is false instead of true.
            var settings = _listViewSettingsService.GetSettingsByName(dataType, refViewModel.ListViewSettingsName,
                out var notHasOwn, false, false) ?? _listViewSettingsService.GetDefaultSettings(dataType, true, true);

            var parentProperty = notHasOwn && !refViewModel.ShowOnlyDisplayProperty ? null : refViewModel.ParentProperty;

            // Without a filter string on the property, the repository gets Expression.Empty
            // instead of a parsed expression.
            var filterExp = Expression.Empty;
            var filterString = DataMetaProperty.GetFilter(property);
            if (!filterString.IsNullOrEmpty())
                filterExp = _expressionParsing.Parse(filterString);
            var childTypes = DataMetaProperty.GetChildTypes(property);
            // With ShowOnlyDisplayProperty set, only the display property and EntityIcon are
            // loaded; otherwise the columns come from the list-view settings.
            var propertiesToLoad = !refViewModel.ShowOnlyDisplayProperty ? 
                DbEntitiesRepositorySettings.CreatePropertiesToLoad(settings, false) : new[]
                {
                    new CombinedEntityPropertyInfo(refViewModel.DisplayProperty),
                    new CombinedEntityPropertyInfo(dataType.GetProperty("EntityIcon"))
                }.ToList();
            // The parent property is appended only when no loaded property has its name. For
            // example, [Title, EntityIcon] with parent Owner becomes [Title, EntityIcon, Owner].
            // This test uses refViewModel.ParentProperty, not the local parentProperty, so the
            // property is loaded even when the grid model is given null.
            if (refViewModel.ParentProperty != null && propertiesToLoad.All(p => p.Name != refViewModel.ParentProperty.Name))
                propertiesToLoad.Add(new CombinedEntityPropertyInfo(refViewModel.ParentProperty));

            // The edited entity is passed as the container, and each (Item1, Item2) pair from the
            // view's sorting becomes an OrderByProperty in the default order.
            var repos = new DbEntitiesRepository<IEntity>(new DbEntitiesRepositorySettings
            {
                ListViewSettings = settings,
                CollectionItemEntityType = dataType,
                Filter = filterExp,
                Container = viewModel.Entity,
                PossibleChildTypes = childTypes,
                PropertiesToLoad =  propertiesToLoad,
                DefaultSort = settings.View.GetSorting().Select(s => new OrderByProperty(s.Item1, s.Item2)).ToList()
            }, _entityManager);

            referenceEdit.EditorViewModel = refViewModel;

            refViewModel.GridViewModel = _entitiesGridFactory.CreateSimpleEntitiesGridViewModel(repos, refViewModel.LoadAsync,
                refViewModel.LoadImmediately, refViewModel.DisplayProperty, parentProperty, viewModel.GetTopMostParent().ParentControl);

            // The path is relative, so it resolves against the editor's DataContext, which must
            // expose GridViewModel.
            referenceEdit.SetBinding(LookUpEditBase.ItemsSourceProperty, "GridViewModel.ItemsSource");
            referenceEdit.EntitiesRepository = repos;

            base.SetBinding(editor, property, viewModel, prefix);
        }

        protected override void SetValue(FrameworkElement editor, EditorLayoutViewModel viewModel, IEntity entity, IRuntimePropertyInfo property, string prefix)
        {
            if (!(editor is ReferenceLookUpEdit))
                return;
            var refViewModel = viewModel as ArrayPropertyEditorViewModel;
            if (refViewModel == null)
                return;
            // Only when LoadImmediately is false are the current array entries added to the items
            // source, each wrapped as an EntityViewModel with the display property. A null or
            // non-array value adds nothing.
            if (!refViewModel.LoadImmediately)
            {
                var value = entity[prefix + property.Name] as IArrayType<IEntity>;
                if (value != null)
                    refViewModel.GridViewModel.ItemsSource.AddRange(value.Select(v =>
                                new EntityViewModel(v, refViewModel.DisplayProperty)));
            }

            base.SetValue(editor, viewModel, entity, property, prefix);
        }

        public override string Name => "ArrayListBoxEdit";

        public override bool CanUseForProperty(IRuntimePropertyInfo property)
        {
            return CanUseForType(property.PropertyType);
        }

        public override bool CanUseForType(EntityType entityType)
        {
            return entityType.SystemType == typeof(IArrayType<>);
        }
    }
}
