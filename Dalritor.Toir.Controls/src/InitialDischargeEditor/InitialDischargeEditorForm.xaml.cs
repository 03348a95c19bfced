/*
 * Code-behind of a dialog for entering initial counter readings. It saves through the
 * InitialDischargeEditorViewModel found in DataContext, and it replaces the grid's Tab navigation
 * so that focus skips read-only cells. It also focuses a DischargeEdit when that editor's trigger
 * turns on. On Tab, GridControlNavigationHelper first tries to move into the next inner editor of
 * a DischargeEdit; only when that fails does the handler step cell by cell. Which cells are
 * editable is decided by the row's InitialDischargeViewModel and the mode check box.
 */
namespace Dalritor.Toir.Controls.InitialDischargeEditor
{
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Core;
    using Dalritor.Toir.Controls.Helpers;
    using Dalritor.Toir.Controls.ValueEditors;

    /// <summary>
    /// Логика взаимодействия для InitialDischargeEditorForm.xaml
    /// </summary>
    public partial class InitialDischargeEditorForm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="InitialDischargeEditorForm"/> class.
        /// </summary>
        public InitialDischargeEditorForm()
        {
            this.InitializeComponent();
        }




        /// <summary>
        /// The save button click.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            var vm = this.DataContext as InitialDischargeEditorViewModel;
            if (vm == null)
            {
                return;
            }

            // DialogResult becomes true only when SaveChanges reports success; on failure it is
            // left unchanged.
            if (vm.SaveChanges())
            {
                this.DialogResult = true;
            }
        }

        /// <summary>
        /// The table view_ on preview key down.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void TableView_OnPreviewKeyDown(object sender, KeyEventArgs e)
        {
            var view = sender as DevExpress.Xpf.Grid.TableView;
            var vm = this.DataContext as InitialDischargeEditorViewModel;
            if (view == null || vm == null)
            {
                return;
            }
            // && binds tighter than ||, so the handler goes on only for Tab with no modifiers or
            // with Shift alone; any other key or modifier keeps the grid's default behaviour.
            if (e.Key != Key.Tab || Keyboard.Modifiers != ModifierKeys.None && Keyboard.Modifiers != ModifierKeys.Shift)
            {
                return;
            }

            // Shift+Tab reverses the direction of every move made below.
            var revertModifiers = Keyboard.Modifiers == ModifierKeys.Shift;
            
            // When focus is inside a DischargeEdit with a further inner editor, the helper moves
            // there and the key is consumed without leaving the cell.
            if (GridControlNavigationHelper
                .MoveFocusToNextInnerEditorOfAncestorOfDischargeEditType(e.OriginalSource as System.Windows.Media.Visual, revertModifiers))
            {
                e.Handled = true;
                return;
            }
            // The first move is unconditional; the loop then checks the cell it landed on and
            // keeps moving while that cell is read-only.
            GridControlNavigationHelper.MoveFocusToNextCell(view, revertModifiers);
            var grid = view.Grid;
            // Caps the skip loop at 3 moves per row with the mode box checked and 9 otherwise.
            // Example: 4 rows unchecked gives 36; the loop runs while skipCounter <= 36, so it
            // makes at most 37 checks and cannot spin forever on a grid with no editable cell.
            var maxMoveToNextCellCount = (this.ModeCheckBox.IsChecked == true ? 3 : 9) * vm.ItemSource.Count;
            var itemReadOnly = false;
            var skipCounter = 0;
            do
            {
                skipCounter++;
                var item = (InitialDischargeViewModel)grid.CurrentItem;
                // With no current row the search stops and e.Handled stays false.
                if (item == null)
                {
                    return;
                }

                // With the mode box checked, only visible columns 1 and 2 are editable.
                if (this.ModeCheckBox.IsChecked.Value)
                {
                    var visibleIndex = grid.CurrentColumn.VisibleIndex;
                    itemReadOnly = visibleIndex != 1 && visibleIndex != 2;
                }
                else
                {
                    // Unchecked: columns 1, 2, 5 and 6 are editable only when the counter exists
                    // on the selected ancestor; 3 and 4 are always editable; 7 and 8 are editable
                    // unless the actual readings are read-only; any other index is skipped.
                    switch (grid.CurrentColumn.VisibleIndex)
                    {
                        case 1:
                            itemReadOnly = !item.DoesAncestorHaveThatCounter;
                            break;
                        case 2:
                            itemReadOnly = !item.DoesAncestorHaveThatCounter;
                            break;
                        case 3:
                            itemReadOnly = false;
                            break;
                        case 4:
                            itemReadOnly = false;
                            break;
                        case 5:
                            itemReadOnly = !item.DoesAncestorHaveThatCounter;
                            break;
                        case 6:
                            itemReadOnly = !item.DoesAncestorHaveThatCounter;
                            break;
                        case 7:
                            itemReadOnly = item.AreActualDischargesReadonly;
                            break;
                        case 8:
                            itemReadOnly = item.AreActualDischargesReadonly;
                            break;
                        default:
                            itemReadOnly = true;
                            break;
                    }
                }

                if (itemReadOnly)
                {
                    GridControlNavigationHelper.MoveFocusToNextCell(view, revertModifiers);
                }
            }
            while (itemReadOnly && skipCounter <= maxMoveToNextCellCount);

            // Marking the event handled keeps the grid from applying its own Tab move on top of
            // the moves made here.
            e.Handled = true;
        }

        /// <summary>
        /// The discharge edit_ trigger activated.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void DischargeEdit_TriggerActivated(object sender, DependencyPropertyChangedEventArgs e)
        {
            var dischargeEdit = sender as DischargeEdit;
            // Focus is taken only when the trigger value changes to true and the editor is not
            // read-only; a change to false or null is ignored.
            if ((e.NewValue as bool?) == true && dischargeEdit != null && !dischargeEdit.IsReadOnly)
            {
                dischargeEdit.Focus();
            }
        }
    }
}
