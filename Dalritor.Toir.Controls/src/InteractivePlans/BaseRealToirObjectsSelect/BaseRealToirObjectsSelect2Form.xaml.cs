/*
 * Handles mouse input for a wizard page that moves objects between an excluded list and an
 * included list. Double-clicking the excluded list runs the view model's move-right command, and
 * double-clicking the included list runs move-left. Each command runs only when its CanExecute
 * allows it. Double-clicking a group box toggles its layout group's collapsed state.
 */
using System.Windows.Input;
using Dalritor.Toir.Controls.WizardHelper;
using DevExpress.Xpf.LayoutControl;

namespace Dalritor.Toir.Controls.InteractivePlans.BaseRealToirObjectsSelect
{
    /// <summary>
    /// Interaction logic for BaseRealToirObjectsSelect2Form.xaml
    /// </summary>
    public partial class BaseRealToirObjectsSelect2Form : WizardPageForm
    {
        public BaseRealToirObjectsSelect2Form(bool isFirstPage, bool isLastPage)
            : base(isFirstPage, isLastPage)
        {
            InitializeComponent();
        }

        #region Private Properties

        /// <summary>
        /// DataContext must hold this view model type, or the cast fails.
        /// </summary>
        internal BaseRealToirObjectsSelect2ViewModel ViewModel => (BaseRealToirObjectsSelect2ViewModel)DataContext;

        #endregion

        #region Event Handling

        private void ExcludedObjects_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var moveRightCommand = ViewModel.MoveRightCommand;
            if (moveRightCommand.CanExecute(null))
            {
                moveRightCommand.Execute(null);
            }
            // Marks the event handled even when the command could not run.
            e.Handled = true;
        }

        private void IncludedBaseRealToirObjects_OnMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var moveLeftCommand = ViewModel.MoveLeftCommand;
            if (moveLeftCommand.CanExecute(null))
            {
                moveLeftCommand.Execute(null);
            }
            e.Handled = true;
        }

        private void Group_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Skips clicks that a child element has already handled.
            if (!e.Handled)
            {
                // A ClickCount of two or more covers double and triple clicks. The GroupBox source
                // check keeps clicks inside the group's content from toggling it.
                if (e.ClickCount >= 2 && e.Source is GroupBox)
                {
                    (sender as LayoutGroup).IsCollapsed = !(sender as LayoutGroup).IsCollapsed;
                    e.Handled = true;
                }
            }
        }

        #endregion
    }
}
