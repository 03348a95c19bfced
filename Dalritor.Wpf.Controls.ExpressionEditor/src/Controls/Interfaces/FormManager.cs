/*
 * Shows WinForms forms, controls and common dialogs modally inside a WPF application. A bare
 * control is placed in a holder and shown through the main window view model, and its
 * DalritorDialogResult is mapped back to a WinForms DialogResult. A form gets the currently active
 * WPF window as its owner when one exists.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Components;
using Dalritor.Wpf.Controls;
using Dalritor.Wpf.Controls.FormManager;
using Application = System.Windows.Application;
using Window = System.Windows.Window;

namespace Dalritor.Wpf.Controls.Controls.Interfaces
{
    /// <summary>
    /// Класс, управляющий отображением окон WinForms и WPF.
    /// </summary>
    public class FormManager : IFormManager
    {
        private readonly MainWindowViewModel _uiApplicationService;

        #region Constructors

        public FormManager(MainWindowViewModel uiApplicationService)
        {
            _uiApplicationService = uiApplicationService;
        }

        #endregion

        #region Properties

        public object ActiveDialog
        {
            // Yields null when no WPF window is active, which ShowDialog(Form) treats as having no
            // owner.
            get { return Application.Current.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive); }
        }

        #endregion

        #region Methods
        public DialogResult ShowDialog(Control control, string title, ButtonsType buttonsType = ButtonsType.Ok,
            bool sizable = true, bool askOnCancel = false, bool topmost = false, string cancelMessage = null,
            System.Collections.Generic.Dictionary<string, Tuple<string, ICommand>> extendedButtons = null)
        {
            // The control becomes the child of the holder's Host, so the view model receives a
            // holder rather than the raw control.
            var holder = new Dalritor.ExpressionEditor.FormManager.WinFormControlHolder {Host = {Child = control}};

            DalritorDialogResult result = _uiApplicationService.ShowDialog(holder, title, buttonsType, sizable, askOnCancel,
                topmost, cancelMessage, extendedButtons);

            return result.ConvertToDialogResult();
        }

        public DialogResult ShowDialog(Form form)
        {
            var owner = ActiveDialog as Window;

            if (ActiveDialog == null)
            {
                return form.ShowDialog();
            }
            else if (owner != null)
            {
                // The owner is set before the modal call, because ShowDialog blocks until the form
                // closes.
                FormManagerHelper.SetOwner(form, owner);
                return form.ShowDialog();
            }
            else
            {
                throw new FormManagerException("Неизвестный тип окна");
            }
        }

        public DialogResult ShowDialog(CommonDialog form)
        {
            // Common dialogs are shown without looking up an owner, unlike forms.
            return form.ShowDialog();
        }
        #endregion
    }
}
