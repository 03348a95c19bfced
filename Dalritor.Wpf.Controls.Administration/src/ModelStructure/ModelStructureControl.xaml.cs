/*
 * Code-behind for a WPF tree-list control that shows a model structure and works through a
 * ModelStructureControlViewModel taken from DataContext. On first Loaded it best-fits the columns
 * and adds the view model's extra ribbon commands and columns. The control hands out its ribbon
 * category with the control itself as DataContext, and reuses that category for row context menus.
 * Typing extends the tree's search string, and double-clicking a cell runs the edit command with
 * the column's tag.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.TreeList;
using DevExpress.Xpf.Printing;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Printing;
using Dalritor.Wpf.Controls.Ribbon;

namespace Dalritor.Wpf.Controls.ModelStructure
{
    /// <summary>
    /// Interaction logic for ModelStructureControl.xaml
    /// </summary>
    public partial class ModelStructureControl : ICommandsProviderControl
    {
        /// <summary>
        /// Set once Initialize has run, so a later Loaded event does not add the commands and
        /// columns a second time.
        /// </summary>
        private bool _wasInitialized;

        public ModelStructureControl()
        {
            InitializeComponent();
        }

        private void ModelStructureControl_OnLoaded(object sender, RoutedEventArgs e)
        {
            Initialize();
        }

        private void Initialize()
        {
            if (_wasInitialized)
            {
                return;
            }

            TreeControl.View.BestFitColumns();
            var extraCommands = ViewModel.GetAdditionalCommands();
            ((RibbonPageCategory) Resources["ModelStructureControlRibbon"]).Pages[0].Groups["AdditionalCommandsGroup"].Items.AddRange(extraCommands);
            TreeControl.Columns.AddRange(ViewModel.GetAdditionalColumns());
            _wasInitialized = true;
        }

        /// <summary>
        /// Null whenever DataContext is not a ModelStructureControlViewModel.
        /// </summary>
        public ModelStructureControlViewModel ViewModel => DataContext as ModelStructureControlViewModel;
        
        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            // Only row-cell menus get the custom items; other grid menus keep their defaults.
            if (e.MenuType == GridMenuType.RowCell)
                ViewModel.ContextMenuService.CreateContextMenu(e.Customizations, GetRibbonPageCategory());
        }

        public RibbonPageCategory GetRibbonPageCategory()
        {
            var category = (RibbonPageCategory)Resources["ModelStructureControlRibbon"];
            // Rebinds only when needed, so the ribbon's bindings resolve against this control.
            if (!Equals(category.DataContext, this))
                category.DataContext = this;
            return category;
        }

        private void TreeControl_OnTextInput(object sender, TextCompositionEventArgs e)
        {
            // Whitespace and any text containing the Escape character (27) are ignored rather than
            // appended.
            if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains((char)27)) //esc
                return;
            var treeListView = TreeControl.View;
            // Appends each input, so typing "a" then "b" searches for "ab".
            treeListView.SearchString += e.Text;
        }

        public void ExportGrid()
        {
            var printableControlLink = new PrintableControlLink(GridView, "Экспорт модели") { Landscape = true, PaperKind = PaperKind.A4 };
            var title = $"{"Предварительный просмотр списка"} : {"Модель"}";
            var preview = new DalritorPrintPreview
            {
                DataContext = printableControlLink,
                Title = title,
                Icon = ImageResourceHelper.GetImage("Image/new_dalritor/printer_16.png", "Dalritor.Common.Resource"),
                ConfigurationService = ViewModel?.ConfigurationService
            };

            preview.ShowDialog();
        }

        private void BarItem_OnItemClick(object sender, ItemClickEventArgs e)
        {
            ExportGrid();
        }

        private void GridView_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var hitInfo = GridView.CalcHitInfo(e.OriginalSource as DependencyObject);
            var markupTag = (string) null;
            if (hitInfo.InRowCell && hitInfo.InRow)
            {
                if (hitInfo.Column.Tag is string)
                    markupTag = (string)hitInfo.Column.Tag;
                // markupTag stays null when the column's Tag is not a string; the command still
                // gets a CanExecute check with it.
                if (ViewModel.EditTypeCommand.CanExecute(markupTag))
                    ViewModel.EditTypeCommand.Execute(markupTag);
            }
        }
    }
}
