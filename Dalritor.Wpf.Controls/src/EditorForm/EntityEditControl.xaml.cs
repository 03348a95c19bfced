/*
 * WPF user control that hands saving, rejecting, change tracking, refreshing and disposal to the
 * view model found in its DataContext. The view model is read again from DataContext on each
 * access, so no reference is cached and a new DataContext takes effect at once.
 */
using System;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.EditorForm
{
    public partial class EntityEditControl : UserControl, Ribbon.IChangeableRibbonControl, IRefreshableControl, IDisposable
    {
        public EntityEditControl()
        {
            InitializeComponent();
        }

        public bool ShowMainCategoryAsDefault { get; set; }

        /// <summary>
        /// Yields null when DataContext is absent or of another type. Most members below
        /// dereference it directly and so need such a view model; only SaveCommand and Dispose
        /// tolerate null.
        /// </summary>
        public EntityEditControlViewModel ViewModel
        {
            get
            {
                return DataContext as EntityEditControlViewModel;
            }
        }

        public bool SaveChanges()
        {
            return ViewModel.SaveChanges();
        }

        public void RejectChanges()
        {
            ViewModel.RejectChanges();
        }

        public bool IsChanged
        {
            get
            {
                return ViewModel.IsChanged;
            }
        }
        public bool CanSave
        {
            get
            {
                return ViewModel.CanSave;
            }
        }
        public Core.RelayCommand SaveCommand
        {
            get
            {
                // Returns null rather than throwing when no view model is set.
                return ViewModel?.SaveCommand;
            }
        }

        public string ChangebleObjectDisplayName
        {
            get
            {
                return ViewModel.ChangebleObjectDisplayName;
            }
        }
        /// <summary>
        /// Asks the currently focused element to move focus to the next element in tab order; if
        /// that element is not a UIElement, nothing happens.
        /// </summary>
        public void FixFocus()
        {
            TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
            (Keyboard.FocusedElement as UIElement)?.MoveFocus(request);
        }
        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            ViewModel.Refresh(refreshParent, refreshFromDb);
        }
        public void Refresh(IEnumerable<string> updatedProperties)
        {
            ViewModel.Refresh(updatedProperties);
        }
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return ViewModel.GetRefreshableEntities();
        }
        public Core.RelayCommand RefreshCommand
        {
            get
            {
                return ViewModel.RefreshCommand;
            }
        }
        /// <summary>
        /// The returned delegate reads ViewModel and its refresh action only when invoked, so it
        /// follows later DataContext changes and does nothing if the view model supplies no action.
        /// </summary>
        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return (refreshParent, refreshFromDb) =>
            {
                ViewModel.GetRefreshAction()?.Invoke(refreshParent, refreshFromDb);
            };
        }

        /// <summary>
        /// Disposes only the current view model, if any.
        /// </summary>
        public void Dispose()
        {
            ViewModel?.Dispose();
        }
    }
}
