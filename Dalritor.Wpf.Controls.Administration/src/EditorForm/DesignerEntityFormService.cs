/*
 * Builds design-time DevExpress layout trees for an entity's edit form, giving every group and
 * item a design view model as its DataContext and binding its layout properties to that model.
 * GetEntityFormForDesign walks the entity's sorted non-system properties, opens a new group box
 * whenever the category changes, recurses into embedded properties with dotted name and caption
 * prefixes, and makes one layout item for each other property. An item whose property has
 * registered editor creators also gets bindings and an editor view model chosen by property kind,
 * with the first creator as its editor type. Item and control design creators are registered per
 * service instance, and duplicates by prefix or name are ignored.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.EditorForm.Design;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public class DesignerEntityFormService : IDesignerEntityFormService
    {
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly ISecurityService _securityService;
        private readonly IDesignerFormService _designerFormService;
        /// <summary>
        /// Design wrappers for control creators, matched by Name; consulted before a fresh wrapper
        /// is built.
        /// </summary>
        private readonly List<EditorFormControlDesignCreator> _registeredControlsCreator;
        /// <summary>
        /// Item creators matched by Prefix against element names; order of registration decides
        /// ties between overlapping prefixes.
        /// </summary>
        private readonly List<EditorFormItemDesignCreator> _registeredItemCreators;

        public DesignerEntityFormService(IListViewSettingsService listViewSettingsService, ISecurityService securityService, IDesignerFormService designerFormService)
        {
            _listViewSettingsService = listViewSettingsService;
            _securityService = securityService;
            _designerFormService = designerFormService;
            _registeredControlsCreator = new List<EditorFormControlDesignCreator>();
            _registeredItemCreators = new List<EditorFormItemDesignCreator>();
        }

        #region SetDesignBindings
        /// <summary>
        /// Picks the editor view model by property kind; array properties are tested first, so an
        /// array never reaches the reference branch.
        /// </summary>
        private EditorLayoutDesignViewModel GetPropertyEditorLayoutDesignViewModel(string prefix, string displayPrefix, IRuntimePropertyInfo entityPropertyInfo,
                                                                             LayoutItemDesignViewModel layoutViewModel)
        {
            if (entityPropertyInfo.IsArrayTypeProperty()) return GetArrayPropertyEditorLayoutDesignViewModel(prefix, displayPrefix, entityPropertyInfo, layoutViewModel);
            // Only non-embedded reference properties get a reference editor; embedded ones fall
            // through to the plain editor view model.
            if (entityPropertyInfo.PropertyType.IsReferenceType && !entityPropertyInfo.IsEmbeddedProperty()) return GetReferencePropertyEditorLayoutDesignViewModel(prefix, displayPrefix, entityPropertyInfo, layoutViewModel);
            return new EditorLayoutDesignViewModel(layoutViewModel, entityPropertyInfo, prefix, displayPrefix);
        }
        private ReferencePropertyEditorDesignViewModel GetReferencePropertyEditorLayoutDesignViewModel(string prefix, string prefixCaption, IRuntimePropertyInfo entityPropertyInfo,
                                                                             LayoutItemDesignViewModel layoutViewModel)
        {
            // List view settings come from the referenced data type; every setting is wrapped for
            // the selector, and the candidate display properties are the referenced type's
            // reference-typed properties sorted by caption.
            var settings = _listViewSettingsService.GetSettings(entityPropertyInfo.GetDataType(), true).ToList();
            var viewModel = new ReferencePropertyEditorDesignViewModel(layoutViewModel, entityPropertyInfo,
                                                                       settings.Select(v => new ListViewDesignViewModel(v)).ToList(),
                                                                       entityPropertyInfo.GetDataType().GetProperties(true, null)
                                                                                         .Where(p => p.PropertyType.IsReferenceType)
                                                                                         .OrderBy(it => it.Caption)
                                                                                         .Select(p => new EntityPropertyViewModel(p)).ToList(), prefix, prefixCaption);
            // The first setting becomes the initial selection; when there are none,
            // ListViewSettings keeps whatever the constructor gave it.
            var setting = settings.FirstOrDefault();
            if (setting != null)
                viewModel.ListViewSettings = new ListViewDesignViewModel(setting);

            return viewModel;
        }
        private ArrayPropertyEditorDesignViewModel GetArrayPropertyEditorLayoutDesignViewModel(string prefix, string prefixCaption, IRuntimePropertyInfo entityPropertyInfo,
                                                                             LayoutItemDesignViewModel layoutViewModel)
        {
            // Settings of all child types are flattened in child-type order, so the default chosen
            // below is the first setting of the first child type that has any.
            var settings = entityPropertyInfo.GetChildTypes().SelectMany(type => _listViewSettingsService.GetSettings(type, true)).ToList();

            var viewModel = new ArrayPropertyEditorDesignViewModel(layoutViewModel, entityPropertyInfo,
                                                                   settings.Select(v => new ListViewDesignViewModel(v)).ToList(),
                                                                   entityPropertyInfo.GetArrayElementType()
                                                                                     .GetProperties(true, null)
                                                                                     .Where(p => p.PropertyType.IsReferenceType)
                                                                                     .OrderBy(it => it.Caption)
                                                                                     .Select(p => new EntityPropertyViewModel(p))
                                                                                     .ToList(), prefix, prefixCaption)
            {
                // Holds the default for FirstOrDefault when no child type has settings.
                ListViewSettings = settings.FirstOrDefault(),
                EntityType = entityPropertyInfo.GetArrayElementType()
            };

            return viewModel;
        }
        /// <summary>
        /// Paths resolve against the grid's DataContext, so they must match the design view model's
        /// property names.
        /// </summary>
        public void SetGridDesignBindings(EntitiesGridDesign grid)
        {
            grid.SetBinding(EntitiesGridDesign.ListViewSettingsProperty, new Binding("ListViewSettings") { Mode = BindingMode.TwoWay });
            grid.SetBinding(EntitiesGridDesign.GridViewStyleProperty, new Binding("GridViewStyle") { Mode = BindingMode.TwoWay });
            grid.SetBinding(EntitiesGridDesign.ShowSettingsProperty, new Binding("ShowSettings") { Mode = BindingMode.TwoWay });
            // The view model's Height feeds MaxHeight, so it caps the grid rather than fixing its
            // height.
            grid.SetBinding(FrameworkElement.MaxHeightProperty, new Binding("Height") { Mode = BindingMode.TwoWay });
        }
        /// <summary>
        /// Most bindings are two-way so edits made in the designer flow back into the group's view
        /// model; the max sizes and background are one-way and only flow from the model.
        /// </summary>
        public void SetLayoutGroupDesignBindings(LayoutGroup mainContainer)
        {
            mainContainer.SetBinding(LayoutGroup.OrientationProperty, new Binding("Orientation") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.IsCollapsibleProperty, new Binding("IsCollapsible") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.IsCollapsedProperty, new Binding("IsCollapsed") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.ViewProperty, new Binding("ViewStyle") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.HeaderProperty, new Binding("Header") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.ItemLabelsAlignmentProperty, new Binding("ItemLabelsAlignment") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(LayoutGroup.ItemSpaceProperty, new Binding("ItemSpace") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(FrameworkElement.MaxHeightProperty, new Binding("MaxHeight") { Mode = BindingMode.OneWay });
            mainContainer.SetBinding(FrameworkElement.MaxWidthProperty, new Binding("MaxWidth") { Mode = BindingMode.OneWay });
            mainContainer.SetBinding(FrameworkElement.MinHeightProperty, new Binding("MinHeight") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(FrameworkElement.MinWidthProperty, new Binding("MinWidth") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(DevExpress.Xpf.LayoutControl.LayoutControl.AllowHorizontalSizingProperty, new Binding("AllowHorizontalSizing") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(DevExpress.Xpf.LayoutControl.LayoutControl.AllowVerticalSizingProperty, new Binding("AllowVerticalSizing") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(FrameworkElement.HeightProperty, new Binding("Height") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(FrameworkElement.WidthProperty, new Binding("Width") { Mode = BindingMode.TwoWay });
            mainContainer.SetBinding(Control.BackgroundProperty, new Binding("Background") { Mode = BindingMode.OneWay, UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
        }
        /// <summary>
        /// Same scheme for items; Content is two-way so an editor placed into the item in the
        /// designer is stored on its view model.
        /// </summary>
        public void SetLayoutItemDesignBindings(LayoutItem item)
        {
            item.SetBinding(LayoutItem.AddColonToLabelProperty, new Binding("AddColonToLabel") { Mode = BindingMode.TwoWay });
            item.SetBinding(LayoutItem.ElementSpaceProperty, new Binding("ElementSpace") { Mode = BindingMode.TwoWay });
            item.SetBinding(LayoutItem.LabelProperty, new Binding("Label") { Mode = BindingMode.TwoWay });
            item.SetBinding(LayoutItem.LabelHorizontalAlignmentProperty, new Binding("LabelHorizontalAlignment") { Mode = BindingMode.TwoWay });
            item.SetBinding(LayoutItem.LabelVerticalAlignmentProperty, new Binding("LabelVerticalAlignment") { Mode = BindingMode.TwoWay });
            item.SetBinding(LayoutItem.LabelPositionProperty, new Binding("LabelPosition") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.HorizontalAlignmentProperty, new Binding("HorizontalAlignment") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.VerticalAlignmentProperty, new Binding("VerticalAlignment") { Mode = BindingMode.TwoWay });
            item.SetBinding(DevExpress.Xpf.LayoutControl.LayoutControl.AllowHorizontalSizingProperty, new Binding("AllowHorizontalSizing") { Mode = BindingMode.TwoWay });
            item.SetBinding(DevExpress.Xpf.LayoutControl.LayoutControl.AllowVerticalSizingProperty, new Binding("AllowVerticalSizing") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.HeightProperty, new Binding("Height") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.WidthProperty, new Binding("Width") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.MinHeightProperty, new Binding("MinHeight") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.MinWidthProperty, new Binding("MinWidth") { Mode = BindingMode.TwoWay });
            item.SetBinding(FrameworkElement.MaxHeightProperty, new Binding("MaxHeight") { Mode = BindingMode.OneWay });
            item.SetBinding(FrameworkElement.MaxWidthProperty, new Binding("MaxWidth") { Mode = BindingMode.OneWay });
            // The path goes through the nested editor view model, so the font style reflects that
            // editor's calculated flag through the converter.
            item.SetBinding(Control.FontStyleProperty, new Binding("EditorDesignViewModel.IsCalculated") { Converter = new BooleanToBrushConverter(), UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });
            item.SetBinding(LayoutItem.ContentProperty, new Binding("Content") { Mode = BindingMode.TwoWay });
        }
        #endregion
        /// <summary>
        /// A null filter is replaced by one that accepts everything, and the empty prefixes mark
        /// the top level of the form.
        /// </summary>
        public LayoutGroup GetEntityFormForDesign(EntityType entityType, Func<IRuntimePropertyInfo, bool> customPropertyFilter)
        {
            return GetStandardEntityFormForDesign(entityType, customPropertyFilter ?? (it => true), "", "");
        }
        private LayoutGroup GetStandardEntityFormForDesign(EntityType entityType, Func<IRuntimePropertyInfo, bool> customPropertyFilter, string entityPropertyName, string entityPropertyCaption)
        {
            // The custom filter is applied after the security-aware sort and is passed down
            // unchanged, so it also filters every embedded level.
            var properties = entityType.GetSortedNotSystemProperties(_securityService).Where(customPropertyFilter);
            
            // Every call names its container Root, including the nested groups built for embedded
            // properties.
            var mainContainer = new LayoutGroup { Name = "Root" };
            DevExpress.Xpf.LayoutControl.LayoutControl.SetIsUserDefined(mainContainer, true);
            var mainDesignModel = new LayoutGroupDesignViewModel { Width = mainContainer.Width, Height = mainContainer.Height, ViewStyle = LayoutGroupView.Group, Orientation = Orientation.Vertical };
            mainContainer.DataContext = mainDesignModel;
            SetLayoutGroupDesignBindings(mainContainer);

            // A group is opened on every category change, not once per category: categories A, A,
            // B, A give three groups, 1 holding A and A, 2 holding B and 3 holding A.
            var category = "";
            int groupIndex = 1;
            LayoutGroup mygroup = null;
            foreach (var entityProperty in properties)
            {
                var propertyCategory = entityProperty.GetCategory();
                // The null test makes the first property open a group even when its category
                // equals the empty starting value.
                if (propertyCategory != category || mygroup == null)
                {
                    // The counter is local to this call, so each nested embedded form numbers its
                    // groups from 1 again.
                    mygroup = new LayoutGroup { Name = groupIndex.ToString().CorrectSystemName() };
                    groupIndex++;
                    DevExpress.Xpf.LayoutControl.LayoutControl.SetIsUserDefined(mygroup, true);
                    var groupDesignModel = new LayoutGroupDesignViewModel { Header = propertyCategory, Width = mygroup.Width, Height = mygroup.Height, ViewStyle = LayoutGroupView.GroupBox, Orientation = Orientation.Vertical };
                    mygroup.DataContext = groupDesignModel;
                    SetLayoutGroupDesignBindings(mygroup);
                    category = propertyCategory;
                    mainContainer.Children.Add(mygroup);
                }

                if (entityProperty.IsEmbeddedProperty())
                {
                    // An embedded property becomes a whole nested form with extended prefixes;
                    // property Address adds "Address." to both the name and the caption prefix.
                    mygroup.Children.Add(GetStandardEntityFormForDesign(entityProperty.GetDataType(), customPropertyFilter, entityPropertyName + entityProperty.Name + ".", entityPropertyCaption + entityProperty.Caption + "."));
                }
                else
                {
                    mygroup.Children.Add(GetDefaultPropertyEditorForDesign(entityPropertyName, entityPropertyCaption, entityProperty));
                }
            }
            return mainContainer;
        }
        private LayoutItem GetDefaultPropertyEditorForDesign(string prefix, string displayPrefix, IRuntimePropertyInfo entityPropertyInfo)
        {            
            // Dots in the prefix become underscores in the element name: prefix "Order.Address."
            // and property City give name Order_Address_City, while the label keeps the dotted
            // caption path.
            var item = new LayoutItem { Name = prefix.Replace(".", "_") + entityPropertyInfo.Name, Label = displayPrefix + entityPropertyInfo.Caption };
            item.SetValue(DevExpress.Xpf.LayoutControl.LayoutControl.CustomizationLabelProperty, displayPrefix + entityPropertyInfo.Caption);

            var description = entityPropertyInfo.GetDescription();
            if (!string.IsNullOrWhiteSpace(description))
            {
                item.ToolTip = description;
            }

            // Each runtime creator for the property is mapped to its design wrapper, either the
            // registered one with the same name or a fresh one.
            var creators = _designerFormService.GetRegisteredCreatorsForType(entityPropertyInfo).Select(GetRegisteredCreatorsForType).ToList();
            // With no creators the item is returned bare, with a label and tooltip but no
            // DataContext, bindings or editor.
            if (!creators.Any())
                return item;            

            // Read-only and browsable metadata are read as strings and handed to the item view
            // model.
            var readonlyProperty = entityPropertyInfo.GetValue<string>(EntityMemberInfo.ReadOnlyStringMetaProperty);
            var browsable = entityPropertyInfo.GetValue<string>(EntityMemberInfo.BrowsableMetaProperty);
            var itemDesignModel = new LayoutItemDesignViewModel(creators, readonlyProperty, browsable) { Label = displayPrefix + entityPropertyInfo.Caption, Width = item.Width, Height = item.Height };
            item.DataContext = itemDesignModel;
            SetLayoutItemDesignBindings(item);

            // The editor view model is built against the item's view model, and the first creator
            // becomes its initial editor type.
            var editorLayoutViewModel = GetPropertyEditorLayoutDesignViewModel(prefix, displayPrefix, entityPropertyInfo, itemDesignModel);
            var editorCreator = creators.First();
            editorLayoutViewModel.EditorType = new EditorCreatorViewModel(editorCreator);

            return item;
        }
         
        /// <summary>
        /// Returns a flat list of items without groups and without a custom filter; prefixes
        /// accumulate through recursion exactly as in the grouped form.
        /// </summary>
        public List<LayoutItem> GetAllAvailableLayoutItemsWithStandardControlsDesignForType(EntityType entityType, string entityPropertyName = "", string entityPropertyCaption = "")
        {
            var layoutElements = new List<LayoutItem>();
            foreach (var entityProperty in entityType.GetSortedNotSystemProperties(_securityService))
            {
                if (entityProperty.IsEmbeddedProperty())
                {
                    // An embedded property with its own registered creators is edited as one item;
                    // otherwise its sub-properties are expanded into separate items.
                    if (_designerFormService.GetRegisteredCreatorsForType(entityProperty).Any())
                    {
                        layoutElements.Add(GetDefaultPropertyEditorForDesign(entityPropertyName, entityPropertyCaption, entityProperty));
                    }
                    else
                    {
                        layoutElements.AddRange(GetAllAvailableLayoutItemsWithStandardControlsDesignForType(entityProperty.GetDataType(), entityPropertyName + entityProperty.Name + ".", entityPropertyCaption + entityProperty.Caption + "."));
                    }
                }
                else
                {
                    layoutElements.Add(GetDefaultPropertyEditorForDesign(entityPropertyName, entityPropertyCaption, entityProperty));
                }
            }

            return layoutElements;
        }

        #region Регистрация
        /// <summary>
        /// Returns the live registration list, so changes made by the caller change what this
        /// service finds later.
        /// </summary>
        public List<EditorFormItemDesignCreator> GetAllEditorFormItemCreators()
        {
            return _registeredItemCreators;
        }
        public EditorFormItemDesignCreator GetRegisteredItemForPrefix(string elementName)
        {
            // The first registered prefix that starts elementName wins; with Grid registered
            // before GridEx, an element named GridEx1 resolves to the Grid creator.
            return _registeredItemCreators.FirstOrDefault(c => elementName.StartsWith(c.Prefix));
        }
        public void RegisterItem(EditorFormItemDesignCreator creator)
        {
            // A creator whose prefix is already registered is ignored, so the first registration
            // for a prefix stays in effect.
            if (_registeredItemCreators.Any(c => c.Prefix == creator.Prefix))
                return;

            _registeredItemCreators.Add(creator);
        }

        public EditorFormControlDesignCreator GetRegisteredCreatorsForType(EditorFormControlCreator creator)
        {
            // Without a registered wrapper of the same name a new one is built on every call and
            // is not stored.
            return _registeredControlsCreator.FirstOrDefault(it => it.Name == creator.Name) ?? new EditorFormControlDesignCreator(creator);
        }
        public void RegisterCreator(EditorFormControlDesignCreator designcreator)
        {
            // Registration by name is first-wins as well; later creators with the same Name are
            // ignored.
            if (_registeredControlsCreator.Any(c => c.Name == designcreator.Name))
                return;

            _registeredControlsCreator.Add(designcreator);
        }
        #endregion
    }
}
