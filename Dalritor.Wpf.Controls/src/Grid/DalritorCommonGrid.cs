/*
 * Extends the grid control with a caption, typing-to-search and wiring to a
 * DalritorCommonGridViewModel taken from DataContext. Typed characters build View.SearchString
 * directly. Whenever View changes, the old view's context-menu hooks are removed and the new view
 * gets them. One popup menu is shared across views and refilled from the view model's
 * ContextMenuService each time it opens. Whenever DataContext changes, the grid gives the view
 * model an export action that opens a print preview of the current view, and gaining keyboard
 * focus raises the view model's CurrentDataChanged.
 */
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.Printing;
using Dalritor.Core.Common;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Printing;
using Dalritor.Wpf.Controls.Properties;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// DalritorCommonGrid
    /// </summary>
    public class DalritorCommonGrid : GridControl
    {
        /// <summary>
        /// DalritorCommonGrid
        /// </summary>
        public DalritorCommonGrid(IDataControlOriginationElement originationElement) : base(originationElement)
        {
        }

        /// <summary>
        /// DalritorCommonGrid
        /// </summary>
        public DalritorCommonGrid()
        {
        }
        #region GridCaption

        /// <summary>
        /// GridCaptionProperty
        /// </summary>
        public static readonly DependencyProperty GridCaptionProperty = DependencyProperty.Register("GridCaption",
            typeof(string), typeof(DalritorCommonGrid), new PropertyMetadata(Properties.Resources.DefaultGridCaption));

        /// <summary>
        /// Наименование грида (устанавливается через xaml)
        /// </summary>
        public string GridCaption
        {
            get => (string)GetValue(GridCaptionProperty);
            set => SetValue(GridCaptionProperty, value);
        }
        #endregion

        #region AllowQuickSearch

        /// <summary>
        /// AllowQuickSearchProperty
        /// </summary>
        public static readonly DependencyProperty AllowQuickSearchProperty = DependencyProperty.Register("AllowQuickSearch",
            typeof(bool), typeof(DalritorCommonGrid),
            new PropertyMetadata(true));



        /// <summary>
        /// Разрешить быстрый поиск записей с помощью ввода текста
        /// </summary>
        public bool AllowQuickSearch
        {
            get => (bool)GetValue(AllowQuickSearchProperty);
            set => SetValue(AllowQuickSearchProperty, value);
        }
        #endregion

        /// <summary>
        /// CommonViewModel
        /// </summary>
        protected DalritorCommonGridViewModel CommonViewModel => DataContext as DalritorCommonGridViewModel;


        /// <inheritdoc />
        protected override void OnTextInput(TextCompositionEventArgs e)
        {
            base.OnTextInput(e);

            if (!AllowQuickSearch) return;

            // Empty or whitespace-only text, including a typed space, and any text carrying the
            // Escape character leave the search string unchanged.
            if (string.IsNullOrWhiteSpace(e.Text) || e.Text.Contains('\x1b'))//Esc
                return;

            // A single backspace trims one character, so "abc" becomes "ab", and a null or empty
            // search string is left as it is. Any other text is appended.
            if (e.Text.Length == 1 && e.Text[0] == '\b')//возвращаем символы
            { 
                if (View.SearchString == null) return;
                var len = View.SearchString.Length;
                if (len > 0)
                    View.SearchString = View.SearchString.Remove(len - 1);
            }
            else 
                View.SearchString += e.Text;
        }

        /// <inheritdoc />
        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            base.OnPropertyChanged(e);

            // Only gaining focus counts: losing focus also changes this property, but
            // IsKeyboardFocusWithin is then false.
            if (e.Property == IsKeyboardFocusWithinProperty)
            {
                if (IsKeyboardFocusWithin && CommonViewModel != null && CommonViewModel.AllowSetCurrentData)
                {
                    CommonViewModel.OnCurrentDataChanged();
                }
            }
            else if (e.Property == ViewProperty)
            {

                // Unhooking the old view stops its menu events from still reaching this grid after
                // it is replaced.
                if (e.OldValue is DataViewBase oldView)
                    ClearView(oldView);
                if (e.NewValue is DataViewBase newView)
                    InitView(newView);
            }
            else if (e.Property == DataContextProperty)
            {
                // The action is registered on each new view model. The closure reads
                // CommonViewModel, View, GridCaption and ActiveFilterInfo when it runs, not when
                // it is set, and a previous view model keeps the action it was given.
                CommonViewModel?.SetExportListAction(() =>
                {
                    var link = new PrintableControlLink(View, GridCaption) { Landscape = true, PaperKind = PaperKind.A4 };

                    link.PrintingSystem.ExportOptions.PrintPreview.DefaultDirectory = CommonViewModel?.ConfigurationService.UploadDirectory;

                    var title = string.Format(Properties.Resources.GridPreviewDialogTitle, GridCaption);
                    // The text of an active filter is appended to the title, so the preview names
                    // the subset being printed.
                    if (ActiveFilterInfo != null)
                    {
                        title += $" {ActiveFilterInfo.FilterText}";
                    }
                    var docWnd = new DalritorPrintPreview()
                    {
                        DataContext = link,
                        Title = title,
                        Icon = ImageResourceHelper.GetImage("Image/new_dalritor/printer_16.png", "Dalritor.Common.Resource")
                    };
                    CommonViewModel.UIApplicationService.ShowWpfDialog(docWnd);
                });
            }
        }

        private void ClearView(DataViewBase view)
        {
            view.ShowGridMenu -= DataViewBase_OnShowGridMenu;
            view.ClearValue(BarManager.DXContextMenuProperty);
        }

        private void InitView(DataViewBase view)
        {
            view.ShowGridMenu += DataViewBase_OnShowGridMenu;
            // The popup menu is created once and reused for every later view. Its items are
            // rebuilt each time it opens, not here.
            if (_popupControl == null)
            {
                var menu = new PopupMenu();
                menu.Opening += BarPopupBase_OnOpening;
                _popupControl = menu;
            }

            BarManager.SetDXContextMenu(view, _popupControl);
        }

        private void DataViewBase_OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
             
            // Only row cell menus are handled here; other menu types keep their default
            // customizations.
            if (e.MenuType == GridMenuType.RowCell)
            {
                // With the context menu disallowed, clearing the customizations leaves the row
                // cell menu empty.
                if (!(CommonViewModel?.AllowContextMenu ?? false))
                {
                    e.Customizations.Clear();
                    return;
                }
                // The clicked row becomes the focused row before the service builds the menu.
                View.FocusedRowHandle = ((GridCellMenuInfo)e.MenuInfo).Row.RowHandle.Value;
                CommonViewModel?.ContextMenuService.CreateContextMenu(e.Customizations);
            }
        }
        private IPopupControl _popupControl;

        private void BarPopupBase_OnOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var popupMenu = sender as PopupMenu;
            if (popupMenu == null)
                return;
            // Items are cleared each time the menu opens, so entries from the previous opening do
            // not pile up. When the context menu is disallowed, the menu opens empty, because the
            // event is not cancelled.
            popupMenu.Items.Clear();
            if (!(CommonViewModel?.AllowContextMenu ?? false))
            {
                return;
            }
             
            var items = new List<IBarManagerControllerAction>();
            CommonViewModel?.ContextMenuService.CreateContextMenu(items); 
            // Only actions that are BarItems are added to the menu; other
            // IBarManagerControllerAction kinds are skipped.
            items.OfType<BarItem>().ForEach(item =>
            {
                popupMenu.Items.Add(item);
            });
        }
    }
}
