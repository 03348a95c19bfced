/*
 * Hosts a modal dialog whose ribbon shows commands from the dialog content and, later, from
 * whichever control becomes active in the application. On load, the pages of the content's ribbon
 * page category move into a new default category on this ribbon, and the window subscribes weakly
 * to active-control changes. ReceiveWeakEvent sends those changes to a handler that swaps a single
 * extra category in and out, tracked in _category. On closing, a Cancel result must be confirmed
 * by the view model before the subscription is removed and the view model's close action runs.
 */
namespace Dalritor.Wpf.Controls.ModalDialog
{
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Dalritor.Core.Extensions;
    using DevExpress.Xpf.Bars;
    using DevExpress.Xpf.Ribbon;
    using EditorForm;
    using Ribbon;
    using ContentControl = System.Windows.Controls.ContentControl;

    /// <summary>
    /// Повторяющее дизайн <see cref="WpfModalDialog"/>, но с Ribbon.
    /// </summary>
    public partial class WpfRibbonModalDialog : IWeakEventListener, IModalDialog
    {
        /// <summary>
        /// Категория.
        /// </summary>
        private RibbonPageCategory _category;

        /// <summary>
        /// Конструктор.
        /// </summary>
        public WpfRibbonModalDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when the DataContext is not a WpfModalDialogViewModel; every handler here
        /// reads the view model through this method.
        /// </summary>
        public WpfModalDialogViewModel GetViewModel()
        {
            return DataContext as WpfModalDialogViewModel;
        }

        private void WpfModalDialog_OnLoaded(object sender, RoutedEventArgs e)
        {
            var viewModel = GetViewModel();

            RibbonPageCategory category = null;
            // Only content implementing ICommandsProviderControl can supply a category; other
            // content leaves the ribbon as it is.
            if (viewModel.Content is ICommandsProviderControl)
            {
                category = (viewModel.Content as ICommandsProviderControl).GetRibbonPageCategory();
            }

            if (category != null)
            {
                viewModel.RibbonContext.Clear();
                //скрыть все вкладки у категории
                var pages = category.Pages.ToList();
                // The pages are copied to a list first, because emptying the category hides its
                // own tabs and the list is what gets moved below.
                category.Pages.Clear();
                //создать новую категорию по умолчанию
                var newDefaultPageCategory = new RibbonDefaultPageCategory
                {
                    DataContext = category.DataContext,
                };
                // The new category shares the source category's DataContext, so bindings on the
                // moved pages resolve against the same object.
                Ribbon.Categories.Add(newDefaultPageCategory);

                //переместить страницы во вновь созданную категорию по умолчанию, что бы они отображались
                newDefaultPageCategory.Pages.AddRange(pages);
                // Both flags become true only when at least one page was moved; a category with no
                // pages keeps the ribbon hidden.
                viewModel.ShowRibbon = viewModel.RibbonContextIsLoaded = pages.Any();
            }

            // Notifications arrive through ReceiveWeakEvent; the listener is removed again in
            // WpfModalDialog_OnClosing.
            DalritorActiveControlChangedEventManager.AddListener(viewModel.UiApplicationService, this);
            //навигация по компонентам формы
            var traversalRequest = new TraversalRequest(System.Windows.Input.FocusNavigationDirection.Next);
            // Moves keyboard focus into the content when the dialog opens; null content is
            // skipped.
            viewModel.Content?.MoveFocus(traversalRequest);
        }

        /// <summary>
        /// Обработчик события слабой подписки <see cref="DalritorActiveControlChangedEventManager"/>.
        /// </summary>
        private void UiApplicationService_DalritorActiveControlChanged()
        {
            var viewModel = GetViewModel();
            
            var control = viewModel.UiApplicationService.GetCurrentActiveControl();
            if (control == null)
            {
                //никаких контролов не активно в приложении
                return;
            }
            // The service is shared by all windows, so only events that occur while this window is
            // the active one are handled.
            var currentAppWindow = Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive);
            if (!Equals(this, currentAppWindow))
            {
                //проигнорировать событие, если оно пришло для другого окна
                return;
            }
            // The dialog's own content already has its pages in the default category added on
            // load, so no extra category is needed.
            if (viewModel.Content == control)
            {
                //активный контрол в этой форме
                //форма уже отображена
                return;
            }

            var category = (control as ICommandsProviderControl)?.GetRibbonPageCategory();
            // The same reference means nothing to change; this also covers the case where both are
            // null.
            if (category == _category)
            {
                //категория не изменилась
                return;
            }

            // The previous category is removed before a new one is added, so at most one extra
            // category is on the ribbon at a time.
            if (_category != null)
            {
                Ribbon.Categories.Remove(_category);
                _category = null;
            }
            if (category == null)
            {
                //изменять нечего
                return;
            }

            _category = category;
            // Unlike the load handler, the category itself is added here, without moving its pages
            // into a default category.
            Ribbon.Categories.Add(category);
        }

        private void WpfModalDialog_OnClosing(object sender, CancelEventArgs e)
        {
            var viewModel = GetViewModel();
            
            // Only a Cancel result asks the view model; when OnCancel returns false the window
            // stays open and the cleanup below is skipped.
            if (viewModel != null && viewModel.DalritorDialogResult == Dalritor.Core.Components.DalritorDialogResult.Cancel)
            {
                //окно не закрывается, если отмена не подтверждена
                if (!viewModel.OnCancel())
                {
                    e.Cancel = true;
                    return;
                }
            }

            if (viewModel != null)
            {
                DalritorActiveControlChangedEventManager.RemoveListener(viewModel.UiApplicationService, this);

                //вызвать действие, срабатываемое после закрытия окна
                viewModel.OnClose();
            }

        }

        /// <summary>
        /// Refreshes the split button's sub-commands just before its list opens; a sender whose
        /// DataContext is not a RibbonBarItemViewModel does nothing.
        /// </summary>
        private void SplitButtonItemTemplate_OnOpening(object sender, CancelEventArgs e)
        {
            ((sender as FrameworkElement)?.DataContext as RibbonBarItemViewModel)?.RefreshSubCommands();
        }

        /// <summary>
        /// Returns true only for events from DalritorActiveControlChangedEventManager, marking them
        /// handled; any other manager gets false.
        /// </summary>
        public bool ReceiveWeakEvent(System.Type managerType, object sender, System.EventArgs e)
        {
            if (managerType == typeof (DalritorActiveControlChangedEventManager))
            {
                UiApplicationService_DalritorActiveControlChanged();
                return true;
            }

            return false;
        }
    }
}
