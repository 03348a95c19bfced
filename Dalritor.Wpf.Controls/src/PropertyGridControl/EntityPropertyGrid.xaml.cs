/*
 * Dockable property panel that follows the application's current selection. It subscribes to
 * ICurrentDataService and, while visible, builds a PropertyGridViewModel for the selection when
 * that is exactly one loaded, non-new entity. Otherwise it clears the DataContext. Updates
 * arriving while the panel is hidden are ignored; when visibility changes, the handler reads the
 * current data again, so the panel catches up when it is shown. Refresh only refreshes the
 * existing view model.
 */
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Dalritor.Wpf.Controls.Core;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Windows.Controls;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.PropertyGridControl
{
    /// <summary>
    /// Interaction logic for EntityPropertyGrid.xaml
    /// </summary>
    [DataPresenterControl(10, "EntityPropertyGrid", "Modules_PropertiesCaption")]
    public partial class EntityPropertyGrid : UserControl, ISingletonView, IObserver<CurrentDataObject>, IRefreshableControl
    {
        private readonly ICurrentDataService _currentDataService;
        private readonly ISecurityService _securityService;
        private IDisposable _unsubscriber;

        private PropertyGridViewModel ViewModel => DataContext as PropertyGridViewModel;

        public EntityPropertyGrid(ICurrentDataService currentDataService, ISecurityService securityService)
        {
            _currentDataService = currentDataService;
            _securityService = securityService;

            // Starts with no view model, so the grid stays empty until a matching selection
            // arrives.
            DataContext = null;

            InitializeComponent();

            _unsubscriber = currentDataService.Subscribe(this);


            // The arguments are passed along, but Refresh ignores both of them and only refreshes
            // the current view model.
            RefreshCommand = new RelayCommand(() => Refresh(false, RefreshFormDb.Yes), null);
        }

        /// <summary>
        /// Appends the view model's string form to the caption when there is one.
        /// </summary>
        public string PresenterCaption => "Окно свойств" + (DataContext == null ? "" : $" - {DataContext}");

        #region IObserver<CurrentDataObject>

        public void OnNext(CurrentDataObject value)
        {
            if (!IsVisible)
                return;

            if (value == null)
                return;

            var selectedItem = value.GetOnlyOneLoadedEntity();
            if(selectedItem != null && !selectedItem.IsNew)
            {
                // Setting null first makes the bindings let go of the old view model before the
                // new one is attached.
                DataContext = null;
                DataContext = new PropertyGridViewModel(selectedItem, _securityService, true);
            }
            else
            {
                DataContext = null;
            }
        }

        public void OnError(Exception error)
        {
        }

        /// <summary>
        /// Disposing and clearing the subscription here leaves Dispose with nothing to do later,
        /// because of its null check.
        /// </summary>
        public void OnCompleted()
        {
            _unsubscriber.Dispose();
            _unsubscriber = null;
        }
        #endregion

        public void Dispose()
        {
            _unsubscriber?.Dispose();
        }

        public void Refresh(bool refreshParent = true, RefreshFormDb refreshFromDb = RefreshFormDb.No)
        {
            ViewModel?.Refresh();
        }

        /// <summary>
        /// Returns an empty array, so there are never any entities to refresh.
        /// </summary>
        public IEnumerable<IEntity> GetRefreshableEntities()
        {
            return new IEntity[] {};
        }

        public RelayCommand RefreshCommand { get; }

        public Action<bool, RefreshFormDb> GetRefreshAction()
        {
            return (refreshParent, refreshFromDb) => Refresh(refreshParent, refreshFromDb);
        }

        /// <summary>
        /// Runs on both show and hide; when the panel is hidden, OnNext returns at once.
        /// </summary>
        private void EntityPropertyGrid_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            var currentData = _currentDataService.GetCurrentData();
            OnNext(currentData);
        }
    }
}
