/*
 * Keeps track of the notification in the grid's current row and shows it when asked. The grid
 * reports row changes through GridViewModelOnCurrentChanged, which sets CurrentMessage. The
 * CurrentMessage setter re-checks the view command, so the command is enabled only while a message
 * is selected. Viewing a message first marks it read through the repository and then opens a
 * dialog with its body and subject.
 */
using System;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Grid;

namespace Dalritor.Notifications.Controls.NotificationMessagesList
{
    /// <summary>
    /// Модель формы списка уведомлений: текущее уведомление и его просмотр.
    /// </summary>
    public class NotificationMessageListFormViewModel : ViewModelBase
    {
        private readonly INotificationMessageRepository _notificationMessageRepository;
        private readonly IUIApplicationService _uiApplicationService;
        private NotificationMessage _currentMessage;

        public NotificationMessageListFormViewModel(INotificationMessageRepository notificationMessageRepository,
            IUIApplicationService uiApplicationService)
        {
            _notificationMessageRepository = notificationMessageRepository;
            _uiApplicationService = uiApplicationService;
            // RelayCommand re-runs this predicate only when OnCanExecuteChanged is raised, which
            // the CurrentMessage setter does.
            ViewMessageCommand = new RelayCommand(ViewMessage, () => CurrentMessage != null);
        }

        public RelayCommand ViewMessageCommand { get; }

        public NotificationMessage CurrentMessage
        {
            get => _currentMessage;
            set
            {
                SetPropertyValue(ref _currentMessage, value);
                ViewMessageCommand.OnCanExecuteChanged();
            }
        }

        /// <summary>
        /// The grid's current row holds the message.
        /// </summary>
        public void GridViewModelOnCurrentChanged(object sender, EventArgs e)
        {
            // If the sender is not a grid, the row is not an EntityViewModel, or its entity is
            // another type, the chain yields null and clears the selection.
            CurrentMessage = ((sender as DataControlBase)?.CurrentItem as EntityViewModel)?.Entity as NotificationMessage;
        }

        private void ViewMessage()
        {
            // The double click runs the command without asking CanExecute.
            var message = CurrentMessage;
            if (message == null)
            {
                return;
            }

            // A message that has been shown counts as read.
            _notificationMessageRepository.MarkNotification(message, true);
            // The mark comes first, so an exception while saving means the dialog is not shown.
            _uiApplicationService.ShowMessageDialog(message.BodyString, message.Subject, ButtonsType.Ok);
        }
    }
}
