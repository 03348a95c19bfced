using DevExpress.Mvvm;
using Dalritor.Core.Common.Collections;

namespace Dalritor.Wpf.Controls.Grid
{
    /// <summary>
    /// Список обновление которого можно блокировать, события об изменении об этом не знают
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class LockableObservableList<T> : ObservableList<T>, ILockable
    {
        /// <summary>
        /// IsLockUpdate
        /// </summary>
        public bool IsLockUpdate => IsUpdating;
        
        /// <summary>
        /// The explicit interface members route ILockable calls to the list's own update lock.
        /// </summary>
        void ILockable.BeginUpdate()
        {
            BeginUpdate();
        }

        void ILockable.EndUpdate()
        {
            EndUpdate();
        }
    } 
}
