using System.Windows;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Module;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
    /// <summary>
    /// Команда для показа модели 
    /// </summary>
    public class PresenterAppCommand<T>: AppCommandBase where T: ISingletonView
    {      
        /// <summary>
        ///  Инициализация объекта <see cref="Dalritor.Wpf.Controls.DataStruct.Commands.PresenterAppCommand{T}"/>.
        /// </summary>
        /// <param name="uiApplicationService"> Сервис, через который выполняется связь со старовскими элементами приложения </param>
        /// <param name="presenter"> Задает модель, из которой будет запущен показ окна </param>
        /// <param name="commandDescription"> Описание команды </param>        
        public PresenterAppCommand(IUIApplicationService uiApplicationService, ISingletonViewCreator<T> presenter, CommandDescription commandDescription)
            :base(presenter.PresenterName,commandDescription)
        {
            UiApplicationService = uiApplicationService;
            Presenter = presenter;

            Command = new RelayCommand(
                () =>
                {
                    // Presenter is set in the constructor and never changed, so this check only
                    // matters when the constructor was given null.
                    if (Presenter == null)
                    {
                        return;
                    }

                    var name = Presenter.PresenterName;
                    // An already open panel is only shown and activated, so there is never a
                    // second instance of it.
                    if (UiApplicationService.IsControlShowed(name))
                    {
                        UiApplicationService.ShowControl(name);
                        UiApplicationService.ActivateControl(name);
                    }
                    else
                    {                        
                        // The cast gives null if the presenter does not return a UIElement, and
                        // that null is passed on to the show call.
                        var panel = Presenter.CreateModulePresenter() as UIElement;
                        // Document-style panels open as a tab; every other dock style opens in a
                        // dock area.
                        if (Presenter.DefaultDockStyle == Dalritor.Core.Components.DockStyle.Document)
                        {
                            UiApplicationService.ShowControlOnTab(name, panel, Presenter.PresenterCaption, true, Presenter.ToolBarCommand.Icon, true);
                        }
                        else
                        {
                            UiApplicationService.ShowControlOnDock(name, panel, Presenter.PresenterCaption, Presenter.DefaultDockStyle, true, true, true, true, Presenter.ToolBarCommand.Icon);
                        }
                        // Activation runs after either show call, so a newly opened panel always
                        // gets focus.
                        UiApplicationService.ActivateControl(name);
                    }
                });
        }

        /// <summary>
        /// Сервис, через который выполняется связь со старовскими элементами приложения 
        /// </summary>
        protected IUIApplicationService UiApplicationService { get;  }

        /// <summary>
        /// Модель, из которой будет вызвано отображение окна 
        /// </summary>
        protected ISingletonViewCreator<T> Presenter { get;  }

        /// <summary> Команда для показа модели
        /// </summary>
        public override RelayCommand Command { get; }

        /// <summary> 
        /// Флаг, означающий, открыто окно или нет  
        /// </summary>
        public bool IsChecked
        {
            // This is computed on every read and raises no change notification, so a binding will
            // not refresh when the panel is opened or closed.
            get { return UiApplicationService.IsControlShowed(Presenter.PresenterName); }
        }       

        /// <summary>
        /// Команда не зависит от контекста
        /// </summary>
        public override bool IsContextableCommand
        {
            // The command does not depend on the current selection, so it can run from any
            // context.
            get { return false; }
        }
    }
}
