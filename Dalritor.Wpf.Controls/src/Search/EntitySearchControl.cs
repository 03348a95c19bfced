/*
 * Hosts a search grid and passes refresh work to the EntitySearchControlViewModel held in its
 * DataContext. When the control's DataContext changes, it moves its PropertyChanged subscription
 * from the old view model to the new one. When the grid's DataContext changes, it copies the
 * selected entity type and list view from the view model into the grid. Double-clicking a layout
 * group collapses or expands it. The IRefreshableControl members do nothing or return null when
 * the DataContext is not that view model type.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Wpf.Controls.Search
{
    /// <summary>
    /// Interaction logic for EntitySearchControl.xaml
    /// </summary>
    public partial class EntitySearchControl : IRefreshableControl
    {
        public EntitySearchControl()
        {
            InitializeComponent();
            EntitiesGrid.MainEntitiesGridControl.GridCaption = "Поиск";
        }
        
        #region IRefreshableControl Members

        /// <summary>
        /// Null when the DataContext is missing or of another type, which is why the members below
        /// use null-conditional access.
        /// </summary>
        public EntitySearchControlViewModel ViewModel => DataContext as EntitySearchControlViewModel;

        private void EntitiesGrid_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Reads through ViewModel without a null check, so the view model and its selected
            // entity type and list view form must already be set when the grid's DataContext
            // changes.
            EntitiesGrid.MainEntitiesGridControl.EntityType = ViewModel.SelectedEntityType.Type;
            EntitiesGrid.MainEntitiesGridControl.CurrentListView = ViewModel.SelectedListViewForm.View;
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.EntitiesGridViewModel):
                    break;
            }
        }

        private void EntitySearchControl_OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing from the replaced view model stops it from calling back into this
            // control.
            if (e.OldValue != null)
            {
                var oldViewModel = e.OldValue as EntitySearchControlViewModel;
                if (oldViewModel != null)
                    oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
            }
            var viewModel = ViewModel;
            if (viewModel != null)
                viewModel.PropertyChanged += ViewModel_PropertyChanged;
        }

        private void EntitySearchControl_OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        #endregion

        private void UIElement_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // An unhandled double click (ClickCount of 2 or more) toggles the group. Marking it
            // handled stops an enclosing group from toggling on the same click.
            if (!e.Handled)
            {
                if (e.ClickCount >= 2)
                {
                    ((LayoutGroup)sender).IsCollapsed = !((LayoutGroup)sender).IsCollapsed;
                    e.Handled = true;
                }
            }
        }

        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            ViewModel?.Refresh(refreshParent, refreshFromDb);
        }

        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return ViewModel?.GetRefreshableEntities();
        }

        #region IRefreshableControl

        public Dalritor.Wpf.Controls.Core.RelayCommand RefreshCommand =>
            ViewModel?.RefreshCommand;

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return ViewModel?.GetRefreshAction();
        }
        #endregion
    }
}
