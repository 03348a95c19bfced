/*
 * Describes one dockable panel of the main window: its name, content, title, icon, dock style,
 * close and float flags, and its visibility and active state. When the content's DataContext is an
 * IUiElementInfoProvider, the title and icon are read live from it and its property changes are
 * relayed. Closing first resolves unsaved changes through a dialog, then hides the panel and asks
 * the main view model to close the control. It then disposes and releases the content and queues a
 * forced garbage collection and cache cleanup at idle priority.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Core.Components;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Extensions;

namespace Dalritor.Wpf.Controls
{
	public class MainWindowItemViewModel : ViewModelBase
    {
	    private bool _isVisible;
	    private bool _isActive;
		private string _name;
        private string _caption;
        private IUiElementInfoProvider _uiProvider;

        private readonly ImageSource _icon;

        /// <summary>
        /// New items start visible and active. Both public construction and derived classes pass
        /// through here to get the close command.
        /// </summary>
        protected MainWindowItemViewModel(MainWindowViewModel uiApplicationService)
        {
            UIApplicationServce = uiApplicationService;

            _isVisible = true;
            _isActive = true;

            CLoseCommand = new ActionCommand(DoClose);
        }

        public MainWindowItemViewModel(MainWindowViewModel uiApplicationService, string name, UIElement content, string title, DockStyle defaultDockStyle = DockStyle.Document, bool allowClose = true, bool allowFloat = true, ImageSource icon = null) : this(uiApplicationService)
        {
            _icon = icon;

            Name = name;
            Content = content;
            Title = title;
            DefaultDockStyle = defaultDockStyle;
            AllowClose = allowClose;
            AllowFloat = allowFloat;

            // A provider on the content's DataContext overrides the title and icon arguments.
            // After this, the Title and Icon getters read the provider directly instead of the
            // stored values.
            if ((content as FrameworkElement)?.DataContext is IUiElementInfoProvider)
            {
                _uiProvider = ((FrameworkElement) content).DataContext as IUiElementInfoProvider;
                Title = _uiProvider.Title;
                _icon = _uiProvider.Icon;
                _uiProvider.UiPropertyChanged += UiProvider_UiPropertyChanged;
            }
        }

        /// <summary>
        /// Relays the provider's property name unchanged, so bindings to the matching property of
        /// this item refresh.
        /// </summary>
        void UiProvider_UiPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        #region Свойства

        /// <summary>
        /// Сервис по работе с интерфейсом приложения
        /// </summary>
        public MainWindowViewModel UIApplicationServce { get; protected set; }

        /// <summary>
        /// Иконка
        /// </summary>
        public virtual ImageSource Icon  => _uiProvider == null ? _icon : _uiProvider.Icon;

        /// <summary>
        /// Видимость панели в интерфейсе
        /// </summary>
        public bool IsVisible
	    {
			get => _isVisible;
			set
			{
                // If this panel's content is, or contains, the main or current active control, the
                // active control is cleared on both the window and the view model before the value
                // changes. This happens on every assignment, including setting true.
                if ((UIApplicationServce.GetMainActiveControl() != null && Content.IsParentOfOrEqual(UIApplicationServce.GetMainActiveControl())) ||
                    (UIApplicationServce.GetCurrentActiveControl() != null && Content.IsParentOfOrEqual(UIApplicationServce.GetCurrentActiveControl()))
                )
                {
                    Application.Current.MainWindow?.SetDalritorActiveControl(null);
                    UIApplicationServce.SetDalritorActiveControl(null);
                }

				// Raises the change for IsActiveAndVisible too, since that property is derived
				// from this one.
				SetPropertyValue(ref _isVisible, value, nameof(IsVisible), nameof(IsActiveAndVisible));
			}
		}

        /// <summary>
        /// Признак активности элемента (вкладки)
        /// </summary>
        public bool IsActive
        {
			get => _isActive;
			// Also raises the change for IsActiveAndVisible, which depends on this value.
			set => SetPropertyValue(ref _isActive, value, nameof(IsActive), nameof(IsActiveAndVisible));
        }

	    /// <summary>
	    /// Получить признак активности и видимости
	    /// </summary>
	    public bool IsActiveAndVisible => IsActive && IsVisible;

	    /// <summary>
		/// Имя элемента (вкладки)
		/// </summary>
		public virtual string Name
        {
			get => _name;
            internal set => SetPropertyValue(ref _name, value, nameof(Name));
        }

	    /// <summary>
	    /// Заголовок
	    /// </summary>
	    public virtual string Title
        {
            // Without a provider, the stored caption is passed through
            // WpfControlsHelper.FixUnderlines; with one, the provider's title is returned as is.
            get { return _uiProvider == null ? WpfControlsHelper.FixUnderlines(_caption) : _uiProvider.Title; }
	        set { SetPropertyValue(ref _caption, value, nameof(Title)); }
	    }

        /// <summary>
        /// Закрепление
        /// </summary>
        public virtual DockStyle DefaultDockStyle { get; private set; }

        /// <summary>
        ///  Признак возможности закрытия вкладки
        /// </summary>
        public virtual bool AllowClose { get; private set; }

        /// <summary>
        /// Признак возможности отсоединения вкладки
        /// </summary>
        public virtual bool AllowFloat { get; private set; }

        /// <summary>
        /// Содержимое вкладки
        /// </summary>
        public virtual UIElement Content { get; private set; }

        /// <summary>
        /// Only document-style panels may be docked into the document group.
        /// </summary>
        public bool AllowDockToDocumentGroup => DefaultDockStyle == DockStyle.Document;

        #endregion

		#region Методы

        public virtual void RefreshContent()
        {
        }

	    public virtual void DisposeContent()
	    {
	    }

	    #endregion

		#region Свойства
		/// <summary>
		/// Получить контрол содержимого элемента
		/// </summary>
	    public object Control => Content is WindowsFormsHost ? ((WindowsFormsHost)Content).Child : Content;

	    #region Команды

        /// <summary>
        /// Get the Close command
        /// </summary>
        public ICommand CLoseCommand { get; }

        #endregion

        #endregion

        #region MyRegion

        /// <summary>
        /// The content itself takes precedence; otherwise its DataContext is used, and null means
        /// there are no changes to check.
        /// </summary>
        private IChangeableControl GetChangeableControl()
        {
            return Content as IChangeableControl ?? (Content as FrameworkElement)?.DataContext as IChangeableControl;
        }
        #endregion

        #region Реализация команд

        /// <summary>
        /// Реализация команды закрытия вкладки
        /// </summary>
        private void DoClose()
        {
            // When an inactive tab is closed, the currently active visible item is remembered and
            // this one becomes active for the duration of the close. The finally block reactivates
            // the remembered item whether the close completes or is cancelled.
            MainWindowItemViewModel newActiveWindow = null;

            if (!IsActive)
            {
                newActiveWindow = UIApplicationServce.Controls.FirstOrDefault(c => c.IsActiveAndVisible);
                IsActive = true;
            }

            try
            {
                // Проверка на наличие несохраненных изменений
                var changeableControl = GetChangeableControl();
                if (changeableControl != null)
                {
                    // Moving focus to the next element makes the focused editor lose focus, so
                    // bindings that update on lost focus push their pending value before IsChanged
                    // is read.
                    TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Next);
                    (Keyboard.FocusedElement as UIElement)?.MoveFocus(request);

                    if (changeableControl.IsChanged)
                    {
                        // Yes saves, and a failed save returns with the tab left open. No rejects
                        // the changes and continues closing. Any other answer returns without
                        // closing.
                        var result = UIApplicationServce.ShowMessageDialog(
                            $"У вас есть не сохраненные изменения {changeableControl.ChangebleObjectDisplayName}. Вы хотите сохранить изменения?",
                            "Предупреждение", ButtonsType.YesNoCancel, IconType.Warning); ;

                        // при нажатии на Да пытается сохраниться, если сохранение прошло успешно, то вкладка закрывается
                        if (result == DalritorDialogResult.Yes)
                        {
                            if (!changeableControl.SaveChanges())
                                return;
                        }
                        // при нажатии на Нет изменения откатываются, и закрывается вкладка
                        else if (result == DalritorDialogResult.No)
                        {
                            changeableControl.RejectChanges();
                        }
                        else
                            return;
                    }
                }

                // Hiding first runs the IsVisible setter, which clears the active control if it
                // lies inside this content.
                IsVisible = false;

                // Control has already unwrapped a WindowsFormsHost, so WinForms content reaches
                // the WinForms overload of CloseControl.
                if (Control is UIElement control)
                {
                    UIApplicationServce.CloseControl(control);
                }
                else if (Control is System.Windows.Forms.Control frmControl)
                {
                    UIApplicationServce.CloseControl(frmControl);
                }

                (Control as IDisposable)?.Dispose();

                // After _uiProvider is cleared, Title and Icon fall back to the stored caption and
                // icon.
                Content = null;
				_uiProvider = null;

                // собираем мусор, при сковыривании холдера активной ячейки из под бордера листа, он закрывался, но события не происходило и за вкладкой брался ресурс
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle, (Action)(() =>
                {
                    // Runs at ApplicationIdle priority, after pending UI work. A full forced
                    // collection and the finalizers complete before the entity cache drops its
                    // unused entries.
                    GC.Collect(GC.MaxGeneration, GCCollectionMode.Forced);
                    GC.WaitForPendingFinalizers();

                    UIApplicationServce.EntityCache.RemoveUnusedFromCache();
                }));
            }
            finally
            {
                // Restores the item that was active before a background tab was closed, on every
                // exit path including the early returns.
                if (newActiveWindow != null)
                {
                    newActiveWindow.IsActive = true;
                }
            }
        }

        #endregion
    }
}
