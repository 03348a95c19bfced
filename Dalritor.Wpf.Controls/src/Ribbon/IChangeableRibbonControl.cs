using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A control whose changes can be saved or rejected from the ribbon and on closing.
    /// </summary>
    public interface IChangeableRibbonControl
    {
        bool IsChanged { get; }

        bool CanSave { get; }

        RelayCommand SaveCommand { get; }

        /// <summary>
        /// Name of the changed object in the question whether to save it.
        /// </summary>
        string ChangebleObjectDisplayName { get; }

        /// <summary>
        /// Returns false when the changes could not be saved.
        /// </summary>
        bool SaveChanges();

        void RejectChanges();
    }
}
