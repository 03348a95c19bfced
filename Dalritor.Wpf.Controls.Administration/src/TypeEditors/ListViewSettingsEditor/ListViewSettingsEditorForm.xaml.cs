/*
 * Code-behind for the list view settings editor page, which passes saving, change tracking and
 * model updates to the ListViewSettingsViewModel held in DataContext. It tracks which grid of the
 * master-detail design grid has focus. The constructor and the view-changed handler keep one
 * FocusedViewChanged subscription on the main grid's current view, and each focus change updates
 * _currentGrid and the view model's selected master-detail view model and moves the column
 * chooser. The other handlers sync the current column, load popup sub-items on demand, edit child
 * type lists in a separate form and validate view captions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Mvvm;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Settings;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Interfaces.GenericObjectLink;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.Dependency;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Editors.ChildTypesListEditor;
using Dalritor.Wpf.Controls.Editors.PropertyHierarchyEditor;
using Dalritor.Wpf.Controls.Grid;
using MultiSelectMode = DevExpress.Xpf.Grid.MultiSelectMode;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;
using DevExpress.Xpf.Ribbon;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
    /// <summary>
    /// Логика взаимодействия для ListViewSettingsEditorForm.xaml
    /// </summary>
    internal partial class ListViewSettingsEditorForm : BaseEntityTypeEditorPage
    {
        /// <summary>
        /// Grid whose settings are being edited. It starts as MainGrid and is replaced when focus
        /// moves to a detail grid.
        /// </summary>
        private DesignDalritorWpfGrid _currentGrid;

        public ListViewSettingsEditorForm()
        {
            InitializeComponent();

            _currentGrid = MainGrid;
            MainGrid.View.FocusedViewChanged += MainViewOnFocusedViewChanged;
        }

        protected ListViewSettingsViewModel ViewModel => DataContext as ListViewSettingsViewModel;

        /// <summary>
        /// Keeps the grid view model's CurrentColumn in line with the focused column. When the
        /// column's DataContext is not a GridColumnViewModel, the grid's column with the same name
        /// is used instead, and null is stored if neither has one.
        /// </summary>
        private void DataControlBase_OnCurrentColumnChanged(object sender, DevExpress.Xpf.Grid.CurrentColumnChangedEventArgs e)
        {
            var grid = (DesignDalritorWpfGrid)sender;
            if (grid.ViewModel == null)
                return;
            if (e.NewColumn == null)
                grid.ViewModel.CurrentColumn = null;
            else
            {
                GridColumnViewModel viewModel;
                if ((viewModel = e.NewColumn.DataContext as GridColumnViewModel) == null)
                {
                    var gridColumn = grid.FindColumnByName(e.NewColumn.Name);
                    viewModel = gridColumn?.DataContext as GridColumnViewModel;
                }
                grid.ViewModel.CurrentColumn = viewModel;
            }
        }

        private void BarPopupBase_OnOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var itemLinkViewModel = (sender as PopupMenu)?.DataContext as BarItemLinkViewModel;
            if (itemLinkViewModel == null)
                return;

            // Sub-items are loaded only when the popup opens.
            if (itemLinkViewModel.HasSubItems)
                itemLinkViewModel.LoadSubItems();
        }

        private void MainGrid_OnGridViewChanged(object sender, Wpf.Controls.Grid.GridViewChangedEventArgs e)
        {
            // Moving the handler from the old view to the new one keeps focus tracking working
            // after the grid's view is replaced, and leaves no handler on the discarded view.
            if (!Equals(e.OldView, e.NewView))
            {
                e.OldView.FocusedViewChanged -= MainViewOnFocusedViewChanged;
                e.NewView.FocusedViewChanged += MainViewOnFocusedViewChanged;
            }
        }

        private void MainViewOnFocusedViewChanged(object sender, DevExpress.Xpf.Grid.FocusedViewChangedEventArgs e)
        {
            var dataControl = (DesignDalritorWpfGrid)e.NewView.DataControl;

            // When the data control has a detail pattern grid, that pattern grid is used in its
            // place, both for the comparison and for the selected view model.
            var patternGrid = dataControl.DetailPatternGrid;
            if (patternGrid != null)
                dataControl = (DesignDalritorWpfGrid)patternGrid;

            // Returning early when the grid is unchanged avoids selecting the same view model
            // again and reopening the column chooser.
            if (Equals(_currentGrid, dataControl))
                return;

            _currentGrid = dataControl;
            ViewModel.SelectedMasterDetailViewModel = _currentGrid.ViewModel;

            // Only the focused grid shows its column chooser.
            e.OldView?.HideColumnChooser();
            _currentGrid.View.ShowColumnChooser();
        }

        public override bool SaveChanges(out IEnumerable<ValidationModelResult> errors, IEnumerable<string> tags, DateTime now)
        {
            return ViewModel.SaveChanges(out errors, tags, now);
        }

        public override bool HasChanges => ViewModel.HasChanges;

        public override void UpdateModel()
        {
            ViewModel.UpdateModel();
        }

        public override RibbonPage GetRibbonPage()
        {
            // The ribbon page is a resource of this form, so it gets the form's DataContext to
            // bind to the same view model.
            var page = (RibbonPage) Resources["ListsRibbonPage"];
            page.DataContext = DataContext;
            return page;
        }

        private void ShowSpecificChildTypes_Click(object sender, RoutedEventArgs e)
        {
            // Editing is queued on the dispatcher, so it runs after the click handling has
            // finished instead of inside it.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => EditChildTypesValue(sender)));
        }

        private void UseForChildTypes_Click(object sender, RoutedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() => EditChildTypesValue(sender)));
        }

        /// <summary>
        /// sender must sit inside a DevExpress editor; otherwise nothing happens.
        /// </summary>
        private void EditChildTypesValue(object sender)
        {
            var editor = BaseEdit.GetOwnerEdit((DependencyObject)sender);

            if (editor == null)
                return;

            var viewModel = new ChildTypesListEditorFormViewModel
            {
                RootType = ViewModel.SelectedMasterDetailViewModel.EntityType
            };

            var form = new ChildTypesListEditorForm()
            {
                DataContext = viewModel
            };

            // The first delegate turns the editor's semicolon-separated value into entity types.
            // An empty value yields only the selected type, and "A;;B;" yields the types named A
            // and B, with empty parts dropped. The second delegate writes the chosen types back
            // through ChildTypesListTypeConverter.
            ViewModel.EditValue(form, viewModel, () =>
            {
                if ((editor.EditValue as string).IsNullOrEmpty())
                    return new[] { ViewModel.SelectedMasterDetailViewModel.EntityType };

                return ((string)editor.EditValue).Split(';').Where((it) => !it.IsNullOrEmpty()).Select(it => ViewModel.SelectedMasterDetailViewModel.EntityType.Model.GetEntityType(it)).ToArray();
            } , v =>
            {
                editor.EditValue = ChildTypesListTypeConverter.ToString(v.ToArray());
            });
        }

        private void ListViewSettingsEditorForm_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The observer group takes a third of the layout's height, for example 200 of 600.
            ObserverGroup.Height = LayoutControl.ActualHeight / 3;
        }

        private void ViewCaptionPropertyDefinition_OnValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs args)
        {
            // A null or empty caption marks the cell invalid and shows the required-property
            // message.
            if ((args.NewValue as string).IsNullOrEmpty())
            {
                args.IsValid = false;
                args.ErrorContent = Dalritor.Wpf.Controls.Properties.Resources.RequiredProperty;
            }
        }
    }
}
