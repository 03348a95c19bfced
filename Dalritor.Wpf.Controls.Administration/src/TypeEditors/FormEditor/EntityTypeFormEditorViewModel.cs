/*
 * Backs a visual designer for the edit form of one entity type. It keeps the edited layout as a
 * history of XML snapshots and translates between layout XML and the design view models attached
 * to each group and item. Callers record snapshots through SaveLayoutStateToMemory, and the top of
 * StateUndo is what every reader treats as the current layout. Undo and Redo move snapshots
 * between the two stacks and pass the new current one to LoadLayoutAction. OnWriteXml and
 * OnReadXml are the per-element hooks used while a layout is serialized and read back. HasChanges
 * and SaveChanges compare or persist the top snapshot through the form service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Converters;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels.EditorsViewModels;
using Dalritor.Wpf.Controls.Extensions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Components;
using System.Xml;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.AppCommands;

namespace Dalritor.Wpf.Controls.TypeEditors.FormEditor
{
    /// <summary>
    /// Implements IEntityTypeEditorPageViewModel. Apart from the two snapshot stacks, all data
    /// comes from the injected services. The virtual members (save button,
    /// CustomPropertyFilterFunc, GetAvailableItems, GetFormString, SaveLayout,
    /// GetAvailableParentFormsEntityTypes) let derived editors change what is designed and where it
    /// is stored.
    /// </summary>
    public class EntityTypeFormEditorViewModel : ViewModelBase, IEntityTypeEditorPageViewModel
    {
        private readonly IExpressionEditorFactory _expressionEditorFactory;
        /// <summary>
        /// Protected so derived editors can reach the form store. It loads, saves and deletes form
        /// strings, reads groups and items from XML, and resolves editor creators and registered
        /// item designers.
        /// </summary>
        protected readonly IDesignerFormService EditorFormWpfFactory;
        private readonly IDesignerEntityFormService _designerEntityFormService;
        private readonly IListViewSettingsService _listViewSettingsService;
        private bool _isTabGroupSelected;
        private bool _isTabSelected;
        /// <summary>
        /// Callback that rebuilds the visual layout from an XML snapshot. Undo and Redo invoke it
        /// without a null check, so it must be assigned before either command can run.
        /// </summary>
        public Action<string> LoadLayoutAction;


        public EntityType Type { get; }
        public IUIApplicationService UiApplicationService { get; }
        /// <summary>
        /// Snapshot history of layout XML. The bottom entry is the first state pushed and the top
        /// is the layout currently shown; GetLayoutXml, HasChanges and SaveChanges all read the
        /// top.
        /// </summary>
        public Stack<string> StateUndo { get; } = new Stack<string>();
        /// <summary>
        /// Snapshots removed by Undo, most recent on top. Any new snapshot from
        /// SaveLayoutStateToMemory clears it, so redo only replays an unbroken run of undos.
        /// </summary>
        public Stack<string> StateRedo { get; } = new Stack<string>();

        public EntityTypeFormEditorViewModel(EntityType type, IExpressionEditorFactory expressionEditorFactory, IDesignerFormService editorFormWpfFactory,
            IUIApplicationService uiApplicationService, IListViewSettingsService listViewSettingsService, IExpressionConverter expressionConverter, IDesignerEntityFormService designerEntityFormService)
        {
            Type = type;
            UiApplicationService = uiApplicationService;
            _expressionEditorFactory = expressionEditorFactory;
            EditorFormWpfFactory = editorFormWpfFactory;
            _designerEntityFormService = designerEntityFormService;
            _listViewSettingsService = listViewSettingsService;

            // The three converters share one EntityTypeContext over Type and differ only in the
            // expected result type (any object, boolean, string), so each kind of expression
            // property is displayed against the same entity.
            AnyObjectExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type),
                ExpressionType.AnyObject(type.Model), expressionConverter);
            BooleanExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type),
                ExpressionType.GetBooleanType(type.Model), expressionConverter);
            StringExpressionConverter = new ExpressionSystemToDisplayConverter(new EntityTypeContext(Type),
                ExpressionType.GetStringType(type.Model), expressionConverter);
            // CanUndo and CanRedo are re-queried only when the Push/Pop/Clear helpers below raise
            // OnCanExecuteChanged. Stack changes should therefore go through those helpers rather
            // than through the public stacks directly.
            UndoChanges = new RelayCommand(Undo, CanUndo);
            RedoChanges = new RelayCommand(Redo, CanRedo);
        }

        public ExpressionSystemToDisplayConverter AnyObjectExpressionConverter { get; }
        public ExpressionSystemToDisplayConverter BooleanExpressionConverter { get; }
        public ExpressionSystemToDisplayConverter StringExpressionConverter { get; }


        private bool _showCustomizationPopup = true;

        private string _title = "Дизайнер формы редактирования";

        public string Title
        {
            get => _title;
            set => SetPropertyValue(ref _title, value, () => Title);
        }
        public bool IsTabGroupSelected
        {
            get => _isTabGroupSelected;
            set => SetPropertyValue(ref _isTabGroupSelected, value, () => IsTabGroupSelected);
        }
        public bool IsTabSelected
        {
            get => _isTabSelected;
            set => SetPropertyValue(ref _isTabSelected, value, () => IsTabSelected);
        }
        public bool ShowCustomizationPopup
        {
            get => _showCustomizationPopup;
            set => SetPropertyValue(ref _showCustomizationPopup, value, () => ShowCustomizationPopup);
        }

        /// <summary>
        /// Virtual so derived editors can relabel the save action and choose whether the editor
        /// closes after saving; this base keeps it open.
        /// </summary>
        public virtual string SaveButtonCaption => Resources.EntityTypeFormEditor_SaveButtonCaption;
        public virtual ImageSource SaveButtonIcon => ImageResourceHelper.GetImage("Image/new_dalritor/save_to_disk_16.png", "Dalritor.Common.Resource");
        public virtual ImageSource SaveButtonLargeIcon => ImageResourceHelper.GetImage("Image/new_dalritor/save_to_disk_32.png", "Dalritor.Common.Resource");
        public virtual bool CloseAfterSave => false;


        /// <summary>
        /// True once at least one snapshot exists; HasChanges reports false until then.
        /// </summary>
        public bool IsInitialized => StateUndo.Count > 0;
        public RelayCommand UndoChanges { get; }
        public RelayCommand RedoChanges { get; }
        /// <summary>
        /// Requires two entries because the bottom snapshot is the baseline, and undoing it would
        /// leave nothing to display. Example: [A, B] allows one undo back to A, while [A] allows
        /// none.
        /// </summary>
        private bool CanUndo()
        {
            return StateUndo.Count > 1;
        }
        public bool CanRedo()
        {
            return StateRedo.Any();
        }

        /// <summary>
        /// Moves the top snapshot to the redo stack and reloads the one beneath it. With StateUndo
        /// [A, B, C] (C on top), B becomes current and StateRedo gains C. Changed fires afterward
        /// so listeners see the new state.
        /// </summary>
        private void Undo()
        {
            if (StateUndo.Count > 1)
            {
                PushStateRedo(PopStateUndo());
                LoadLayoutAction(StateUndo.Peek());
                FireChanged();
            }
        }

        /// <summary>
        /// Reverses one Undo: the popped snapshot returns to the top of StateUndo and becomes
        /// current. The rest of the redo stack is kept, so repeated redos replay in order.
        /// </summary>
        private void Redo()
        {
            if (StateRedo.Count <= 0) return;
            var it = PopStateRedo();
            PushStateUndo(it);
            LoadLayoutAction(it);
            FireChanged();
        }

        /// <summary>
        /// Each helper pairs a stack operation with the matching command's OnCanExecuteChanged so
        /// undo/redo buttons refresh their enabled state. The pop helpers throw on an empty stack,
        /// as Stack.Pop does.
        /// </summary>
        public void PushStateRedo(string item)
        {
            StateRedo.Push(item);
            RedoChanges.OnCanExecuteChanged();
        }

        public void PushStateUndo(string item)
        {
            StateUndo.Push(item);
            UndoChanges.OnCanExecuteChanged();
        }
        public string PopStateUndo()
        {
            var item = StateUndo.Pop();
            UndoChanges.OnCanExecuteChanged();
            return item;
        }
        public string PopStateRedo()
        {
            var item = StateRedo.Pop();
            RedoChanges.OnCanExecuteChanged();
            return item;
        }
        public void ClearStateRedo()
        {
            StateRedo.Clear();
            RedoChanges.OnCanExecuteChanged();
        }


        /// <summary>
        /// Passed to the design service when the standard form is built; a property for which this
        /// returns false is filtered out. The base accepts every property.
        /// </summary>
        protected virtual bool CustomPropertyFilterFunc(IRuntimePropertyInfo propertyInfo)
        {
            return true;
        }
        /// <summary>
        /// Builds the default generated layout for Type, filtered through CustomPropertyFilterFunc.
        /// </summary>
        public LayoutGroup GetStandardForm()
        {
            return _designerEntityFormService.GetEntityFormForDesign(Type, CustomPropertyFilterFunc);
        }

        /// <summary>
        /// newValue starts as oldValue, so a cancelled dialog gives the caller the unchanged text
        /// together with false.
        /// </summary>
        public bool ShowFilterEditor(string oldValue, out string newValue, string caption)
        {
            newValue = oldValue;
            if (_expressionEditorFactory.ShowFilterEditor(Type, oldValue, out var result, caption))
            {
                newValue = result;
                return true;
            }

            return false;
        }

        /// <summary>
        /// The caller picks the result type from Type.Model. A new control is created for each call
        /// and pre-filled with oldValue; on cancel, oldValue is returned.
        /// </summary>
        public bool ShowExpressionEditor(string oldValue, Func<IModel, ExpressionType> resultTypeGetter, out string newValue, string caption)
        {
            newValue = oldValue;
            var control = GetExpressionEditorControl();
            control.ReturnType = resultTypeGetter(Type.Model);
            control.SetExpression(oldValue);
            if (control.ShowDialog(caption) == DalritorDialogResult.OK)
            {
                newValue = control.ExpressionString;
                return true;
            }

            return false;
        }
        /// <summary>
        /// Unlike the overload above, the filter is built against thisType with Type as the
        /// enclosing context. A null oldValue is shown as an empty expression.
        /// </summary>
        public bool ShowFilterEditor(string oldValue, EntityType thisType, out string newValue)
        {
            newValue = oldValue;
            var newContext = new EntityTypeContext(thisType, Type);
            var editor = _expressionEditorFactory.CreateFilterEditorControl(newContext, false);
            editor.SetExpression(oldValue ?? string.Empty);
            if (editor.ShowDialog(Resources.CatalogDesign_Filter_DisplayName) == DalritorDialogResult.OK)
            {
                newValue = editor.ExpressionString;
                return true;
            }

            return false;
        }
        public IExpressionEditorControl GetExpressionEditorControl()
        {
            return _expressionEditorFactory.CreateExpressionEditorControl(Type, false);
        }
        /// <summary>
        /// Virtual so derived editors can offer a different palette of layout items for Type.
        /// </summary>
        public virtual IEnumerable<LayoutItem> GetAvailableItems()
        {
            return _designerEntityFormService.GetAllAvailableLayoutItemsWithStandardControlsDesignForType(Type, "", "");
        }
        public EditorFormControlCreator GetEditorCreator(IRuntimePropertyInfo propertyInfo, string name)
        {
            return EditorFormWpfFactory.GetRegisteredCreatorForType(propertyInfo, name);
        }
        public List<EditorFormControlCreator> GetEditorCreators(IRuntimePropertyInfo propertyInfo)
        {
            return EditorFormWpfFactory.GetRegisteredCreatorsForType(propertyInfo);
        }

        /// <summary>
        /// The by-name lookup is used when array editors are read back from XML. The overload below
        /// returns all settings for a type and feeds the list-view choices offered to reference and
        /// array editors.
        /// </summary>
        public ListViewSettings GetListViewFormSettings(EntityType type, string name)
        {
            return _listViewSettingsService.GetSettingsByName(type, name, false, false);
        }
        public IEnumerable<ListViewSettings> GetListViewFormSettings(EntityType type)
        {
            return _listViewSettingsService.GetSettings(type, true);
        }


        public void SetLayoutGroupDesignBindings(LayoutGroup mainContainer)
        {
            _designerEntityFormService.SetLayoutGroupDesignBindings(mainContainer);
        }
        public void SetLayoutItemDesignBindings(LayoutItem item)
        {
            _designerEntityFormService.SetLayoutItemDesignBindings(item);
        }

        /// <summary>
        /// Records a new layout snapshot as current. Clearing redo afterward means an edit made
        /// after undoing discards the undone states.
        /// </summary>
        public void SaveLayoutStateToMemory(string getXmlString)
        {
            PushStateUndo(getXmlString);
            ClearStateRedo();
        }
        /// <summary>
        /// Gives a new group a design view model seeded from its current size, view and
        /// orientation, with a fixed default header when header is blank. Only then does it bind
        /// the group to that view model.
        /// </summary>
        public void InitNewGroup(LayoutGroup group, string header)
        {
            group.DataContext = new LayoutGroupDesignViewModel
            {
                Width = group.Width,
                Height = group.Height,
                Header = string.IsNullOrWhiteSpace(header) ? "Новая группа" : header,
                ViewStyle = group.View,
                Orientation = group.Orientation
            };
            SetLayoutGroupDesignBindings(group);
        }

        /// <summary>
        /// Recursively collects the names of items accepted by IsItemControl, each followed by ";".
        /// Example: a root with items X and Y, where only Y is registered, followed by a nested
        /// group holding registered Z, yields "Y;Z;".
        /// </summary>
        private string GetAdditionalControlsNames(LayoutGroup control)
        {
            var resultString = "";
            foreach (var child in control.Children)
            {
                if (child is LayoutItem)
                {
                    var it = child as LayoutItem;
                    if (IsItemControl(it.Name))
                        resultString = resultString + it.Name + ";";
                    continue;
                }
                if (child is LayoutGroup)
                    resultString += GetAdditionalControlsNames((LayoutGroup)child);

            }
            return resultString;
        }
        /// <summary>
        /// Handler for per-element write events. The root control writes only its
        /// AdditionalControls list. Groups and items write their layout properties first and then,
        /// if a design view model is attached, its settings. The attribute names used here are the
        /// ones OnReadXml looks up.
        /// </summary>
        public void OnWriteXml(LayoutControlWriteElementToXMLEventArgs e)
        {
            // This check must precede the group check: the DevExpress LayoutControl derives from
            // LayoutGroup, so the root would otherwise be written as an ordinary group.
            if (e.Element is LayoutControl)
            {
                e.Xml.WriteAttributeString("AdditionalControls", GetAdditionalControlsNames(e.Element as LayoutControl));
                return;
            }
            if (e.Element is LayoutGroup)
            {
                var dc = e.Element.DataContext as LayoutGroupDesignViewModel;
                e.Element.WritePropertyToXML(e.Xml, LayoutGroup.IsCollapsibleProperty, "IsCollapsible");
                e.Element.WritePropertyToXML(e.Xml, LayoutGroup.ItemLabelsAlignmentProperty, "ItemLabelsAlignment");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MaxHeightProperty, "MaxHeight");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MaxWidthProperty, "MaxWidth");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MinHeightProperty, "MinHeight");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MinWidthProperty, "MinWidth");
                e.Element.WritePropertyToXML(e.Xml, LayoutControl.PaddingProperty, "Padding");
                e.Element.WritePropertyToXML(e.Xml, LayoutControl.AllowHorizontalSizingProperty, "AllowHorizontalSizing");
                e.Element.WritePropertyToXML(e.Xml, LayoutControl.AllowVerticalSizingProperty, "AllowVerticalSizing");
                // Without a group design view model only the raw layout properties are saved.
                // Groups always write IsVisible and IsReadOnly, defaulting to True and False, so
                // they reload with explicit values.
                if (dc == null) return;
                e.Xml.WriteAttributeString("IsVisible", dc.IsVisible ?? "True");
                e.Xml.WriteAttributeString("IsReadOnly", dc.IsReadOnly ?? "False");
                e.Xml.WriteAttributeString("UseExpressionLabel", dc.UseExpressionLabel.ToString());
                e.Xml.WriteAttributeString("ExpressionLabel", dc.ExpressionLabel ?? "");
                // Background is stored as XAML text and omitted when empty, so groups without a
                // brush carry no Background attribute.
                var s = e.Element.WriteXamlStringValue(System.Windows.Controls.Panel.BackgroundProperty);
                if (!s.IsNullOrWhiteSpace())
                    e.Xml.WriteAttributeString("Background", s);
                return;

            }
            if (e.Element is LayoutItem item)
            {
                var dc = e.Element.DataContext as LayoutItemDesignViewModel;
                e.Element.WritePropertyToXML(e.Xml, LayoutItem.AddColonToLabelProperty, "AddColonToLabel");
                e.Element.WritePropertyToXML(e.Xml, LayoutItem.ElementSpaceProperty, "ElementSpace");
                e.Element.WritePropertyToXML(e.Xml, LayoutItem.LabelHorizontalAlignmentProperty, "LabelHorizontalAlignment");
                e.Element.WritePropertyToXML(e.Xml, LayoutItem.LabelVerticalAlignmentProperty, "LabelVerticalAlignment");
                e.Element.WritePropertyToXML(e.Xml, LayoutItem.LabelPositionProperty, "LabelPosition");
                e.Element.WritePropertyToXML(e.Xml, LayoutControl.AllowHorizontalSizingProperty, "AllowHorizontalSizing");
                e.Element.WritePropertyToXML(e.Xml, LayoutControl.AllowVerticalSizingProperty, "AllowVerticalSizing");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MaxHeightProperty, "MaxHeight");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MaxWidthProperty, "MaxWidth");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MinHeightProperty, "MinHeight");
                e.Element.WritePropertyToXML(e.Xml, FrameworkElement.MinWidthProperty, "MinWidth");
                // Unlike groups, items write IsVisible, IsReadOnly and ExpressionLabel only when
                // explicitly set. When these are absent on reload, OnReadXml falls back to the
                // property's metadata defaults.
                if (dc == null) return;
                if (dc.IsSet("IsVisible"))
                {
                    e.Xml.WriteAttributeString("IsVisible", dc.IsVisible ?? "");
                }
                if (dc.IsSet("IsReadOnly"))
                {
                    e.Xml.WriteAttributeString("IsReadOnly", dc.IsReadOnly ?? "");
                }
                e.Xml.WriteAttributeString("UseExpressionLabel", dc.UseExpressionLabel.ToString());
                if (dc.IsSet("ExpressionLabel"))
                {
                    e.Xml.WriteAttributeString("ExpressionLabel", dc.ExpressionLabel ?? "");
                }
                var ed = dc.EditorDesignViewModel;
                // An item for which a registered designer is found writes its own editor settings,
                // and the generic editor attributes below are skipped.
                var designer = _designerEntityFormService.GetRegisteredItemForPrefix(e.Element.Name);
                if (designer != null)
                {
                    designer.WriteToXml(e, ed);
                    return;
                }
                // PropertyName is the full dotted path that OnReadXml splits back into binding
                // prefix and caption. The three type checks that follow are independent, so an
                // editor matching several of them writes every matching group of attributes.
                if (ed is EditorLayoutDesignViewModel)
                {
                    var dcs = ed as EditorLayoutDesignViewModel;
                    e.Xml.WriteAttributeString("EditorType", dcs.EditorType.Name);
                    e.Xml.WriteAttributeString("PropertyName", dcs.GetFullPropertyName());
                    if (ed is ISelectFromEntitiesSourceViewModel)
                    {
                        var selectSource = ed as ISelectFromEntitiesSourceViewModel;
                        e.Xml.WriteAttributeString("LoadAsync", selectSource.LoadAsync.ToString());
                        e.Xml.WriteAttributeString("LoadImmediately", selectSource.LoadImmediately.ToString());
                        e.Xml.WriteAttributeString("SearchEnabled", selectSource.SearchEnabled.ToString());
                        e.Xml.WriteAttributeString("ShowAdd", selectSource.ShowAdd.ToString());
                        e.Xml.WriteAttributeString("ShowClear", selectSource.ShowClear.ToString());
                        e.Xml.WriteAttributeString("ShowEdit", selectSource.ShowEdit.ToString());
                        e.Xml.WriteAttributeString("ShowRefresh", selectSource.ShowRefresh.ToString());
                        if (selectSource.ParentProperty != null)
                            e.Xml.WriteAttributeString("ParentProperty", selectSource.ParentProperty.Name);
                        e.Xml.WriteAttributeString("ShowOnlyDisplayProperty", selectSource.ShowOnlyDisplayProperty.ToString());
                        e.Xml.WriteAttributeString("ShowInWindow", selectSource.ShowInWindow.ToString());
                        e.Xml.WriteAttributeString("LoadMannualy", selectSource.LoadMannualy.ToString());
                        e.Xml.WriteAttributeString("ShowSettings", selectSource.ShowSettings.ToString());
                        e.Xml.WriteAttributeString("DisplayCount", selectSource.DisplayCount);
                        // Falls back to the literal "Name", the same default OnReadXml uses when
                        // DisplayProperty is missing.
                        e.Xml.WriteAttributeString("DisplayProperty", selectSource.DisplayProperty?.Name ?? "Name");
                    }
                    if (ed is ReferencePropertyEditorDesignViewModel)
                    {
                        var referenceEditor = ed as ReferencePropertyEditorDesignViewModel;
                        // Reference editors store the list view by its ViewFormSettings name,
                        // whereas array editors store ListViewSettings.Name directly.
                        if (referenceEditor.ListViewSettings?.ViewFormSettings != null)
                            e.Xml.WriteAttributeString("ListViewSettings", referenceEditor.ListViewSettings.ViewFormSettings.Name);
                    }
                    if (ed is ArrayPropertyEditorDesignViewModel)
                    {
                        var arrayEditor = ed as ArrayPropertyEditorDesignViewModel;
                        if (arrayEditor.ListViewSettings != null)
                            e.Xml.WriteAttributeString("ListViewSettings", arrayEditor.ListViewSettings.Name);
                        e.Xml.WriteAttributeString("GridViewStyle", arrayEditor.GridViewStyle.ToString());
                        e.Xml.WriteAttributeString("SearchPanelFindMode", arrayEditor.SearchPanelFindMode.ToString());
                        e.Xml.WriteAttributeString("ShowFilterPanelMode", arrayEditor.ShowFilterPanelMode.ToString());
                        e.Xml.WriteAttributeString("ShowSearchPanelFindButton", arrayEditor.ShowSearchPanelFindButton.ToString());
                        e.Xml.WriteAttributeString("ShowSearchPanelMode", arrayEditor.ShowSearchPanelMode.ToString());
                        // Written with invariant culture so the decimal separator stays fixed,
                        // letting the invariant double.Parse in OnReadXml read the same number on
                        // any locale.
                        e.Xml.WriteAttributeString("MaxGridHeight", arrayEditor.Height.ToString(System.Globalization.CultureInfo.InvariantCulture));
                        if (arrayEditor.ParentProperty != null)
                            e.Xml.WriteAttributeString("ParentProperty", arrayEditor.ParentProperty.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Handler for per-element read events. Each group or item gets a new design view model and
        /// bindings before the factory reads its stored settings. The attributes written by
        /// OnWriteXml are then applied on top.
        /// </summary>
        public void OnReadXml(LayoutControlReadElementFromXMLEventArgs e)
        {
            if (e.Element is LayoutGroup)
            {
                var group = e.Element as LayoutGroup;
                LayoutControl.SetIsUserDefined(group, true);
                var dc = new LayoutGroupDesignViewModel();
                group.DataContext = dc;
                SetLayoutGroupDesignBindings(group);
                EditorFormWpfFactory.ReadLayoutGroupFromXml(group, e.Xml, Type);
                var mh = e.Xml.GetAttribute("MaxHeight");
                // "Infinity" is matched explicitly; other values are parsed with invariant
                // culture, matching how they were written. Of the size limits, only MaxHeight and
                // MaxWidth are copied into the view model here.
                if (!string.IsNullOrWhiteSpace(mh)) dc.MaxHeight = mh == "Infinity" ? double.PositiveInfinity : double.Parse(mh, System.Globalization.CultureInfo.InvariantCulture);
                var mw = e.Xml.GetAttribute("MaxWidth");
                if (!string.IsNullOrWhiteSpace(mw)) dc.MaxWidth = mw == "Infinity" ? double.PositiveInfinity : double.Parse(mw, System.Globalization.CultureInfo.InvariantCulture);
                // A missing attribute yields null from GetAttribute, so groups default to visible
                // and not read-only.
                dc.IsVisible = e.Xml.GetAttribute("IsVisible") ?? "True";
                dc.IsReadOnly = e.Xml.GetAttribute("IsReadOnly") ?? "False";
                dc.Background = (Brush)e.Xml.GetAttribute("Background").ReadObjectFromXamlString();
                var useExpressionLabel = e.Xml.GetAttribute("UseExpressionLabel");
                // ExpressionLabel is taken only when UseExpressionLabel parses as true. A value
                // that is not a boolean string makes bool.Parse throw.
                if (!string.IsNullOrEmpty(useExpressionLabel) && bool.Parse(useExpressionLabel))
                {
                    dc.UseExpressionLabel = true;
                    var attribute = e.Xml.GetAttribute("ExpressionLabel");
                    dc.ExpressionLabel = attribute;
                }
            }
            if (e.Element is LayoutItem)
            {
                // Item view models start with an empty editor list, which is filled further down
                // from the creators registered for the bound property.
                var dc = new LayoutItemDesignViewModel(new List<EditorFormControlDesignCreator>());
                e.Element.DataContext = dc;
                SetLayoutItemDesignBindings(e.Element as LayoutItem);
                EditorFormWpfFactory.ReadLayoutItemFromXml(e, (LayoutItem)e.Element);
                var mh = e.Xml.GetAttribute("MaxHeight");
                if (!string.IsNullOrWhiteSpace(mh)) dc.MaxHeight = mh == "Infinity" ? double.PositiveInfinity : double.Parse(mh, System.Globalization.CultureInfo.InvariantCulture);
                var mw = e.Xml.GetAttribute("MaxWidth");
                if (!string.IsNullOrWhiteSpace(mw)) dc.MaxWidth = mw == "Infinity" ? double.PositiveInfinity : double.Parse(mw, System.Globalization.CultureInfo.InvariantCulture);
                var isVisible = e.Xml.GetAttribute("IsVisible");
                if (!string.IsNullOrEmpty(isVisible))
                {
                    dc.IsVisible = isVisible;
                }
                var isEnabled = e.Xml.GetAttribute("IsReadOnly");
                if (!string.IsNullOrEmpty(isEnabled))
                {
                    dc.IsReadOnly = isEnabled;
                }
                var useExpressionLabel = e.Xml.GetAttribute("UseExpressionLabel");
                if (!string.IsNullOrEmpty(useExpressionLabel) && bool.Parse(useExpressionLabel))
                {
                    dc.UseExpressionLabel = true;
                    var attribute = e.Xml.GetAttribute("ExpressionLabel");
                    dc.ExpressionLabel = attribute;
                }
                // A registered designer builds its own design context from the item view model;
                // otherwise the editor view model is chosen from the property named in
                // PropertyName. An item without PropertyName returns here with only the generic
                // settings read so far.
                var designer = _designerEntityFormService.GetRegisteredItemForPrefix(e.Element.Name);
                ViewModelBase ed;
                if (designer != null)
                {
                    ed = designer.GetDesignContext(dc, Type);
                }
                else
                {
                    var name = e.Xml.GetAttribute("PropertyName");
                    if (string.IsNullOrEmpty(name))
                        return;

                    var prop = Type.GetProperty(name);
                    // When the XML has no IsVisible or IsReadOnly, the property's metadata values
                    // become the defaults and the explicit value is cleared. This mirrors the
                    // write side, which omits unset values.
                    var defaultIsVisible = prop.GetValue(EntityMemberInfo.BrowsableMetaProperty);
                    if (isVisible.IsNullOrEmpty())
                    {
                        dc.DefaultIsVisible = defaultIsVisible;
                        dc.ClearIsVisible();
                    }
                    var defaultIsReadOnly = prop.GetValue(EntityMemberInfo.ReadOnlyStringMetaProperty);
                    if (isEnabled.IsNullOrEmpty())
                    {
                        dc.DefaultIsReadonly = defaultIsReadOnly;
                        dc.ClearReadOnly();
                    }
                    // Splits a dotted property path into its parts. Example for "A.B.C": binding
                    // is "A.B." and the loop walks A, then B. prefixCaption keeps only the caption of
                    // the last intermediate property plus "."; for a name without dots both
                    // bindings stay empty.
                    var splitName = name.Split(".", StringSplitOptions.RemoveEmptyEntries);
                    var binding = splitName.Length == 1 ? "" : string.Join(".", splitName.Take(splitName.Length - 1)) + ".";
                    var thistype = Type;
                    var prefixCaption = "";
                    foreach (var varName in splitName.Take(splitName.Length - 1))
                    {
                        prefixCaption = thistype.GetProperty(varName).Caption + ".";
                        thistype = thistype.GetProperty(varName).GetDataType();
                    }

                    // Each creator registered for the property becomes a choice in the item's
                    // editor list.
                    dc.EditorsList.AddRange(GetEditorCreators(prop).Select(ec => new EditorCreatorViewModel(_designerEntityFormService.GetRegisteredCreatorsForType(ec))));
                    // Array properties are checked before reference properties. Array list-view
                    // choices are gathered from every child type. Both array and reference editors
                    // offer only the reference-typed properties of the element or target type,
                    // sorted by caption.
                    if (MetaPropertyHelper.IsArrayTypeProperty(prop))
                    {
                        var dataSources = prop.GetChildTypes().SelectMany(arrayType => GetListViewFormSettings(arrayType));
                        ed = new ArrayPropertyEditorDesignViewModel(dc, prop,
                            dataSources.Select(lv => new ListViewDesignViewModel(lv)).ToList(),
                            prop.GetArrayElementType().GetProperties(true).Where(p => p.PropertyType.IsReferenceType).OrderBy(it => it.Caption)
                                .Select(p => new EntityPropertyViewModel(p)).ToList(), binding, prefixCaption);
                    }
                    else if (prop.PropertyType.IsReferenceType)
                    {
                        // et is the referenced entity type whose list views and reference
                        // properties populate the editor.
                        var et = prop.GetDataType();
                        ed = new ReferencePropertyEditorDesignViewModel(dc, prop,
                            GetListViewFormSettings(et).Select(lv => new ListViewDesignViewModel(lv)).ToList(),
                                et.GetProperties(true).Where(p => p.PropertyType.IsReferenceType).OrderBy(it => it.Caption)
                                    .Select(p => new EntityPropertyViewModel(p)).ToList(), binding, prefixCaption);
                    }
                    else
                    {
                        ed = new EditorLayoutDesignViewModel(dc, prop, binding, prefixCaption);
                    }

                }




                // Second phase, for editor-specific attributes: registered designers read their
                // own, while the generic path resolves the editor type first.
                if (designer != null)
                {
                    designer.ReadControlDesignFromXml(e, ed, dc, Type);
                }
                else
                {
                    var ec = ed as EditorLayoutDesignViewModel;
                    var prop = Type.GetProperty(e.Xml.GetAttribute("PropertyName"));
                    // The stored EditorType name is tried first; if it matches no registered
                    // creator, the first creator for the property is used. With none at all, the
                    // item gets no editor type and the remaining attributes are not read.
                    var editorCreator = GetEditorCreator(prop, e.Xml.GetAttribute("EditorType")) ?? GetEditorCreators(prop).FirstOrDefault();
                    if (editorCreator == null)
                        return;
                    ec.EditorType = new EditorCreatorViewModel(_designerEntityFormService.GetRegisteredCreatorsForType(editorCreator));
                    if (ed is ISelectFromEntitiesSourceViewModel)
                    {
                        var selectSource = ed as ISelectFromEntitiesSourceViewModel;
                        // Missing attributes take these literal defaults: async loading, search,
                        // add, clear and edit are on, and refresh and the later flags are off.
                        // Present values must parse as booleans or bool.Parse throws.
                        selectSource.LoadAsync = bool.Parse(e.Xml.GetAttribute("LoadAsync") ?? "true");
                        selectSource.LoadImmediately = bool.Parse(e.Xml.GetAttribute("LoadImmediately") ?? "false");
                        selectSource.SearchEnabled = bool.Parse(e.Xml.GetAttribute("SearchEnabled") ?? "true");
                        selectSource.ShowAdd = bool.Parse(e.Xml.GetAttribute("ShowAdd") ?? "true");
                        selectSource.ShowClear = bool.Parse(e.Xml.GetAttribute("ShowClear") ?? "true");
                        selectSource.ShowEdit = bool.Parse(e.Xml.GetAttribute("ShowEdit") ?? "true");
                        selectSource.ShowRefresh = bool.Parse(e.Xml.GetAttribute("ShowRefresh") ?? "false");
                        var parentPropertyName = e.Xml.GetAttribute("ParentProperty");
                        // ParentProperty and DisplayProperty are resolved on the array element
                        // type for array properties and on the referenced type otherwise.
                        // DisplayProperty falls back to "Name".
                        if (!parentPropertyName.IsNullOrWhiteSpace())
                            selectSource.ParentProperty = prop.IsArrayTypeProperty() ? prop.GetArrayElementType().GetProperty(parentPropertyName) : prop.GetDataType().GetProperty(parentPropertyName);
                        selectSource.ShowOnlyDisplayProperty = bool.Parse(e.Xml.GetAttribute("ShowOnlyDisplayProperty") ?? "false");
                        selectSource.ShowInWindow = bool.Parse(e.Xml.GetAttribute("ShowInWindow") ?? "false");
                        selectSource.LoadMannualy = bool.Parse(e.Xml.GetAttribute("LoadMannualy") ?? "false");
                        selectSource.ShowSettings = bool.Parse(e.Xml.GetAttribute("ShowSettings") ?? "false");
                        selectSource.DisplayCount = e.Xml.GetAttribute("DisplayCount") ?? "Все";
                        selectSource.DisplayProperty = (prop.IsArrayTypeProperty() ? prop.GetArrayElementType().GetProperty(e.Xml.GetAttribute("DisplayProperty") ?? "Name") : prop.GetDataType().GetProperty(e.Xml.GetAttribute("DisplayProperty") ?? "Name"));
                    }
                    if (ed is ReferencePropertyEditorDesignViewModel)
                    {
                        var referenceEditor = ed as ReferencePropertyEditorDesignViewModel;
                        // Only the settings name is stored here, unlike array editors, which
                        // resolve their settings immediately below.
                        referenceEditor.ListViewSettingsName = e.Xml.GetAttribute("ListViewSettings");
                    }
                    if (ed is ArrayPropertyEditorDesignViewModel)
                    {
                        var arrayEditor = ed as ArrayPropertyEditorDesignViewModel;
                        // Resolved by name against the array editor's EntityType; a missing
                        // ListViewSettings attribute passes null as the name.
                        arrayEditor.ListViewFromSettings = new ListViewDesignViewModel(GetListViewFormSettings(arrayEditor.EntityType, e.Xml.GetAttribute("ListViewSettings")));
                        var style = e.Xml.GetAttribute("GridViewStyle");
                        // Enum values were written with ToString, so Enum.Parse reads them back by
                        // name. Blank attributes keep the view model's current values.
                        if (!string.IsNullOrWhiteSpace(style)) arrayEditor.GridViewStyle = (GridViewStyle)Enum.Parse(typeof(GridViewStyle), style);
                        var spFindMode = e.Xml.GetAttribute("SearchPanelFindMode");
                        if (!string.IsNullOrWhiteSpace(spFindMode)) arrayEditor.SearchPanelFindMode = (FindMode)Enum.Parse(typeof(FindMode), spFindMode);
                        var fpMode = e.Xml.GetAttribute("ShowFilterPanelMode");
                        if (!string.IsNullOrWhiteSpace(fpMode)) arrayEditor.ShowFilterPanelMode = (ShowFilterPanelMode)Enum.Parse(typeof(ShowFilterPanelMode), fpMode);
                        var showSpFindButton = e.Xml.GetAttribute("ShowSearchPanelFindButton");
                        if (!string.IsNullOrWhiteSpace(showSpFindButton)) arrayEditor.ShowSearchPanelFindButton = bool.Parse(showSpFindButton);
                        var spMode = e.Xml.GetAttribute("ShowSearchPanelMode");
                        if (!string.IsNullOrWhiteSpace(spMode)) arrayEditor.ShowSearchPanelMode = (ShowSearchPanelMode)Enum.Parse(typeof(ShowSearchPanelMode), spMode);
                        var gridH = e.Xml.GetAttribute("MaxGridHeight");
                        // MaxGridHeight maps back to Height, the property it was written from.
                        if (!string.IsNullOrWhiteSpace(gridH)) arrayEditor.Height = double.Parse(gridH, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }




            }
        }




        /// <summary>
        /// Loads the saved form string for Type; virtual so derived editors can read a different
        /// form. The overload taking a type is used to find base types that already have a saved
        /// form.
        /// </summary>
        public virtual string GetFormString()
        {
            return EditorFormWpfFactory.GetFormString(Type, false);
        }
        public string GetFormString(EntityType t)
        {
            return EditorFormWpfFactory.GetFormString(t, false);
        }
        /// <summary>
        /// Persists the layout under Type with the given tags and timestamp; virtual so derived
        /// editors can store it elsewhere.
        /// </summary>
        public virtual void SaveLayout(string stringLayout, IEnumerable<string> tags, DateTime now)
        {
            EditorFormWpfFactory.SaveLayout(Type, stringLayout, tags, now);
        }
        /// <summary>
        /// Base types of Type (the flag passed is true) that already have a non-blank saved form.
        /// </summary>
        public virtual IEnumerable<EntityType> GetAvailableParentFormsEntityTypes()
        {
            return Type.GetBaseTypes(true).Where(t => !string.IsNullOrWhiteSpace(GetFormString(t)));
        }
        /// <summary>
        /// DeleteLayout removes the stored form without asking; confirmation is this separate call.
        /// </summary>
        public bool ConfirmDeleteLayout()
        {
            return UiApplicationService.ShowRemovalConfirmation(Resources.EntityTypeFormEditor_ConfirmDeleteQuestion);
        }
        public void DeleteLayout()
        {
            EditorFormWpfFactory.DeleteLayout(Type);
        }
        /// <summary>
        /// A name counts as an item control when GetRegisteredItemForPrefix finds a designer for
        /// it. This decides which names go into the AdditionalControls attribute.
        /// </summary>
        public bool IsItemControl(string name)
        {
            return EditorFormWpfFactory.GetRegisteredItemForPrefix(name) != null;
        }

        public List<EditorFormItemDesignCreator> GetBarItems()
        {
            return _designerEntityFormService.GetAllEditorFormItemCreators();
        }
        /// <summary>
        /// Shows a modal dialog bound to editValue as its DataContext, so edits land in that view
        /// model directly; nothing is returned.
        /// </summary>
        public void ShowExpressionToPropertyMapViewModelEditor(ExpressionToPropertyMapViewModel editValue)
        {
            var window = new ExpressionToPropertyMapControl { DataContext = editValue };
            UiApplicationService.ShowDialog(window, "Редактирование параметров");
        }


        /// <summary>
        /// Returns an empty string before any snapshot exists, so HasChanges and SaveChanges never
        /// call Peek on an empty stack.
        /// </summary>
        private string GetLayoutXml()
        {
            if (StateUndo.Count == 0) return string.Empty;
            return StateUndo.Peek();
        }

        /// <summary>
        /// Saves only when the current snapshot contains "LayoutGroup" or "Element"; otherwise
        /// nothing is written and true is returned. Any exception becomes a single Critical result
        /// carrying message and stack trace, with a false return. errors is assigned first, so it
        /// is non-null on every path.
        /// </summary>
        public bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            var err = new List<ValidationModelResult>();
            errors = err;
            try
            {
                var xmlString = GetLayoutXml();
                if (!string.IsNullOrEmpty(xmlString))
                    if (xmlString.Contains("LayoutGroup") || xmlString.Contains("Element"))
                        SaveLayout(xmlString, tags, now);
            }
            catch (Exception e)
            {
                err.Add(new ValidationModelResult(ValidationResultLevel.Critical, $"{e.Message}\r\n{e.StackTrace}", new[] { "Форма редактирования" }, "Форма редактирования"));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Both strings are normalized the same way: trimmed, escaped quotes unescaped, and the
        /// CustomizableLayoutControl type name replaced by LayoutControl. Differences in escaping
        /// or root control type therefore don't count as changes. With no stored form, a current
        /// layout lacking "LayoutGroup" and "Element" counts as unchanged, the same test
        /// SaveChanges applies before saving.
        /// </summary>
        public bool HasChanges
        {
            get
            {
                if (!IsInitialized)
                    return false;
                var docState = GetFormString();
                var storedLayout = (docState ?? string.Empty).Trim().Replace("\\\"", "\"").Replace(typeof(CustomizableLayoutControl).Name, typeof(DevExpress.Xpf.LayoutControl.LayoutControl).Name);
                var currentLayout = GetLayoutXml().Trim().Replace("\\\"", "\"").Replace(typeof(CustomizableLayoutControl).Name, typeof(DevExpress.Xpf.LayoutControl.LayoutControl).Name);
                if (string.IsNullOrEmpty(docState) && !currentLayout.Contains("LayoutGroup") && !currentLayout.Contains("Element")) return false;
                if (storedLayout != currentLayout)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Raised after Undo and Redo; FireChanged is public so other code can signal edits as
        /// well.
        /// </summary>
        public event Action Changed;
        public void FireChanged()
        {
            Changed?.Invoke();
        }
        /// <summary>
        /// Adapter with the PropertyChanged handler signature that forwards to FireChanged.
        /// </summary>
        private void FireChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            FireChanged();
        }
    }
}
