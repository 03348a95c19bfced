using System;
using System.Collections.Generic;
using System.Windows;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Wpf.Controls.EditorForm;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
    /// <summary>
    /// Сервис, содержащий информацию об активном объекте
    /// </summary>
    public interface ICurrentDataService: IObservable<CurrentDataObject>, IDisposable
    {
        /// <summary>
        /// Возвращает информацию об активном объекте 
        /// </summary>
        CurrentDataObject GetCurrentData();
        
        /// <summary>
        /// Очищает данные сервиса <see cref="CurrentDataService"/> 
        /// </summary>
        void ClearCurrentData();
    }

    /// <summary>
    /// Сервис, содержащий информацию об активном объекте
    /// </summary>
    public sealed class CurrentDataService : ICurrentDataService, IObservable<CurrentDataObject>, IWeakEventListener
    {
        /// <summary>
        /// Инициализация объекта <see cref="CurrentDataService"/>.
        /// </summary>
        /// <param name="uiApplicationService">Сервис взаимодействия со Dalritor-овскими элементами интерфейса пользователя </param>
        public CurrentDataService(IUIApplicationService uiApplicationService)
        {
            this._uiApplicationService = uiApplicationService;
            this._observers = new List<IObserver<CurrentDataObject>>();
            // The listener is weak, so this subscription does not keep the service alive; Dispose
            // does not remove it.
            DalritorActiveControlChangedEventManager.AddListener(uiApplicationService, this);
        }

        private void UiApplicationService_ActiveControlChanges()
        {
            ICurrentDataProvider currentDataProvider = ((this._uiApplicationService.GetMainActiveControl() as FrameworkElement)?.DataContext) as ICurrentDataProvider;
            // Nothing happens when the active control changes but keeps the same provider, so no
            // duplicate notification is sent.
            if (ReferenceEquals(this._currentDataProvider, currentDataProvider))
            {
                return;
            }

            if (this._currentDataProvider != null)
            {
                // The old provider is unsubscribed first, so events from a control that is no
                // longer active are never handled.
                this._currentDataProvider.CurrentDataChanged -= this.CurrentDataProviderCurrentDataChanged;
            }
            this._currentDataProvider = currentDataProvider;

            if (currentDataProvider == null)
            {
                // A control with no provider clears the current data, and observers receive null.
                this.ClearCurrentData();
            }
            else
            {                
                this._currentDataProvider.CurrentDataChanged += this.CurrentDataProviderCurrentDataChanged;
                // The provider's current value is sent at once, without waiting for its next
                // change event.
                this.SetCurrentData(this._currentDataProvider.GetCurrentDataObject());
            }
        }

        private void CurrentDataProviderCurrentDataChanged()
        {            
            this.SetCurrentData(this._currentDataProvider.GetCurrentDataObject());
        }

        /// <summary>
        /// Возвращает информацию об активном объекте 
        /// </summary>
        public CurrentDataObject GetCurrentData()
        {
            return this._currentData;
        }

        /// <summary>
        /// Очищает данные сервиса <see cref="CurrentDataService"/> 
        /// </summary>
        public void ClearCurrentData()
        {
            this.SetCurrentData(null);
        }

        private void SetCurrentData(CurrentDataObject currentDataObject)
        {
            // The field is set before observers are notified, so GetCurrentData inside OnNext
            // already returns the new value.
            this._currentData = currentDataObject;
            // Observers are notified before the UI service; a copy of the list is enumerated, so an
            // observer may subscribe or unsubscribe during OnNext.
            foreach (var observer in this._observers.ToArray())
            {
                observer.OnNext(currentDataObject);
            }
            this._uiApplicationService.SetCurrentDataObject(currentDataObject);
        }

        /// <summary>
        /// Высвобождение объекта
        /// </summary>
        public void Dispose()
        {
            // Only the stored value is dropped; observers and the provider subscription stay in
            // place.
            this._currentData = null;
        }
    
        /// <summary>
        /// Подписка наблюдателя на изменение активного объекта
        /// </summary>
        public IDisposable Subscribe(IObserver<CurrentDataObject> observer)
        {
            // A second subscription of the same observer is not added, yet each call still returns
            // its own unsubscriber.
            if (!this._observers.Contains(observer))
            {
                this._observers.Add(observer);
            }
            return new Unsubscriber<CurrentDataObject>(this._observers, observer);
        }
                           
        /// <summary>
        /// Обработка слабого события смены активного элемента
        /// </summary>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
        {
            if (managerType == typeof(DalritorActiveControlChangedEventManager))
            {
                this.UiApplicationService_ActiveControlChanges();
                return true;
            }
            return false;
        }

        private readonly IUIApplicationService _uiApplicationService;

        private CurrentDataObject _currentData;

        private ICurrentDataProvider _currentDataProvider;
        private readonly List<IObserver<CurrentDataObject>> _observers;
    }
}
