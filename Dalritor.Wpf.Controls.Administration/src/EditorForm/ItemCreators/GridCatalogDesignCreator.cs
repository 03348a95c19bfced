/*
 * Supplies the grid-list item for the form layout designer: its toolbar button, its name prefix, a
 * builder for new layout items and a builder that re-attaches the grid designer to existing ones.
 * Both builders put an EntitiesGridDesign into the layout item view model's Content and give it a
 * CatalogDesignViewModel as its DataContext, and SetGridDesignBindings then wires the grid.
 * ReadControlDesignFromXml and WriteToXml move the list's settings between that view model and XML
 * attributes of the same names. GetEmptyDesignViewModel rebuilds the view model from an XElement
 * without any UI and appends any problems it finds to a list the caller supplies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Xml;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.Controls;
using Dalritor.Wpf.Controls.EditorForm.Design;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;

namespace Dalritor.Wpf.Controls.EditorForm.ItemCreators
{
    public class GridCatalogDesignCreator : EditorFormItemDesignCreator
    {
        /// <summary>
        /// These services are set once by the constructor. _dataStructService is used only in
        /// GetNewItem, and _expressionValidator only when GetEmptyDesignViewModel checks a filter.
        /// </summary>
        private readonly ICustomCollectionViewersProvider _customCollectionViewersProvider;
        private readonly IDataStructService _dataStructService;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IListViewSettingsService _listViewSettingsService;
        private readonly IExpressionConverter _expressionConverter;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IExpressionValidator _expressionValidator;

        public GridCatalogDesignCreator(ICustomCollectionViewersProvider customCollectionViewersProvider, IDataStructService dataStructService,
            IExpressionParsing expressionParsing, IListViewSettingsService listViewSettingsService, IExpressionConverter expressionConverter, IDesignerEntityFormService designerEntityFormService, IExpressionValidator expressionValidator)
        {
            _customCollectionViewersProvider = customCollectionViewersProvider;
            _dataStructService = dataStructService;
            _expressionParsing = expressionParsing;
            _listViewSettingsService = listViewSettingsService;
            _expressionConverter = expressionConverter;
            _designerEntityFormService = designerEntityFormService;
            _expressionValidator = expressionValidator;
        }
        

        public override BarItem GetBarItem()
        {
            // Toolbar button with small and large glyphs loaded from the named resource assembly.
            return new BarButtonItem {
                Name = "AddCatalog",
                Glyph = ImageResourceHelper.GetImage("Image/new_dalritor/DataModel_list_add_16.png", "Dalritor.Common.Resource"),
                LargeGlyph = ImageResourceHelper.GetImage("Image/new_dalritor/DataModel_list_add_32.png", "Dalritor.Common.Resource"),
                Hint = "Добавить список", Content = "Добавить список"                
            };
        }

        /// <summary>
        /// Must match the "gc_" literal that GetNewItem puts on new item names, so change both
        /// together.
        /// </summary>
        public override string Prefix
        {
            get { return "gc_"; }
        }

        public override LayoutItem GetNewItem(EntityType type)
        {
            LayoutItem item = new LayoutItem()
            {
                Name = "gc_" + Guid.NewGuid().ToString().Replace("-", "_"),
            };

            // The view model takes its size limits from the freshly built LayoutItem's defaults,
            // so the designer starts from those values, with the label placed above the grid.
            LayoutItemDesignViewModel viewModel = new LayoutItemDesignViewModel(
                new List<EditorFormControlDesignCreator>(), null, null)
            {
                Width = item.Width,
                Height = item.Height,
                MaxHeight = item.MaxHeight,
                MaxWidth = item.MaxWidth,
                MinHeight = item.MinHeight,
                MinWidth = item.MinWidth,
                LabelPosition = LayoutItemLabelPosition.Top,
            };

            _designerEntityFormService.SetLayoutItemDesignBindings(item);

            item.DataContext = viewModel;
            item.SetValue(LayoutControl.CustomizationLabelProperty, "!Список");

            // New list items get a 200-pixel height cap, lower than the 500 used for
            // array-property grids.
            EntitiesGridDesign editor = new EntitiesGridDesign
            {
                MaxHeight = 200,                                
            };
            editor.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            editor.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);

            // The entity types of the model from _dataStructService, sorted by caption and wrapped
            // in EntityTypeViewModel, are handed to the list's view model.
            CatalogDesignViewModel vm = new CatalogDesignViewModel(viewModel, type,
                _dataStructService.GetModel().GetEntityTypes().OrderBy(et => et.GetCaption()).Select(et => new EntityTypeViewModel(et)).ToList(), _listViewSettingsService, _expressionParsing, _expressionConverter);

            editor.CustomListViewsProvider = _customCollectionViewersProvider;
            // Two data contexts are in play: the layout item binds to viewModel, while the grid
            // inside it binds to the list settings in vm.
            viewModel.Content = editor;
            editor.DataContext = vm;
            _designerEntityFormService.SetGridDesignBindings(editor);

            return item;
        }

        public override ViewModelBase GetDesignContext(LayoutItemDesignViewModel context, EntityType type)
        {
            // Same construction as GetNewItem, but for an existing layout item. Here the
            // entity-type list comes from the given type's own model, and the returned vm is the
            // object that ReadControlDesignFromXml and WriteToXml accept as editorContext.
            CatalogDesignViewModel vm = new CatalogDesignViewModel(context, type, type.Model.GetEntityTypes().OrderBy(et => et.GetCaption()).Select(et => new EntityTypeViewModel(et)).ToList(), _listViewSettingsService, _expressionParsing, _expressionConverter);
            EntitiesGridDesign editor = new EntitiesGridDesign
            {
                MaxHeight = 200,                
                CustomListViewsProvider = _customCollectionViewersProvider
            };
            editor.SetValue(FrameworkElement.VerticalAlignmentProperty, VerticalAlignment.Stretch);
            editor.SetValue(FrameworkElement.HorizontalAlignmentProperty, HorizontalAlignment.Stretch);
            context.Content = editor;
            editor.DataContext = vm;

            _designerEntityFormService.SetGridDesignBindings(editor);

            return vm;
        }

        public override void ReadControlDesignFromXml(LayoutControlReadElementFromXMLEventArgs e, ViewModelBase editorContext, LayoutItemDesignViewModel context, EntityType type)
        {
            // Any other kind of editor context is ignored and nothing is read.
            CatalogDesignViewModel result = editorContext as CatalogDesignViewModel;
            if (result == null)
                return;
                        
    
            // типа из атрибута
            string entity = e.Xml.GetAttribute("EntityType");
            // The list settings, filter and parent property are read only when an EntityType
            // attribute is present. If that name resolves to no type, settings and
            // ListViewFromSettings become null while Filter is still copied.
            if (!string.IsNullOrWhiteSpace(entity))
            {
                result.EntityType = type.Model.GetEntityType(entity);
                // The looked-up settings are wrapped in a ListViewDesignViewModel and stored in
                // ListViewFromSettings.
                ListViewSettings settings = result.EntityType != null
                    ? _listViewSettingsService.GetSettingsByName(result.EntityType, e.Xml.GetAttribute("ListViewSettings"), false, true)
                    : null;
                result.ListViewFromSettings = settings != null
                    ? new ListViewDesignViewModel(settings)
                    : null;
                result.Filter = e.Xml.GetAttribute("Filter");

                var parentPropertyName = e.Xml.GetAttribute("ParentProperty");
                // If EntityType resolved to null here, a ParentProperty attribute is skipped, since
                // it needs a known type.
                if (result.EntityType != null && !parentPropertyName.IsNullOrWhiteSpace())
                {
                    result.ParentProperty = result.EntityType.GetProperty(parentPropertyName);
                }
            }

            // Each remaining attribute is applied only when non-blank, so a missing attribute
            // leaves the view model's current value in place.
            string gridViewStyle = e.Xml.GetAttribute("GridViewStyle");
            if (!string.IsNullOrWhiteSpace(gridViewStyle))
            {
                // Enum.Parse is case-sensitive and throws on unknown names. The names written by
                // WriteToXml through ToString parse back unchanged.
                result.GridViewStyle = (GridViewStyle) Enum.Parse(typeof(GridViewStyle), gridViewStyle);
            }
            string searchPanelFindMode = e.Xml.GetAttribute("SearchPanelFindMode");
            if (!string.IsNullOrWhiteSpace(searchPanelFindMode))
            {
                result.SearchPanelFindMode = (FindMode) Enum.Parse(typeof(FindMode), searchPanelFindMode);
            }
            string showFilterPanelMode = e.Xml.GetAttribute("ShowFilterPanelMode");
            if (!string.IsNullOrWhiteSpace(showFilterPanelMode))
            {
                result.ShowFilterPanelMode = (ShowFilterPanelMode) Enum.Parse(typeof(ShowFilterPanelMode), showFilterPanelMode);
            }
            string showSearchPanelFindButton = e.Xml.GetAttribute("ShowSearchPanelFindButton");
            if (!string.IsNullOrWhiteSpace(showSearchPanelFindButton))
            {
                // Boolean.Parse accepts the "True"/"False" text that bool.ToString writes, in any
                // case, and throws on other text such as "1" or "yes".
                result.ShowSearchPanelFindButton = Boolean.Parse(showSearchPanelFindButton);
            }
            string showSearchPanelMode = e.Xml.GetAttribute("ShowSearchPanelMode");
            if (!string.IsNullOrWhiteSpace(showSearchPanelMode))
            {
                result.ShowSearchPanelMode = (ShowSearchPanelMode) Enum.Parse(typeof(ShowSearchPanelMode), showSearchPanelMode);
            }
            string loadAsync = e.Xml.GetAttribute("LoadAsync");
            if (!string.IsNullOrWhiteSpace(loadAsync))
            {
                result.LoadAsync = bool.Parse(loadAsync);
            }
            string loadImmediately = e.Xml.GetAttribute("LoadImmediately");
            if (!string.IsNullOrWhiteSpace(loadImmediately))
            {
                result.LoadImmediately = bool.Parse(loadImmediately);
            }
            string maxGridHeight = e.Xml.GetAttribute("MaxGridHeight");
            if (!maxGridHeight.IsNullOrWhiteSpace())
            {
                // The attribute is called MaxGridHeight but fills Height, matching what WriteToXml
                // writes. Both Double.Parse here and ToString there use the current culture.
                result.Height = Double.Parse(maxGridHeight);
            }

            string showGridSettings = e.Xml.GetAttribute("ShowGridSettings");
            if (!showGridSettings.IsNullOrWhiteSpace())
            {
                result.ShowSettings = bool.Parse(showGridSettings);
            }

            string loadMannualy = e.Xml.GetAttribute("LoadMannualy");
            if (!loadMannualy.IsNullOrWhiteSpace())
            {
                result.LoadMannualy = bool.Parse(loadMannualy);
            }

            string displayCount = e.Xml.GetAttribute("DisplayCount");
            if (!displayCount.IsNullOrWhiteSpace())
            {
                // Kept as raw text with no numeric parsing.
                result.DisplayCount = displayCount;
            }
        }

        public override void WriteToXml(LayoutControlWriteElementToXMLEventArgs e, ViewModelBase editorContext)
        {
            // Non-list contexts write nothing. EntityType, ListViewSettings, Filter and
            // ParentProperty are written only when set, and every other attribute is always
            // written.
            CatalogDesignViewModel context = editorContext as CatalogDesignViewModel;
            if (context == null)
                return;
            if (context.EntityType != null)
                e.Xml.WriteAttributeString("EntityType", context.EntityType.Name);

            if (context.ListViewSettings != null)
                e.Xml.WriteAttributeString("ListViewSettings", context.ListViewSettings.Name);
            if (context.Filter != null)
                e.Xml.WriteAttributeString("Filter", context.Filter);
            // Enum names from ToString are what ReadControlDesignFromXml parses back with
            // Enum.Parse.
            e.Xml.WriteAttributeString("GridViewStyle", context.GridViewStyle.ToString());
            e.Xml.WriteAttributeString("SearchPanelFindMode", context.SearchPanelFindMode.ToString());
            e.Xml.WriteAttributeString("ShowFilterPanelMode", context.ShowFilterPanelMode.ToString());
            e.Xml.WriteAttributeString("ShowSearchPanelFindButton", context.ShowSearchPanelFindButton.ToString());
            e.Xml.WriteAttributeString("ShowSearchPanelMode", context.ShowSearchPanelMode.ToString());
            e.Xml.WriteAttributeString("LoadAsync", context.LoadAsync.ToString());
            e.Xml.WriteAttributeString("LoadImmediately", context.LoadImmediately.ToString());
            // Height is written under the MaxGridHeight name, the name that
            // ReadControlDesignFromXml reads it back from.
            e.Xml.WriteAttributeString("MaxGridHeight", context.Height.ToString());
            if (context.ParentProperty != null)
            {
                e.Xml.WriteAttributeString("ParentProperty", context.ParentProperty.Name);
            }
            e.Xml.WriteAttributeString("ShowGridSettings", context.ShowSettings.ToString());            
            e.Xml.WriteAttributeString("LoadMannualy", context.LoadMannualy.ToString());
            // Written even when DisplayCount is null or empty. On reading, a blank value is
            // skipped, so the view model keeps its default.
            e.Xml.WriteAttributeString("DisplayCount", context.DisplayCount);

        }

        /// <summary>
        /// Validates and rebuilds a list element without building controls, so the entity-type list
        /// is left empty. Each problem becomes an Error-level entry tagged with the element's local
        /// name and a "Список:&lt;caption&gt;" group, and processing continues where it can.
        /// </summary>
        public override LayoutItemEditorDesignViewModel GetEmptyDesignViewModel(LayoutItemDesignViewModel layoutItemDesign, EntityType entityType, System.Xml.Linq.XElement element, List<ValidationModelResult> controlsErrors)
        {
            // EntityType is looked up only when the attribute exists. A name that resolves to
            // nothing leaves EntityType null, which the check below catches.
            var result = new CatalogDesignViewModel(layoutItemDesign, entityType, new List<EntityTypeViewModel>(), _listViewSettingsService, _expressionParsing, _expressionConverter)
            {
                EntityType = element.Attribute("EntityType")?.Value != null? entityType.Model.GetEntityType(element.Attribute("EntityType").Value) : null
            };

            // With no type set, none of the later checks can run, so the method returns after one
            // error.
            if (element.Attribute("EntityType")?.Value == null)
            {
                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, "В списке не задан тип", new [] {$"Список:{result.EntityType?.GetCaption()}"}, element.Name.LocalName));
                return result;
            }

            if (result.EntityType == null)
            {
                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"В списке задан не существующий тип '{element.Attribute("EntityType")?.Value}'", new[] { $"Список:{result.EntityType?.GetCaption()}" }, element.Name.LocalName));
                return result;
            }

            // An unknown list name is reported but does not stop the method. ListViewSettings then
            // stays unset, and the filter check below treats the list as having no settings.
            if (element.Attribute("ListViewSettings")?.Value != null)
            {
                var view = _listViewSettingsService.GetSettingsByName(result.EntityType, element.Attribute("ListViewSettings")?.Value);
                if (view == null)
                {
                    controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Список:{result.EntityType?.GetCaption()} - указан несуществующий список '{element.Attribute("ListViewSettings")?.Value}'", new[] { $"Список:{result.EntityType?.GetCaption()}" }, element.Name.LocalName));
                    
                }
                else
                {
                    result.ListViewSettings = view;
                }
            }

            if (element.Attribute("ParentProperty")?.Value != null)
            {
                // The property is assigned even when the lookup gives null, and an error is then
                // recorded for it.
                var propInfo = result.EntityType.GetProperty(element.Attribute("ParentProperty").Value);                
                result.ParentProperty = propInfo;

                if (propInfo == null)
                    controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"Список:{result.EntityType?.GetCaption()} - некорректная ссылка на родителя '{element.Attribute("ParentProperty")?.Value}'", new[] { $"Список:{result.EntityType?.GetCaption()}" }, element.Name.LocalName));
            }

            if (element.Attribute("Filter")?.Value != null)
            {
                List<Dalritor.Core.Expressions.ExpressionError> errors = new List<Dalritor.Core.Expressions.ExpressionError>();
                result.Filter = element.Attribute("Filter").Value;                
                string[] validationGroup = {$"Список:{result.EntityType?.GetCaption()}"};
                //Если "показывать дочерние типы: нет"
                bool possibleChildTypesBroken = false;
                // Picks the types the filter may refer to. With ShowChildTypes true, these are the
                // type and all its descendants. Otherwise a non-empty ShowSpecificChildTypes such
                // as "A;B" is split and each name resolved; with neither, only the list's own type
                // is used, which also covers missing settings.
                var possibleChildTypes = result.ListViewSettings?.View?.ShowChildTypes != true
                    //Если указаны конкретные дочерние типы
                    ? (!string.IsNullOrEmpty(result.ListViewSettings?.View?.ShowSpecificChildTypes)
                        ? result.ListViewSettings?.View?.ShowSpecificChildTypes.Split(';').Select(it =>
                        {
                            var childEntityType = result.EntityType.Model.GetEntityType(it);
                            if (childEntityType == null)
                            {
                                controlsErrors.Add(new ValidationModelResult(ValidationResultLevel.Error, $"В списке дочерних типов указан несуществующий тип \"{it}\"", validationGroup, element.Name.LocalName));
                            }

                            // The |= makes the flag stick once any one name fails. For "A;B" with
                            // B unknown, one error is added and the flag stays true.
                            possibleChildTypesBroken |= childEntityType == null;
                            return childEntityType;
                        })
                        : new[] {result.EntityType})
                    //Иначе - сам тип и все иерархические дочерние типы
                    : result.EntityType.GetChildTypesAndSelf();

                // Select is lazy, so the lambda only runs here. Checking the flag before this
                // ToArray would always see false and would report no unknown child types.
                var possibleChildTypesArray = possibleChildTypes.ToArray();
                // When a child type is unknown, the filter is not parsed, since it would be
                // checked against an incomplete type list; the unknown names are already reported.
                if (!possibleChildTypesBroken)
                {
                    // The filter is parsed against the list's type nested in a context for the
                    // form's own entity type, limited to the allowed child types.
                    EntityTypeContext context = new EntityTypeContext(result.EntityType, new EntityTypeContext(entityType),
                        possibleChildTypesArray);
                    _expressionParsing.ParseFilter(result.Filter, context, errors,
                        _expressionValidator);
                    // Each parse error keeps its own level and is reported in the same validation
                    // group as the list.
                    foreach (Dalritor.Core.Expressions.ExpressionError errorMessage in errors)
                    {
                        controlsErrors.Add(new ValidationModelResult(errorMessage.Level, errorMessage.Message, validationGroup, element.Name.LocalName));
                    }
                }
            }

            return result;
        }
    }
}
