using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using Dalritor.Wpf.Controls.DataStruct.Commands;

namespace Dalritor.Toir.Controls.InteractivePlans
{
    /// <summary>
    /// Tab of the interactive plan: the plan's sets of operations with their dates, resource and
    /// state, and the commands to edit a set, save the plan and reload it.
    /// </summary>
    public class InteractivePlan2Control : UserControl
    {
        /// <summary>
        /// The sets are edited through the plan's view model, which has its own command factory.
        /// </summary>
        public InteractivePlan2Control(IEntityCommandFactory entityCommandFactory)
        {
            var toolBar = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(2) };
            toolBar.Children.Add(CreateButton("Сохранить", nameof(InteractivePlan2ViewModel.SaveCommand)));
            toolBar.Children.Add(CreateButton("Изменить", nameof(InteractivePlan2ViewModel.EditCommand)));
            toolBar.Children.Add(CreateButton("Обновить", nameof(InteractivePlan2ViewModel.RefreshCommand)));

            var grid = new DataGrid
            {
                AutoGenerateColumns = false,
                IsReadOnly = true,
                SelectionMode = DataGridSelectionMode.Single
            };
            grid.SetBinding(ItemsControl.ItemsSourceProperty, new Binding(nameof(InteractivePlan2ViewModel.SetsOfOperations)));
            grid.SetBinding(Selector.SelectedItemProperty, new Binding(nameof(InteractivePlan2ViewModel.SelectedSetOfOperations)) { Mode = BindingMode.TwoWay });
            AddColumn(grid, "Работы", nameof(SetOfOperationsViewModel.Subject));
            AddColumn(grid, "Объект", nameof(SetOfOperationsViewModel.Resource));
            AddColumn(grid, "Место проведения", nameof(SetOfOperationsViewModel.Location));
            AddColumn(grid, "Начало", nameof(SetOfOperationsViewModel.Start));
            AddColumn(grid, "Окончание", nameof(SetOfOperationsViewModel.End));
            AddColumn(grid, "Продолжительность", nameof(SetOfOperationsViewModel.DurationString));
            AddColumn(grid, "Наработка СНЭ", nameof(SetOfOperationsViewModel.TotalSne));
            AddColumn(grid, "Наработка ППР", nameof(SetOfOperationsViewModel.TotalPpr));
            AddColumn(grid, "Описание", nameof(SetOfOperationsViewModel.Description));
            grid.MouseDoubleClick += (sender, e) =>
            {
                if (ViewModel != null && ViewModel.EditCommand.CanExecute(null))
                {
                    ViewModel.EditCommand.Execute(null);
                }
            };

            var root = new DockPanel();
            DockPanel.SetDock(toolBar, Dock.Top);
            root.Children.Add(toolBar);
            root.Children.Add(grid);
            Content = root;
        }

        /// <summary>
        /// Id of the tab the control is shown on.
        /// </summary>
        public string ControlId { get; set; }

        public InteractivePlan2ViewModel ViewModel => DataContext as InteractivePlan2ViewModel;

        private static Button CreateButton(string caption, string commandPath)
        {
            var button = new Button { Content = caption, Margin = new Thickness(2), MinWidth = 80 };
            button.SetBinding(Button.CommandProperty, new Binding(commandPath));
            return button;
        }

        private static void AddColumn(DataGrid grid, string header, string path)
        {
            grid.Columns.Add(new DataGridTextColumn { Header = header, Binding = new Binding(path) });
        }
    }
}
