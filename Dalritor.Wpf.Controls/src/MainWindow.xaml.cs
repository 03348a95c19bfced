/*
 * Connects a MainWindowViewModel to the DevExpress ribbon and docking events of the shell window.
 * When the DataContext changes, the old view model is unsubscribed and the new one is subscribed
 * through a weak event manager. The new view model also receives the document brush and the
 * notification service. Active-control notifications reach ReceiveWeakEvent, which rebuilds the
 * ribbon's contextual categories from the active controls. Dock activation events pass panel names
 * to the view model, and dock operations queue a refresh of floating-window titles and icons.
 * Closing goes through the view model's change check and exit confirmation before it logs the
 * disconnect and saves the configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using Microsoft.Scripting.Utils;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.RecentActions;
using Dalritor.Wpf.Controls.Ribbon;
using Dalritor.Wpf.Controls.StatusBar;
using LayoutPanel = DevExpress.Xpf.Docking.LayoutPanel;

namespace Dalritor.Wpf.Controls
{
    public partial class MainWindow : IWeakEventListener
    {
        /// <summary>
        /// Ribbon categories that this window added on behalf of the active controls, kept so they
        /// can be removed when the active control changes; null until the first change.
        /// </summary>
        private List<RibbonPageCategoryBase> _categories;
        /// <summary>
        /// Captured from DocumentGroup in MainWindow_OnLoaded, so a view model assigned before the
        /// window loads receives the field's value at that moment.
        /// </summary>
        private Brush _defaultDocumentBrush;

        public MainWindow()
        {
            // Set before InitializeComponent so the static setting is already in place while the
            // XAML creates the bar items.
            BarManager.CheckBarItemNames = false;
            InitializeComponent();
        } 
        #region Свойства

        /// <summary>
        /// Получить модель представления (DataContext) владельца
        /// </summary>
        public MainWindowViewModel ViewModel => DataContext as MainWindowViewModel;

        #endregion


        #region Mesthods

        /// <summary>
        /// Moves both the PropertyChanged handler and the weak active-control listener from the old
        /// view model to the new one, so the window never listens to two view models at once.
        /// </summary>
        private void MainWindow_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is MainWindowViewModel oldViewModel)
            {
                oldViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
                DalritorActiveControlChangedEventManager.RemoveListener(oldViewModel, this);
            }

            if (e.NewValue is MainWindowViewModel newViewModel)
            {
                newViewModel.PropertyChanged += ViewModelOnPropertyChanged;
                newViewModel.DefaultDocumentBrush = _defaultDocumentBrush;
                newViewModel.ShowNotificationService = AppNotificationService;

                DalritorActiveControlChangedEventManager.AddListener(newViewModel, this);
            }
        }

        /// <summary>
        /// Смена активного контрола
        /// </summary>
        private void NewViewModel_DalritorActiveControlChanged()
        {
            // With no main active control, the categories contributed by the previous control are
            // removed, the list is reset to empty and any merged ribbon is unmerged.
            DependencyObject activeControl = ViewModel.GetMainActiveControl();
            if (activeControl == null)
            {
                // если активный контрол не является ICommandsProviderControl (панели инструментов), то удаляем панели
                // из предыдущего активного контрола
                if (_categories.IsSet())
                {
                    Ribbon.Categories.RemoveMany(_categories);
                }
                _categories = new List<RibbonPageCategoryBase>();

                // отключаемся от объединенного меню
                if (Ribbon.IsMerged)
                {
                    Ribbon.UnMerge();
                }

                return;
            }

            // Holds the main active control and, if it differs, the current active control, so a
            // control reported by both calls contributes its categories only once.
            List<DependencyObject> controls = new List<DependencyObject>();
            controls.AddIfNotNull(activeControl);
            if (!activeControl.Equals(ViewModel.GetCurrentActiveControl()))
            {
                controls.AddIfNotNull(ViewModel.GetCurrentActiveControl());
            }

            // Returns after collecting the controls but before changing the ribbon, so while the
            // main form is inactive the previously added categories stay in place.
            if (!ViewModel.IsMainFormActive())
            {
                return;
            }

            List<RibbonPageCategoryBase> newCategories = new List<RibbonPageCategoryBase>();

            foreach (DependencyObject o in controls)
            {
                // The two checks are independent, so a control that implements both interfaces
                // contributes its own category and also every category of its merge ribbon.
                if (o is ICommandsProviderControl commandsProviderControl)
                {
                    newCategories.AddIfNotNull(commandsProviderControl.GetRibbonPageCategory());
                }

                if (o is IMDIMergeRibbonControl mdiMergeRibbonControl)
                {
                    RibbonControl ribbonControlToMerge = mdiMergeRibbonControl.GetRibbonControlToMerge();
                    if (ribbonControlToMerge != null)
                    {
                        newCategories.AddRange(ribbonControlToMerge.Categories);
                    }
                }
            }

            if (_categories.IsSet())
            {
                if (newCategories.SequenceEqual(_categories))
                    return;

                Ribbon.Categories.RemoveMany(_categories);
            }

            _categories = newCategories;
            Ribbon.Categories.AddRange(newCategories);
            
            if (newCategories.Any())
            {
                // Selects the first page of the first new category; an empty category yields a
                // null page through FirstOrDefault.
                Ribbon.SelectedPage = newCategories.First().Pages.FirstOrDefault();
            }
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// Обработчик события после загрузки окна  
        /// </summary>
        private void MainWindow_OnLoaded(object sender, RoutedEventArgs e)
        {
            _defaultDocumentBrush = DocumentGroup.Background;
        }

        private void DockLayoutManager_OnLayoutItemActivated(object sender, LayoutItemActivatedEventArgs e)
        {
            // The direct casts assume the layout items are FrameworkElements; the null-conditional
            // only covers a missing old or new item. The activation is reported with both names
            // before the active control itself changes.
            ViewModel.FireControlActivated(((FrameworkElement)e.OldItem)?.Name, ((FrameworkElement)e.Item)?.Name);
            ViewModel.OnActiveControlChanged(((FrameworkElement)e.Item)?.Name);
        }

        private void DockLayoutManager_OnDockItemActivated(object sender, DockItemActivatedEventArgs e)
        {
            ViewModel.OnActiveControlChanged(((FrameworkElement)e.Item)?.Name);
            // A dock item can be activated inside a floating window, so that window's title and
            // icon are refreshed too.
            UpdateFloatGroups();
        }

        private void DockLayoutManager_OnMDIItemActivated(object sender, MDIItemActivatedEventArgs e)
        {
            ViewModel.OnActiveControlChanged(((FrameworkElement)e.Item)?.Name);
        }

        #endregion

        #region Implementation of IForm

        public bool Enabled
        {
            get => IsEnabled;
            set => IsEnabled = value;
        }

        /// <summary>
        /// True when called from a thread other than the window's dispatcher thread; InvokeMethod
        /// then runs the delegate synchronously on the UI thread.
        /// </summary>
        public bool InvokeRequired => !Dispatcher.CheckAccess();
        public void InvokeMethod(Delegate method)
        {
            Dispatcher.Invoke(method);
        }

        #endregion

        private void OptionsButton_Click(object sender, RoutedEventArgs e)
        {
            ViewModel.EditConfiguration();
        }

        private void ExitButton_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Marking the preview event handled cancels the focus move, so keyboard focus is refused
        /// to every element except those bound to a RecentActionViewModel.
        /// </summary>
        private void UIElement_OnPreviewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if ((e.NewFocus as FrameworkElement)?.DataContext is RecentActionViewModel)
            {
                return;
            }

            e.Handled = true;
        }

        /// <summary>
        /// Sub-commands are rebuilt just before the split button's dropdown opens, so the list
        /// reflects the state at that moment.
        /// </summary>
        private void SplitButtonItemTemplate_OnOpening(object sender, CancelEventArgs e)
        {
            if ((sender as FrameworkElement)?.DataContext is RibbonBarItemViewModel viewModel)
            {
                viewModel.RefreshSubCommands();
            }
        }

        /// <summary>
        /// With no view model the window closes without checks. Otherwise unsaved changes are
        /// processed first and exit is confirmed second, and a false result from either cancels the
        /// close. Disconnect logging and the configuration save happen only when both pass.
        /// </summary>
        private void MainWindow_OnClosing(object sender, CancelEventArgs e)
        {
            if (ViewModel == null)
            {
                return;
            }

            if (!ViewModel.ProcessChanges())
            {
                e.Cancel = true;
                return;
            }

            if (!ViewModel.GetExitConfirmation())
            {
                e.Cancel = true;
                return;
            }

            ViewModel.LogDisconnect();

            ViewModel.ConfigurationService.Save(false);
        }

        #region Реализация интерфейса IWeakEventListener

        /// <summary>
        /// Called by the weak event manager, so the view model's event does not keep a strong
        /// reference to the window; only the active-control manager is handled and reported as
        /// handled.
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(DalritorActiveControlChangedEventManager))
            {
                NewViewModel_DalritorActiveControlChanged();
                return true;
            }

            return false;
        }

        #endregion

        private void DockLayoutManager_OnDockOperationCompleted(object sender, DockOperationCompletedEventArgs e)
        {
            // These operations can create a floating window, or move panels into or between
            // floating windows, so their titles and icons may need updating.
            if (e.DockOperation == DockOperation.Float
                || e.DockOperation == DockOperation.Pin
                || e.DockOperation == DockOperation.Undock
                || e.DockOperation == DockOperation.Merge
                || e.DockOperation == DockOperation.Move
                )
            {
                UpdateFloatGroups();
            }
        }

        private void UpdateFloatGroups()
        {
            // Queued on the dispatcher instead of running inline, so the refresh runs after the
            // current docking event handler has returned.
            Dispatcher.BeginInvoke((Action)(() =>
            {
                if (DockLayoutManager?.FloatGroups == null)
                {
                    return;
                }

                foreach (FloatGroup floatGroup in DockLayoutManager.FloatGroups)
                {
                    BaseLayoutItem baseLayoutItem = floatGroup.Items.FirstOrDefault();
                    if (baseLayoutItem == null)
                    {
                        return;
                    }

                    // Walks the logical or visual parents of the group's first item to find the
                    // floating window that hosts it.
                    DevExpress.Xpf.Docking.Platform.FloatingPaneWindow window = DevExpress.Xpf.Core.Native.LayoutHelper.FindLayoutOrVisualParentObject<DevExpress.Xpf.Docking.Platform.FloatingPaneWindow>(baseLayoutItem, false, null);
                    if (window != null)
                    {
                        // A window whose group has no active panel, or whose panel is not bound to
                        // a MainWindowItemViewModel, keeps its current title and icon.
                        if (GetActivePanel(floatGroup)?.DataContext is MainWindowItemViewModel mainWindowItemViewModel)
                        {
                            window.Title = mainWindowItemViewModel.Title;
                            window.Icon = mainWindowItemViewModel.Icon;
                        }
                    }
                }
            }));
        }

        /// <summary>
        /// Depth-first search that returns the first active LayoutPanel, or null. The group's
        /// selected tab is checked first, then each item in order, descending into nested groups.
        /// Example: if the selected tab is inactive but a nested group holds an active panel, the
        /// recursion finds that panel.
        /// </summary>
        private LayoutPanel GetActivePanel(LayoutGroup group)
        {
            if (group == null)
            {
                return null;
            }

            if (group.SelectedItem is LayoutPanel tab && tab.IsActive)
            {
                return tab;
            }

            foreach (var item in group.Items)
            {
                if (item is LayoutGroup groupItem)
                {
                    LayoutPanel panel = GetActivePanel(groupItem);
                    if (panel != null)
                    {
                        return panel;
                    }
                }
                else if (item is LayoutPanel panel && panel.IsActive)
                {
                    return panel;
                }
            }

            return null;
        }
    }
}
