/*
 * Edits a recursion path as a stack of steps, each pairing a link type (reference or catalog) with
 * a property. Two menus list the properties reachable from the type at the end of the path.
 * Picking one pushes a step, records the type the next step starts from, and rebuilds both menus
 * for that type. RemoveItem pops the last step and rebuilds the menus from the previous type, or
 * from the source type once the path is empty. Path and _entityTypes grow and shrink together, one
 * entry each per step.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using static Dalritor.Core.DataStruct.RetrieveOptions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.Dialogs.Model
{
    public class RecursionPathEditorViewModel : ViewModelBase
    {
        private readonly EntityType _sourceType;

        public ObservableList<RecursionPathItemViewModel> Path { get; } = new ObservableList<RecursionPathItemViewModel>();
        public ObservableList<MenuItem> ReferenceItems { get; } = new ObservableList<MenuItem>();
        public ObservableList<MenuItem> CatalogItems { get; } = new ObservableList<MenuItem>();

        /// <summary>
        /// Entry i is the type reached after step i; RemoveItem uses it to rebuild the menus for
        /// the step before.
        /// </summary>
        private readonly List<EntityType> _entityTypes = new List<EntityType>();

        /// <summary>
        /// Each tuple holds the link type, the entity type name looked up in the model, and the
        /// property name. Loading stops at the first step whose type or property is not found,
        /// dropping that step and all later ones.
        /// </summary>
        public RecursionPathEditorViewModel(EntityType sourceType, Tuple<LinkType, string, string>[] path)
        {
            _sourceType = sourceType;
            var model = _sourceType.Model;

            InitMenu(_sourceType);
            foreach (var step in path ?? new Tuple<LinkType, string, string>[0])
            {
                var entityType = model.GetEntityType(step.Item2);
                var property = entityType?.GetProperty(step.Item3, true);
                if (property == null)
                    break;
                AddItem(step.Item1, property);
            }

            // Raised even when no step was loaded, since AddItem only raises it per added step.
            OnPropertyChanged(nameof(IsPathNotEmpty));
        }

        public bool IsPathNotEmpty => Path.Count > 0;

        /// <summary>
        /// Handlers are detached before the old items are cleared so discarded MenuItems stop
        /// calling back into this view model. Properties come from currentType and its child types,
        /// kept when their type is currentType or inherits from it and they are not marked
        /// inherited. Each kept property yields one item in each menu, tagged with its link type
        /// and property.
        /// </summary>
        private void InitMenu(EntityType currentType)
        {
            foreach (var item in ReferenceItems)
                item.Click -= MenuItemOnClick;
            ReferenceItems.Clear();
            foreach (var item in CatalogItems)
                item.Click -= MenuItemOnClick;
            CatalogItems.Clear();

            var props = currentType.GetChildTypesAndSelf().SelectMany(type => type.GetProperties(true, null))
                .Where(prop => prop.PropertyType.SelfOrInheritsFrom(currentType) && !prop.IsInherited).ToList();
            foreach (var prop in props)
            {
                var mi = new MenuItem {Header = RecursionPathItemViewModel.GetPropertyCaption(prop), Tag = new Tuple<LinkType, IRuntimePropertyInfo>(LinkType.Reference, prop)};
                mi.Click += MenuItemOnClick;
                ReferenceItems.Add(mi);

                mi = new MenuItem {Header = RecursionPathItemViewModel.GetPropertyCaption(prop), Tag = new Tuple<LinkType, IRuntimePropertyInfo>(LinkType.Catalog, prop)};
                mi.Click += MenuItemOnClick;
                CatalogItems.Add(mi);
            }
        }

        private void MenuItemOnClick(object sender, RoutedEventArgs e)
        {
            // A Tag that is not the expected tuple is ignored.
            var info = ((MenuItem)sender).Tag as Tuple<LinkType, IRuntimePropertyInfo>;
            if (info == null)
                return;

            AddItem(info.Item1, info.Item2);
        }

        private void AddItem(LinkType linkType, IRuntimePropertyInfo propertyInfo)
        {
            Path.Add(new RecursionPathItemViewModel(linkType, propertyInfo));

            // A reference step continues from the property's type; a catalog step continues from
            // the property's reflected type.
            var type = linkType == LinkType.Reference ? propertyInfo.PropertyType : propertyInfo.ReflectedType;
            _entityTypes.Add(type);
            
            InitMenu(type);
            OnPropertyChanged(nameof(IsPathNotEmpty));
        }

        /// <summary>
        /// Expects a non-empty path, as reported by IsPathNotEmpty.
        /// </summary>
        public void RemoveItem()
        {
            Path.RemoveAt(Path.Count - 1);
            _entityTypes.RemoveAt(_entityTypes.Count - 1);

            // With the last step removed, LastOrDefault gives null and the menus fall back to the
            // source type.
            InitMenu(_entityTypes.LastOrDefault() ?? _sourceType);
            OnPropertyChanged(nameof(IsPathNotEmpty));
        }
    }

    public class RecursionPathItemViewModel : ViewModelBase
    {
        public RecursionPathItemViewModel(LinkType linkType, IRuntimePropertyInfo propertyInfo)
        {
            LinkType = linkType;
            PropertyInfo = propertyInfo;
        }

        public LinkType LinkType { get; }
        public IRuntimePropertyInfo PropertyInfo { get; }

        public string Name => $"{(LinkType == LinkType.Reference ? Properties.Resources.RecursionPath_Reference : Properties.Resources.RecursionPath_Catalog)}.{GetPropertyCaption(PropertyInfo)}";
        /// <summary>
        /// The same caption is used for menu headers and step names, so a chosen item reads the
        /// same in the path.
        /// </summary>
        public static string GetPropertyCaption(IRuntimePropertyInfo propertyInfo) => propertyInfo.ReflectedType.GetCaption() + "." + PropertyUIHelper.GetCaption(propertyInfo);
    }
}
