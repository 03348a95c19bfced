/*
 * Builds the log view in code: a row of Find and Reset buttons bound to the view model's commands,
 * and a host that shows the grid of the found records. It follows DataContext: when the view model
 * is replaced, it moves its PropertyChanged handler to the new one and redraws the grid, and it
 * builds a new grid whenever EntitiesGridViewModel changes.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Dalritor.Wpf.Controls.Grid;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.Log
{
    /// <summary>
    /// The log view: a search and a reset button over the grid of the found log records.
    /// </summary>
    public class LogViewControl : UserControl, ISingletonView
    {
        private readonly ContentControl _gridHost = new ContentControl();

        public LogViewControl()
        {
            var buttons = new StackPanel { Orientation = Orientation.Horizontal };
            // The command is bound by path, so it resolves only against a DataContext that has a
            // property of that name.
            buttons.Children.Add(CreateButton("Найти", nameof(LogViewControlViewModel.SearchCommand)));
            buttons.Children.Add(CreateButton("Сбросить", nameof(LogViewControlViewModel.RefreshCommand)));
            // Docked at the top; the grid host, added last, fills the rest of the panel.
            DockPanel.SetDock(buttons, Dock.Top);
            var panel = new DockPanel();
            panel.Children.Add(buttons);
            panel.Children.Add(_gridHost);
            Content = panel;
            // Attached in the constructor that the other constructor chains to, so the DataContext
            // that Init sets already fires the handler.
            DataContextChanged += OnDataContextChanged;
        }

        public LogViewControl(LogViewControlViewModel viewModel)
            : this()
        {
            Init(viewModel);
        }

        /// <summary>
        /// Null when DataContext holds anything but a log view model.
        /// </summary>
        public LogViewControlViewModel ViewModel => DataContext as LogViewControlViewModel;

        public void Init(LogViewControlViewModel viewModel)
        {
            DataContext = viewModel;
        }

        private static Button CreateButton(string caption, string commandPath)
        {
            var button = new Button { Content = caption, Margin = new Thickness(2) };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Detaching from the old view model keeps it from redrawing a grid it no longer owns.
            if (e.OldValue is LogViewControlViewModel oldViewModel)
            {
                oldViewModel.PropertyChanged -= ViewModelOnPropertyChanged;
            }
            if (e.NewValue is LogViewControlViewModel newViewModel)
            {
                newViewModel.PropertyChanged += ViewModelOnPropertyChanged;
            }
            // Runs for any new DataContext, so one that is not a log view model clears the grid.
            ShowGrid();
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a change of the grid's view model rebuilds the grid; other changes are ignored.
            if (e.PropertyName == nameof(LogViewControlViewModel.EntitiesGridViewModel))
            {
                ShowGrid();
            }
        }

        /// <summary>
        /// Shows the grid of the last search; nothing before a search.
        /// </summary>
        private void ShowGrid()
        {
            var viewModel = ViewModel;
            if (viewModel?.EntitiesGridViewModel == null)
            {
                _gridHost.Content = null;
                return;
            }
            // A new grid is built on each call, not reused; its entity type and list view are set
            // after its DataContext.
            var grid = new EntitiesGrid { DataContext = viewModel.EntitiesGridViewModel };
            grid.MainEntitiesGridControl.EntityType = viewModel.LogEntityType;
            // With no list view settings, the grid gets no current list view.
            grid.MainEntitiesGridControl.CurrentListView = viewModel.LogListViewSettings?.View;
            _gridHost.Content = grid;
        }
    }
}
