/*
 * Runs a form designer for one entity type: a layout control in customization mode shows the form,
 * and a property grid and a control lookup follow the designer's selection. The View setter fills
 * the list of available items from the view model, builds the ribbon, loads the saved XML form and
 * takes a first snapshot. Structure changes, deletions, tab moves and property edits each queue a
 * snapshot, which serializes the layout to XML through the dispatcher and hands it to the view
 * model. The _isLayoutWritingOrReading flag is set during loading and serializing so that items
 * added in bulk keep their labels. Element names are registered in this control's name scope and
 * unregistered before the available items are rebuilt.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Xml;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using DevExpress.Xpf.Grid.LookUp;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.Common;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm.DesignViewModels;
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Wpf.Controls.ExpressionToPropertyMap;
using Dalritor.Wpf.Controls.Properties;
using LayoutControl = DevExpress.Xpf.LayoutControl.LayoutControl;

namespace Dalritor.Wpf.Controls.TypeEditors.FormEditor
{
    /// <summary>
    /// Interaction logic for EntityTypeFormEditorControl.xaml
    /// </summary>
    public partial class EntityTypeFormEditorControl
    {
        /// <summary>
        /// True while a form is being read from XML or written to XML;
        /// AvailableItems_CollectionChanged checks it so items added in bulk do not get their
        /// labels reset from the property caption.
        /// </summary>
        bool _isLayoutWritingOrReading = false;
        /// <summary>
        /// XML taken by GetLayoutXml right after LoadLayout(string) has read a form, so it has the
        /// same serialized form as later snapshots; GetOriginalFormString returns it.
        /// </summary>
        string _originalFormString;

        public EntityTypeFormEditorControl()
        {
            InitializeComponent();

            // SaveLayout_OnItemClick invokes this only after View.SaveLayout returns without
            // throwing.
            SaveAction = () => { View.UiApplicationService.ShowMessageDialog("Форма успешно сохранена", "Сообщение", ButtonsType.OK); };
            // DeleteLayout_OnItemClick calls this after the form has been cleared and the full
            // list of available items restored.
            DeleteAction = () => { View.DeleteLayout(); };

            // These handlers are attached in the constructor so they are in place before the View
            // setter calls LoadLayout; the XML events send per-element data through the view model
            // in both directions.
            Layout.Controller.ModelChanged += Controller_ModelChanged;
            Layout.ReadElementFromXML += LayoutControl_OnReadElementFromXML;
            Layout.WriteElementToXML += LayoutControl_OnWriteElementToXML;

            PropertyGrid.SelectedObject = null;
        }

        /// <summary>
        /// Casts DataContext exactly as View does; it is null before a DataContext is set and
        /// throws InvalidCastException if the DataContext has another type.
        /// </summary>
        public EntityTypeFormEditorViewModel ViewModel
        {
            get { return (EntityTypeFormEditorViewModel)DataContext; }
        }

        public override RibbonPage GetRibbonPage()
        {
            // The ribbon page lives in this control's resources; its DataContext is bound to this
            // control's DataContext only once, because the existing-binding check skips rebinding
            // on later calls.
            RibbonPage page = (RibbonPage)Resources["FormsRibbonPage"];
            if (BindingOperations.GetBindingExpression((FrameworkContentElement)page, FrameworkContentElement.DataContextProperty) == null)
            {
                BindingOperations.SetBinding((FrameworkContentElement)page, FrameworkContentElement.DataContextProperty,
                    new Binding("DataContext") { Source = this });
            }

            return page;
        }

        private void FrameworkElement_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Turns on design mode; the selection and available-item handlers need the layout's
            // controller to exist, so they are attached here.
            Layout.IsCustomization = true;
            Layout.Controller.CustomizationController.SelectionChanged += layoutItems_SelectionChanged;
            Layout.AvailableItems.CollectionChanged += AvailableItems_CollectionChanged;
        }

        /// <summary>
        /// Only Add actions made outside bulk load or serialize are handled, such as an element
        /// moved back to the list with the Delete key or a new element that could not be placed on
        /// the form.
        /// </summary>
        private void AvailableItems_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            if (_isLayoutWritingOrReading)
            {
                return;
            }

            if (e.Action != System.Collections.Specialized.NotifyCollectionChangedAction.Add)
            {
                return;
            }

            foreach (var item in e.NewItems)
            {
                if ((item as LayoutItem)?.DataContext is EditorLayoutDesignViewModel)
                {
                    RestoreDefaultValues(item as LayoutItem);
                }
            }
        }

        /// <summary>
        /// Looks up the entity property named by the editor's full property name on View.Type and
        /// sets the item's label to that property's caption, so an editor returned to the list
        /// shows the property caption again.
        /// </summary>
        private void RestoreDefaultValues(LayoutItem layoutItem)
        {
            var property = View.Type.GetProperty(((EditorLayoutDesignViewModel)((LayoutItemDesignViewModel)layoutItem.DataContext).EditorDesignViewModel).GetFullPropertyName());
            layoutItem.Label = property.Caption;
        }

        /// <summary>
        /// Setting the view model rebuilds everything in order: available items and their names,
        /// the parent-form submenu, the loaded form, the element buttons and then a first snapshot.
        /// LoadLayout needs the available items already in place.
        /// </summary>
        public EntityTypeFormEditorViewModel View
        {
            get { return (EntityTypeFormEditorViewModel)DataContext; }
            set
            {
                DataContext = value;
                value.LoadLayoutAction = LoadLayout;

                // Old names are unregistered before the list is cleared; WPF's RegisterName
                // rejects a name that is already registered, and the new items may reuse those
                // names.
                foreach (var availableItem in Layout.AvailableItems)
                {
                    UnregisterName(availableItem.Name);
                }

                Layout.AvailableItems.Clear();

                Layout.AvailableItems.AddRange(value.GetAvailableItems());

                foreach (var availableItem in Layout.AvailableItems)
                {
                    RegisterName(availableItem.Name, availableItem);
                }

                // First throws if the page has no BarSubItem named LoadFromParent.
                var buttonGroup = (BarSubItem) ((RibbonPage) Resources["FormsRibbonPage"]).Groups.SelectMany(g => g.Items)
                    .First(i => i is BarSubItem && ((BarSubItem) i).Name == "LoadFromParent");
                buttonGroup.Items.Clear();
                // One button is added per parent entity type whose form can be copied; Tag holds
                // the EntityType, which Button_ItemClick reads back.
                foreach (var parentEntityType in View.GetAvailableParentFormsEntityTypes())
                {
                    var item = new BarButtonItem
                    {
                        Content = parentEntityType.GetCaption(),
                        Tag = parentEntityType,
                        Glyph = ImageResourceHelper.GetImage("Image/new_dalritor/parent_type_form_16.png", "Dalritor.Common.Resource"),
                        LargeGlyph = ImageResourceHelper.GetImage("Image/new_dalritor/parent_type_form_32.png", "Dalritor.Common.Resource")
                    };
                    buttonGroup.Items.Add(item);
                    item.ItemClick += Button_ItemClick;
                }

                // The submenu is hidden when no parent type offers a form.
                buttonGroup.IsVisible = buttonGroup.Items.Count > 0;

                LoadLayout();

                var barItems = View.GetBarItems();

                var standartElementsGroup = ((RibbonPage)Resources["FormsRibbonPage"]).Groups.First(g => g.Name == "Elements");

                // Each button's command asks its descriptor for a new LayoutItem for View.Type,
                // read when the button is clicked, and places it with AddNewItemOnForm.
                standartElementsGroup.Items.AddRange(barItems.Select(i =>
                {
                    var barItem = i.GetBarItem();
                    barItem.Command = new RelayCommand(() =>
                    {
                        var newItem = i.GetNewItem(View.Type);
                        AddNewItemOnForm(newItem);
                    }, null);
                    return barItem;
                }));

                // Records the state right after loading as the first snapshot.
                SaveLayoutStateToMemory();
            }
        }

        /// <summary>
        /// Only structure changes (elements added, moved or removed) queue a snapshot, but every
        /// model change marks the view model as changed.
        /// </summary>
        private void Controller_ModelChanged(object sender, LayoutControlModelChangedEventArgs e)
        {
            if (e is LayoutControlModelStructureChangedEventArgs)
            {
                SaveLayoutStateToMemory();
            }
            ViewModel.FireChanged();
        }

        /// <summary>
        /// The XML is written later on the UI thread through BeginInvoke rather than inside the
        /// event that asked for it; each call queues its own snapshot. Errors are shown in a
        /// message box and are not rethrown.
        /// </summary>
        private void SaveLayoutStateToMemory()
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    View.SaveLayoutStateToMemory(GetLayoutXml());
                }
                catch (Exception exception)
                {
                    MessageBox.Show(exception.Message + "\r\n" + exception.StackTrace);
                }
            }));
        }

        /// <summary>
        /// Detaches OnPropertyChanged from the previous selection, whether it was several objects
        /// or one, so edits to deselected objects no longer queue snapshots and handlers do not
        /// pile up.
        /// </summary>
        private void layoutItems_SelectionChanged(object sender, LayoutControlSelectionChangedEventArgs e)
        {
            if (PropertyGrid.SelectedObjects != null)
            {
                foreach (var selectedObject in PropertyGrid.SelectedObjects)
                {
                    if (selectedObject is ViewModelBase)
                    {
                        ((ViewModelBase)selectedObject).PropertyChanged -= OnPropertyChanged;
                    }
                }
            }
            else
            {
                var vm = PropertyGrid.SelectedObject as ViewModelBase;
                if (vm != null)
                {
                    vm.PropertyChanged -= OnPropertyChanged;
                }
            }

            // Grid, lookup and tab flags are reset before the new selection is applied, so an
            // empty selection or a root-only selection leaves them blank.
            PropertyGrid.SelectedObjects = null;
            PropertyGrid.SelectedObject = null;

            ControlsLookUpEdit.ItemsSource = new List<ControlViewModel>();
            ControlsLookUpEdit.EditValue = null;

            View.IsTabGroupSelected = false;
            View.IsTabSelected = false;

            // A single selected element other than the root gets its DataContext shown in the grid
            // and listens for property edits; the lookup lists just that control.
            if (e.SelectedElements.Count == 1 && e.SelectedElements[0] != Layout)
            {
                var context = e.SelectedElements[0].DataContext;

                if (context is ViewModelBase)
                {
                    (context as ViewModelBase).PropertyChanged += OnPropertyChanged;
                }

                PropertyGrid.SelectedObject = context;
                var vm = new ControlViewModel(e.SelectedElements[0]);
                ControlsLookUpEdit.ItemsSource = new List<ControlViewModel> { vm };
                ControlsLookUpEdit.EditValue = vm;

                var layoutGroup = e.SelectedElements[0] as LayoutGroup;
                if (layoutGroup != null)
                {
                    // IsTabGroupSelected means the selected group shows its children as tabs;
                    // IsTabSelected means the selected group is itself a tab inside a tabbed
                    // parent.
                    if (layoutGroup.View == LayoutGroupView.Tabs)
                    {
                        View.IsTabGroupSelected = true;
                    }

                    if (layoutGroup.Parent is LayoutGroup && (layoutGroup.Parent as LayoutGroup).View == LayoutGroupView.Tabs)
                    {
                        View.IsTabSelected = true;
                    }
                }
            }
            else if (e.SelectedElements.Count > 0 && e.SelectedElements[0] != Layout)
            {
                var selectedObjects = e.SelectedElements.Select(c => c.DataContext).ToList();
                foreach (var selectedObject in selectedObjects)
                {
                    if (selectedObject is ViewModelBase)
                    {
                        ((ViewModelBase)selectedObject).PropertyChanged += OnPropertyChanged;
                    }
                }

                PropertyGrid.SelectedObjects = selectedObjects;

                ControlsLookUpEdit.ItemsSource = new List<ControlViewModel>();
                ControlsLookUpEdit.EditValue = null;
            }
        }

        /// <summary>
        /// Only groups created in the designer are initialized; their header text, or null when
        /// there is no header, becomes the caption passed to the view model.
        /// </summary>
        private void LayoutControl_OnInitNewElement(object sender, LayoutControlInitNewElementEventArgs e)
        {
            if (!(e.Element is LayoutGroup))
            {
                return;
            }
            var layoutGroup = (LayoutGroup)e.Element;
            var groupCaption = layoutGroup.Header?.ToString();
            View.InitNewGroup(layoutGroup, groupCaption);
        }

        private void UIElement_OnKeyUp(object sender, KeyEventArgs e)
        {
            if (Layout.IsCustomization && e.Key == Key.Delete)
            {
                // The selection is copied with ToList before elements are moved. Every element
                // except the root layout is taken off its parent panel and put back in the
                // available list, which raises Add and resets editor labels.
                foreach (var element in Layout.Controller.CustomizationController.SelectedElements.ToList().Where(el => !(el is LayoutControl)))
                {
                    (element.Parent as Panel)?.Children.Remove(element);
                    Layout.AvailableItems.Add(element);
                }

                // Flattens any deleted group into its items, so the available list ends up holding
                // LayoutItems only.
                ClearAvailableItemsOfLayoutGroups();

                Layout.Controller.CustomizationController.SelectedElements.Clear();
                SaveLayoutStateToMemory();
            }
        }

        private void PopupBaseEdit_OnPopupOpening(object sender, OpenPopupEventArgs e)
        {
            // The lookup lists every group and item on the form; the entry whose Id is the first
            // selected element is preselected. First throws if no entry matches.
            var allControls = GetAllControls();
            ControlsLookUpEdit.ItemsSource = allControls;
            if (Layout.Controller.CustomizationController.SelectedElements.Count > 0 && !(Layout.Controller.CustomizationController.SelectedElements[0] is LayoutControl))
            {
                var controlViewModel = allControls.First(cvm => Equals(cvm.Id, Layout.Controller.CustomizationController.SelectedElements[0]));
                ControlsLookUpEdit.EditValue = controlViewModel;
            }
        }

        private void PopupBaseEdit_OnPopupClosed(object sender, ClosePopupEventArgs e)
        {
            // Closing without a choice keeps the current selection; choosing an entry replaces the
            // designer selection with that control.
            if (e.EditValue == null)
            {
                return;
            }
            Layout.Controller.CustomizationController.SelectedElements.Clear();
            var controlViewModel = e.EditValue as ControlViewModel;
            if (controlViewModel != null)
            {
                Layout.Controller.CustomizationController.SelectedElements.Add(((ControlViewModel)e.EditValue).Id);
            }
        }

        /// <summary>
        /// Depth-first, parent before children: a root holding group G, with item A and group H
        /// holding item B, yields G, A, H, B. At the top level only LayoutGroups are searched
        /// further; below it any Panel is.
        /// </summary>
        private List<ControlViewModel> GetAllControls()
        {
            var result = new List<ControlViewModel>();
            foreach (FrameworkElement item in Layout.Children)
            {
                if (item is LayoutGroup || item is LayoutItem)
                {
                    result.Add(new ControlViewModel(item));
                }
                if (item is LayoutGroup)
                {
                    result.AddRange(GetControls(item as Panel));
                }
            }
            return result;
        }

        /// <summary>
        /// Same walk as GetAllControls, returning data contexts; an element whose DataContext is
        /// not a BaseLayoutDesignViewModel adds a null entry.
        /// </summary>
        public List<BaseLayoutDesignViewModel> GetAllViewModels()
        {
            var result = new List<BaseLayoutDesignViewModel>();
            foreach (FrameworkElement item in Layout.Children)
            {
                if (item is LayoutGroup || item is LayoutItem)
                {
                    result.Add(item.DataContext as BaseLayoutDesignViewModel);
                }

                if (item is LayoutGroup)
                {
                    result.AddRange(GetAllViewModels(item as Panel));
                }
            }
            return result;
        }

        private List<BaseLayoutDesignViewModel> GetAllViewModels(Panel p)
        {
            var result = new List<BaseLayoutDesignViewModel>();
            foreach (FrameworkElement item in p.Children)
            {
                if (item is LayoutGroup || item is LayoutItem)
                {
                    result.Add(item.DataContext as BaseLayoutDesignViewModel);
                }

                if (item is Panel)
                {
                    result.AddRange(GetAllViewModels(item as Panel));
                }
            }

            return result;
        }

        private List<ControlViewModel> GetControls(Panel p)
        {
            var result = new List<ControlViewModel>();
            foreach (FrameworkElement item in p.Children)
            {
                if (item is LayoutGroup || item is LayoutItem)
                {
                    result.Add(new ControlViewModel(item));
                }
                if (item is Panel)
                {
                    result.AddRange(GetControls(item as Panel));
                }
            }
            return result;
        }

        private void IsReadOnlyTemplate_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            this.ShowFilterEditor(e, Properties.Resources.BaseLayout_IsReadOnly_DisplayName);
        }

        private void IsVisibleTemplate_OnDefaultButtonClick(object sender, RoutedEventArgs e)
        {
            this.ShowFilterEditor(e, Properties.Resources.BaseLayout_IsVisible_DisplayName);
        }

        /// <summary>
        /// Finds the editor that owns the clicked button, opens the filter editor on its current
        /// text and writes the formula back only when the dialog reports success; a cancel leaves
        /// the value as it was.
        /// </summary>
        private void ShowFilterEditor(RoutedEventArgs e, string caption)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (buttonEdit == null)
            {
                return;
            }

            string formula;
            if (View.ShowFilterEditor(buttonEdit.EditValue as string, out formula, caption))
            {
                buttonEdit.EditValue = formula;
            }
        }

        private void ButtonEditSettings_OnLabelTextClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (buttonEdit == null)
            {
                return;
            }

            string formula;
            // The label text expression must produce a string.
            if (View.ShowExpressionEditor(buttonEdit.EditValue as string, ExpressionType.GetStringType, out formula, Properties.Resources.ExpressionLabelDesign_LabelText_DisplayName))
            {
                buttonEdit.EditValue = formula;
            }
        }

        private void ButtonEditSettings_OnExpressionLabelTextClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (buttonEdit == null)
            {
                return;
            }

            string formula;
            if (View.ShowExpressionEditor(buttonEdit.EditValue as string, ExpressionType.GetStringType, out formula, Properties.Resources.BaseLayout_ExpressionLabel_DisplayName))
            {
                buttonEdit.EditValue = formula;
            }
        }

        private void ButtonEditSettings_OnEntityUrlClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (buttonEdit == null)
            {
                return;
            }

            string formula;
            // The URL expression may produce any object type.
            if (View.ShowExpressionEditor(buttonEdit.EditValue as string, ExpressionType.AnyObject, out formula, Properties.Resources.EntityHyperlinkDesign_EntityUrlFormula_DisplayName))
            {
                buttonEdit.EditValue = formula;
            }
        }

        private void ButtonEditSettings_OnFilterClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)e.OriginalSource);
            if (buttonEdit == null)
            {
                return;
            }

            // The filter depends on the catalog's entity type, taken from the property grid row:
            // the parent row's value is the CatalogDesignViewModel being edited.
            var entityType = ((CatalogDesignViewModel) ((EditableDataObject) ((RowData) ((FrameworkElement) buttonEdit).DataContext).Parent).Value).EntityType;
            // No filter can be built until the catalog has an entity type.
            if (entityType == null)
            {
                return;
            }

            string filter;
            if (View.ShowFilterEditor(buttonEdit.EditValue as string, entityType, out filter))
            {
                buttonEdit.EditValue = filter;
            }
        }

        /// <summary>
        /// Empties the available list and registers the item names again, then replaces the form
        /// with the standard one. That form places every item, so none is left available.
        /// </summary>
        private void GenerateStandardStructure_OnItemClick(object sender, ItemClickEventArgs e)
        {
            UnregisterNames(false);
            Layout.AvailableItems.BeginUpdate();
            Layout.AvailableItems.Clear();
            View.GetAvailableItems().ForEach(item => { RegisterName(item.Name, item); });
            Layout.AvailableItems.EndUpdate();

            // The old form is removed before the standard one is added, so the root holds only the
            // generated structure.
            Layout.Children.Clear();
            Layout.Children.Add(View.GetStandardForm());

            SaveLayoutStateToMemory();
        }

        /// <summary>
        /// The new item's name is registered first. It goes into the first selected panel unless
        /// that panel is a group shown as tabs; otherwise, or with nothing selected, it lands in
        /// the available list.
        /// </summary>
        private void AddNewItemOnForm(LayoutItem item)
        {
            RegisterName(item.Name, item);
            FrameworkElement firstSelectedElement = Layout.Controller.CustomizationController.SelectedElements.FirstOrDefault();

            if ((firstSelectedElement is Panel) && (!(firstSelectedElement is LayoutGroup) || (firstSelectedElement as LayoutGroup).View != LayoutGroupView.Tabs))
            {
                (firstSelectedElement as Panel).Children.Add(item);
            }
            else
            {
                Layout.AvailableItems.Add(item);
            }
        }

        internal Action SaveAction { get; set; }
        internal Action DeleteAction { get; set; }

        private void SaveLayout_OnItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // Saves with an empty tag list and the current local time; any exception is
                // reported and the bulk flag is cleared.
                View.SaveLayout(GetLayoutXml(), new List<string>(), DateTime.Now);
                SaveAction.Invoke();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "\r\n" + exception.StackTrace);
                _isLayoutWritingOrReading = false;
            }
        }

        /// <summary>
        /// Flattens the available list: it finds the first panel, removes it, adds its child panels
        /// and LayoutItems, then starts over because the list has changed. Other element types are
        /// removed, and i-- makes the same index be checked again. For [A, G(B, H(C))] the passes
        /// give [A, B, H], then [A, B, C], and the third pass finds no panel.
        /// </summary>
        private void ClearAvailableItemsOfLayoutGroups()
        {
            Layout.AvailableItems.BeginUpdate();
            bool retry;
            do
            {
                retry = false;
                for (int i = 0; i < Layout.AvailableItems.Count; i++)
                {
                    var item = Layout.AvailableItems[i];
                    if (item is Panel)
                    {
                        var children = ((Panel)item).Children;
                        Layout.AvailableItems.Remove(item);
                        foreach (FrameworkElement child in children)
                        {
                            if (child is Panel || child is LayoutItem)
                            {
                                Layout.AvailableItems.Add(child);
                            }
                        }
                        retry = true;
                        break;
                    }
                    else if (!(item is LayoutItem))
                    {
                        i--;
                        Layout.AvailableItems.Remove(item);
                    }
                }
            } while (retry);

            Layout.AvailableItems.EndUpdate();
        }

        /// <summary>
        /// Also used as the view model's LoadLayoutAction. An empty or whitespace form string keeps
        /// the current layout and available list untouched.
        /// </summary>
        public void LoadLayout()
        {
            var formString = View.GetFormString();
            if (string.IsNullOrWhiteSpace(formString))
            {
                return;
            }

            LoadLayout(formString);
        }

        /// <summary>
        /// Sets the flag, unregisters every name, refills the available list from the view model
        /// with names registered, flattens it, clears the form and then reads the XML.
        /// </summary>
        private void LoadLayout(string formString)
        {
            _isLayoutWritingOrReading = true;

            UnregisterNames(false);
            Layout.AvailableItems.BeginUpdate();
            Layout.AvailableItems.Clear();

            View.GetAvailableItems().ForEach(AddAvailableItem);

            ClearAvailableItemsOfLayoutGroups();

            Layout.AvailableItems.EndUpdate();
            Layout.Children.Clear();

            using (var stringReader = new StringReader(formString))
            {
                using (var reader = new XmlTextReader(stringReader))
                {
                    // With no resolver, no external resources named in the XML are fetched while
                    // reading.
                    reader.XmlResolver = null;
                    Layout.ReadFromXML(reader);
                }
            }

            // Items the XML placed on the form are removed from the list by name: with available
            // A, B, C and a form that places B, the list ends as A, C. Only LayoutItems are
            // matched.
            if (Layout.AvailableItems.Any())
            {
                var newPlacedControls = GetAllControls().Select(c => c.GetControl()).OfType<LayoutItem>().ToArray();

                Layout.AvailableItems.BeginUpdate();
                foreach (var newPlacedControl in newPlacedControls)
                {
                    Layout.AvailableItems.RemoveWhere(control => control.Name.Equals(newPlacedControl.Name));
                }
                Layout.AvailableItems.EndUpdate();
            }

            // GetLayoutXml sets and clears the flag itself, so the flag is set again here only for
            // the read above.
            _originalFormString = GetLayoutXml();

            _isLayoutWritingOrReading = false;
        }

        public string GetOriginalFormString()
        {
            return _originalFormString;
        }

        /// <summary>
        /// Replaces the current design with the parent type's form and records it as a snapshot;
        /// nothing is stored until the user saves.
        /// </summary>
        private void Button_ItemClick(object sender, ItemClickEventArgs e)
        {
            var parentEntityType = (EntityType)(e.Item).Tag;
            var formString = View.GetFormString(parentEntityType);
            LoadLayout(formString);

            SaveLayoutStateToMemory();
        }

        /// <summary>
        /// With false, every named available item and every named LayoutItem on the form is
        /// unregistered; with true, only names that View.IsItemControl accepts. Blank names are
        /// skipped.
        /// </summary>
        private void UnregisterNames(bool clearOnlySpecialElements = true)
        {
            foreach (var availableItem in Layout.AvailableItems.Where(ai => !clearOnlySpecialElements || View.IsItemControl(ai.Name)))
            {
                if (!string.IsNullOrWhiteSpace(availableItem.Name))
                {
                    UnregisterName(availableItem.Name);
                }
            }

            var children = Layout.Children;

            UnregisterChildrenNames(children, clearOnlySpecialElements);
        }

        /// <summary>
        /// Groups are searched but their own names are left registered; only LayoutItems are
        /// unregistered.
        /// </summary>
        private void UnregisterChildrenNames(UIElementCollection children, bool clearOnlySpecialElements = true)
        {
            foreach (FrameworkElement child in children)
            {
                if (child is LayoutGroup)
                {
                    UnregisterChildrenNames((child as LayoutGroup).Children, clearOnlySpecialElements);
                }

                if (child is LayoutItem)
                {
                    if (!clearOnlySpecialElements || View.IsItemControl(child.Name))
                    {
                        if (!string.IsNullOrWhiteSpace(child.Name))
                        {
                            UnregisterName(child.Name);
                        }
                    }
                }
            }
        }

        private void LayoutControl_OnWriteElementToXML(object sender, LayoutControlWriteElementToXMLEventArgs e)
        {
            // The view model adds its own data for each element as it is written.
            View.OnWriteXml(e);
        }

        private void LayoutControl_OnReadElementFromXML(object sender, LayoutControlReadElementFromXMLEventArgs e)
        {
            // For the root element, AdditionalControls holds names separated by semicolons, with
            // empty entries dropped ("a;;b" gives a and b). Each name the view model accepts
            // becomes an empty LayoutItem in the available list.
            if (e.Element is LayoutControl)
            {
                foreach (
                    var availableItemName in
                        e.Xml.GetAttribute("AdditionalControls").Split(";", StringSplitOptions.RemoveEmptyEntries))
                {
                    if (View.IsItemControl(availableItemName))
                    {
                        AddAvailableItem(new LayoutItem() { Name = availableItemName });
                    }
                }
            }
            else
            {
                View.OnReadXml(e);
            }
        }

        /// <summary>
        /// Adds the item and registers its name in this control's name scope, where WPF rejects a
        /// name that is already registered.
        /// </summary>
        private void AddAvailableItem(LayoutItem layoutItem)
        {
            Layout.AvailableItems.Add(layoutItem);
            RegisterName(layoutItem.Name, layoutItem);
        }
        
        /// <summary>
        /// Attached to selected view models, so any property edit in the grid queues a snapshot.
        /// </summary>
        private void OnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            SaveLayoutStateToMemory();
        }

        private void LoadLayout_ShowXml(object sender, ItemClickEventArgs e)
        {
            // Shows the current serialized form in a dialog; as a side effect, GetLayoutXml
            // flattens the available list.
            View.UiApplicationService.ShowMessageDialog(GetLayoutXml(), "XML");
        }

        private void AddTab_OnItemClick(object sender, ItemClickEventArgs e)
        {
            // Works only on the first selected element and returns unless it is a group.
            var selected = (Layout.Controller.CustomizationController.SelectedElements[0] as LayoutGroup);
            if (selected == null)
            {
                return;
            }
            // The new tab gets a placeholder header, is marked user-defined and is initialized by
            // the view model with that header as its caption before it is appended to the selected
            // group.
            var layoutGroup = new LayoutGroup { Header = "Новая вкладка", View = LayoutGroupView.Group };
            LayoutControl.SetIsUserDefined(layoutGroup, true);
            View.InitNewGroup(layoutGroup, layoutGroup.Header as string);
            selected.Children.Add(layoutGroup);
            SaveLayoutStateToMemory();
        }

        private void MoveTabLeft_OnItemClick(object sender, ItemClickEventArgs e)
        {
            var selected = (Layout.Controller.CustomizationController.SelectedElements[0] as LayoutGroup);
            var parent = selected?.Parent as LayoutGroup;
            if (parent == null)
            {
                return;
            }

            // Moves the selected tab one place left and keeps it shown: tabs [X, Y, Z] with Y
            // selected become [Y, X, Z]. The first tab stays where it is.
            var index = parent.Children.IndexOf(selected);
            if (index > 0)
            {
                parent.Children.Remove(selected);
                parent.Children.Insert(index - 1, selected);
                parent.SelectTab(selected);
                SaveLayoutStateToMemory();
            }
        }

        private void MoveTabRight_OnItemClick(object sender, ItemClickEventArgs e)
        {
            var selected = (Layout.Controller.CustomizationController.SelectedElements[0] as LayoutGroup);
            var parent = selected?.Parent as LayoutGroup;
            if (parent == null)
            {
                return;
            }

            // Removing and then inserting at index + 1 moves the tab one place right: [X, Y, Z]
            // with Y selected becomes [X, Z, Y]. The last tab stays where it is.
            var index = parent.Children.IndexOf(selected);
            if (index < parent.Children.Count - 1)
            {
                parent.Children.Remove(selected);
                parent.Children.Insert(index + 1, selected);
                parent.SelectTab(selected);
                SaveLayoutStateToMemory();
            }
        }

        private void DeleteLayout_OnItemClick(object sender, ItemClickEventArgs e)
        {
            // Nothing is cleared unless the user confirms.
            if (!View.ConfirmDeleteLayout())
            {
                return;
            }

            try
            {
                // Every name is unregistered and both the form and the list are emptied; then all
                // of the view model's items are registered again and made available, so the
                // emptied form starts with every item unplaced.
                UnregisterNames(false);
                Layout.Children.Clear();
                Layout.AvailableItems.Clear();
                var availableItems = View.GetAvailableItems().ToArray();
                foreach (var availableItem in availableItems)
                {
                    RegisterName(availableItem.Name, availableItem);
                }
                Layout.AvailableItems.AddRange(availableItems);

                DeleteAction?.Invoke();

                SaveLayoutStateToMemory();
            }
            catch (Exception exception)
            {
                MessageBox.Show(exception.Message + "\r\n" + exception.StackTrace);
                _isLayoutWritingOrReading = false;
            }
        }

        private void ExpressionToPropertyMapViewModel_OnLabelTextClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
            if (buttonEdit == null)
            {
                return;
            }

            // The chosen value is not written back here; a snapshot is queued afterward whether or
            // not anything changed.
            View.ShowExpressionToPropertyMapViewModelEditor(buttonEdit.EditValue as ExpressionToPropertyMapViewModel);
            SaveLayoutStateToMemory();
        }

        private void ButtonInfo_OnClick(object sender, RoutedEventArgs e)
        {
            var buttonEdit = BaseEdit.GetOwnerEdit((DependencyObject)sender);
            if (buttonEdit == null)
            {
                return;
            }

            // Sets the editor's value to double.NaN and queues a snapshot.
            buttonEdit.EditValue = double.NaN;
            SaveLayoutStateToMemory();
        }

        public string GetLayoutXml()
        {
            // Flattens the list, then takes the available items out while writing so the XML
            // reflects a form with an empty available list. The same items go back in the same
            // order, and the flag keeps the Add events from resetting labels.
            _isLayoutWritingOrReading = true;

            ClearAvailableItemsOfLayoutGroups();

            var availableItems = Layout.AvailableItems.ToList();
            Layout.AvailableItems.Clear();

            var stringBuilder = new System.Text.StringBuilder();
            using (var stringWriter = new StringWriter(stringBuilder))
            {
                using (var writer = new XmlTextWriter(stringWriter))
                {
                    Layout.WriteToXML(writer);
                    // Both writers are flushed before the builder is read, so the returned string
                    // holds the complete XML.
                    writer.Flush();
                    stringWriter.Flush();
                }
            }

            Layout.AvailableItems.AddRange(availableItems);

            _isLayoutWritingOrReading = false;

            return stringBuilder.ToString();
        }

        public override bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            // The view model does the saving; on failure the bulk flag is cleared so later label
            // resets work again.
            var res = View.SaveChanges(out errors, tags, now);
            if (!res)
            {
                _isLayoutWritingOrReading = false;
            }

            return res;
        }

        public override bool HasChanges => View.HasChanges;

        /// <summary>
        /// Serializes the current design and loads it again, which rebuilds the available list and
        /// names and resets the original form string.
        /// </summary>
        public override void UpdateModel()
        {
            LoadLayout(GetLayoutXml());
        }
    }
}
