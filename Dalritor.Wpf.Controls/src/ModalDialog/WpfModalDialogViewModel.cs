/*
 * Backs a WPF modal dialog: it builds the footer buttons from a ButtonsType value plus optional
 * extra buttons, hosts a content element and reports which button closed the dialog through
 * DialogResult and DalritorDialogResult. Button clicks go through DoButtonCommand, which first
 * asks OnCancel for cancel buttons, then saves through the content's IChangeableControl for save
 * buttons, and only then sets the results. When the content is an IChangeableRibbonControl, the
 * ribbon is shown and RefreshRibbonContext fills it lazily from the contextable app commands on
 * first focus. Title and Icon come from an IUiElementInfoProvider data context when there is one,
 * otherwise from the stored values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Ribbon;
using System.Windows.Media;
using System.ComponentModel;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Core.Components;
using Dalritor.Core.Extensions;
using Dalritor.Core.Common.Commands;

namespace Dalritor.Wpf.Controls.ModalDialog
{
    /// <summary>
    /// Binds a modal window's title, icon, content, buttons and optional ribbon, and records the
    /// closing result in two forms: a nullable bool for the window and a DalritorDialogResult
    /// naming the pressed button.
    /// </summary>
    public class WpfModalDialogViewModel : ViewModelBase
    {
        /// <summary>
        /// Source of the commands for the ribbon; may be null, in which case RefreshRibbonContext
        /// leaves the ribbon empty.
        /// </summary>
        private readonly IAppCommandProvider _appCommandService;
        private readonly RelayCommand _buttonCommand;
        private readonly RelayCommand _applyButtonCommand;
        private string _title;
        private bool? _dialogResult;
        /// <summary>
        /// When true, OnCancel shows one more Yes/No confirmation before allowing a cancel, even if
        /// nothing was changed.
        /// </summary>
        private readonly bool _askOnCancel;
        /// <summary>
        /// Custom prompt text that replaces the built-in text in both OnCancel confirmations.
        /// </summary>
        private readonly string _cancelMessage;
        private UIElement _content;
        private bool _showRibbon;
        private ImageSource _icon;
        /// <summary>
        /// Set by the Content setter when the content's DataContext is an IUiElementInfoProvider;
        /// while set, its non-null Title and Icon take priority over the stored ones.
        /// </summary>
        private IUiElementInfoProvider _uiProvider;

        private readonly Action _onCloseAction;
        /// <summary>
        /// Command of the first button flagged as default, taken once in the constructor; null when
        /// no button has the flag.
        /// </summary>
        private readonly ICommand _defaultCommand;
        /// <summary>
        /// Command of the first button flagged as cancel, taken once in the constructor; null when
        /// no button has the flag.
        /// </summary>
        private readonly ICommand _cancelCommand;

        public IUIApplicationService UiApplicationService { get; }

        public ButtonsType ButtonsType { get; }
        /// <summary>
        /// Starts as Unknown and changes only in DoButtonCommand, for a button whose result is not
        /// Unknown, or in OnCancel for the Close layout, where it becomes OK.
        /// </summary>
        public DalritorDialogResult DalritorDialogResult { get; private set; } = DalritorDialogResult.Unknown;

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="uiApplicationService"></param>
        /// <param name="appCommandService"></param>
        /// <param name="buttonsType">Отображаемые кнопки</param>
        /// <param name="askOnCancel">Спрашивать при закрытии окна</param>
        /// <param name="cancelMessage">Сообщение при закрытии окна в случае, если askOnCancel=true</param>
        /// <param name="extendedButtons">Расширенный набор кнопок</param>
        public WpfModalDialogViewModel(
            IUIApplicationService uiApplicationService,
            IAppCommandProvider appCommandService, ButtonsType buttonsType, bool askOnCancel, string cancelMessage = null,
            Dictionary<string, Tuple<string, Dalritor.Core.Common.Commands.Interfaces.ICommand>> extendedButtons = null,
            Action onCloseAction = null)
        {
            this.UiApplicationService = uiApplicationService;
            _appCommandService = appCommandService;
            ButtonsType = buttonsType;

            // Every built-in button except Apply shares this one command and passes its own
            // ButtonViewModel as the parameter, so the handler can tell the buttons apart.
            _buttonCommand = new RelayCommand(DoButtonCommand);
            _applyButtonCommand = new RelayCommand(DoApplyButtonCommand);

            Buttons = new ObservableCollection<ButtonViewModel>();
            // The standard buttons are added before the extended ones, so the default and cancel
            // lookups below find a built-in button first.
            Buttons.AddRange(GetButtonsViewModels(buttonsType));
            if (extendedButtons != null)
            {
                Buttons.AddRange(GetButtonsViewModels(extendedButtons));
            }
            // Read after all buttons are added and never updated, so buttons added to Buttons
            // later are not considered.
            _defaultCommand = Buttons.FirstOrDefault(button => button.IsDefault)?.Command;
            _cancelCommand = Buttons.FirstOrDefault(button => button.IsCancel)?.Command;

            _askOnCancel = askOnCancel;
            _cancelMessage = cancelMessage;
            _onCloseAction = onCloseAction;

            RibbonContext = new RibbonViewModel(null);
        }

        public ICommand DefaultCommand { get { return _defaultCommand; } }

        public ICommand CancelCommand { get { return _cancelCommand; } }

        public bool ShowRibbon
        {
            get { return _showRibbon; }
            set { SetPropertyValue(ref _showRibbon, value, () => ShowRibbon); }
        }

        /// <summary>
        /// Set by RefreshRibbonContext; the GotFocus handler wired in Content checks it so the
        /// ribbon is built only once.
        /// </summary>
        public bool RibbonContextIsLoaded { get; set; }
        /// <summary>
        /// Rebuilds the ribbon: it clears it, keeps only the commands marked as contextable, adds
        /// the default category when at least one remains, builds pages, groups and items from
        /// those commands, then orders the ribbon. With no command service, or no contextable
        /// commands, the ribbon ends up empty but is still ordered and marked as loaded.
        /// </summary>
        public void RefreshRibbonContext()
        {
            RibbonContext.Clear();
            if (_appCommandService != null)
            {
                IAppCommand[] allCommands = _appCommandService.GetCommands().Where(c => c.IsContextableCommand).ToArray();
                if (allCommands.Any())
                {
                    RibbonContext.Categories.Add(RibbonContext.DefaultCategory);
                    InternalRefreshRibbonContext(allCommands);
                }
            }
            RibbonContext.Order();
            RibbonContextIsLoaded = true;
        }

        public void OnClose()
        {
            _onCloseAction?.Invoke();
        }

        /// <summary>
        /// Works in three passes over the same commands: pages first, then groups inside each page,
        /// then the command items. Items need the groups to exist, because the page placement in
        /// InternalAddCommandViewModels looks up its group with Single.
        /// </summary>
        private void InternalRefreshRibbonContext(IAppCommand[] commands)
        {
            // Only commands whose placement flags include Page make pages; grouping by Place.Page
            // gives one PageModel for each distinct page key.
            foreach (var page in commands
                .Where(app => (app.Place.Place & RibbonPlace.Page) == RibbonPlace.Page)
                .GroupBy(cmd => cmd.Place.Page, (key, grouping) => new PageModel { Name = key.Name, Caption = key.Caption, OrderNum = key.Order }))
            {
                RibbonContext.DefaultCategory.Pages.AddDistinct(page);
            }

            foreach (var ribbonPageModel in RibbonContext.DefaultCategory.Pages)
            {
                // For each page, the commands placed on that page (matched by page name) are
                // grouped by category, and each category becomes one group on that page.
                foreach (var group in commands
                    .Where(app => (app.Place.Place & RibbonPlace.Page) == RibbonPlace.Page && app.Place.Page.Name == ribbonPageModel.Name)
                    .GroupBy(cmd => cmd.Place.Category, (key, grouping) => new PageGroupModel { Name = key.Name, Caption = key.Caption, OrderNum = key.Order }))
                {
                    ribbonPageModel.Groups.AddDistinct(group);
                }
            }

            foreach (var cmd in commands)
            {
                InternalAddCommandViewModels(cmd);
            }
        }

        /// <summary>
        /// Placement is a set of flags, so one command can appear in the header, the menu, a page
        /// group and the quick links together; each set flag adds a separate item view model.
        /// </summary>
        private void InternalAddCommandViewModels(IAppCommand cmd)
        {
            if ((cmd.Place.Place & RibbonPlace.Header) == RibbonPlace.Header)
                AddCommandViewModel(cmd, RibbonContext.HeaderItems);

            if ((cmd.Place.Place & RibbonPlace.Menu) == RibbonPlace.Menu)
                AddCommandViewModel(cmd, RibbonContext.MenuItems);

            if ((cmd.Place.Place & RibbonPlace.Page) == RibbonPlace.Page)
            {
                // Single requires exactly one group with the command's category name across the
                // pages that have the command's page name; zero or several matches throw
                // InvalidOperationException.
                var group = RibbonContext.DefaultCategory.Pages
                    .Where(page => page.Name == cmd.Place.Page.Name)
                    .SelectMany(page => page.Groups)
                    .Single(group => group.Name == cmd.Place.Category.Name);

                AddCommandViewModel(cmd, group.Commands);
            }


            if ((cmd.Place.Place & RibbonPlace.Toolbar) == RibbonPlace.Toolbar)
                AddCommandViewModel(cmd, RibbonContext.QuickLinks);
        }

        /// <summary>
        /// Adds the command to the given list. When the command has path items, it is nested under
        /// a popup-menu item whose caption matches the path part: an existing item from the list or
        /// any of its descendants is reused, or a new one is created and added to the list.
        /// Example: two commands with the path part "Export" in the same group give one popup item
        /// holding both commands as sub-commands.
        /// </summary>
        private void AddCommandViewModel(IAppCommand command, IList<RibbonBarItemViewModel> parentViewModels)
        {
            if (command.Place.Path.PathItems != null)
            {
                // Searches the top-level items and all their descendants, so a popup parent
                // created earlier at any depth is found again.
                List<RibbonBarItemViewModel> ribbonItems = parentViewModels.Concat(parentViewModels.SelectMany(cmd => cmd.GetAllChildren())).ToList();
                int i = 0;
                // The lookup compares captions after FixUnderlines has been applied to the path
                // part.
                string caption = WpfControlsHelper.FixUnderlines(command.Place.Path.PathItems.PathPart);
                RibbonBarItemViewModel parentViewModel = ribbonItems.FirstOrDefault(cmd => cmd.Caption == caption);
                if (parentViewModel == null)
                {
                    // The new popup parent copies the command's category, page, order and
                    // placement flags but has no path of its own, so it is not nested again.
                    CommandPath cp = new CommandPath(null, command.Place.Category, command.Place.Page, command.Place.Order);
                    parentViewModel = new RibbonBarItemViewModel(
                        new CommonAppCommand(
                            String.Empty,
                            WpfControlsHelper.FixCommandName(command.Place.Path.PathItems.PathPart),
                            command.Place.Path.PathItems.PathPart,
                            command.Place.Path.PathItems.Icon,
                            command.Place.Path.PathItems.LargeIcon,
                            new AppCommandPlace(cp, command.Place.Place),
                            ToolBarItemType.PopupMenu,
                            null),
                            false);

                    if (i == 0)
                    {
                        parentViewModels.Add(parentViewModel);
                    }
                    ribbonItems.Add(parentViewModel);
                }

                // Whether found or just created, the parent receives a new item view model
                // wrapping the command.
                parentViewModel.AddSubCommand(CreateCommandViewModel(command));
            }
            else
            {
                // Without path items, the command becomes a direct entry of the list.
                parentViewModels.Add(CreateCommandViewModel(command));
            }
        }


        private RibbonBarItemViewModel CreateCommandViewModel(IAppCommand model)
        {
            return new RibbonBarItemViewModel(model, false);
        }

        public RibbonViewModel RibbonContext { get; }

        /// <summary>
        /// Provider title wins when it is non-null. Otherwise "*" is put before the stored title
        /// while the content reports changes. Example: stored title "Order" with IsChanged true
        /// gives "*Order", and with no changeable content it gives "Order".
        /// </summary>
        public string Title
        {
            get
            {
                return _uiProvider?.Title
                    ?? (GetChangeableControl()?.IsChanged ?? false ? "*" : string.Empty) + _title;
            }
            set { SetPropertyValue(ref _title, value, () => Title); }
        }

        public ImageSource Icon
        {
            get { return _uiProvider?.Icon ?? _icon; }
            set { SetPropertyValue(ref _icon, value, () => Icon); }
        }

        /// <summary>
        /// Returns the element that should get focus when the dialog opens: the element named by an
        /// IFocusableControl content, or the content itself when that element is null or the
        /// content is not focusable.
        /// </summary>
        public UIElement FocusedElement
        {
            get
            {
                UIElement result = Content;
                if (Content is Core.IFocusableControl)
                {
                    UIElement element = ((Core.IFocusableControl)Content).GetFirstFocusedElement;
                    if (element != null)
                        result = element;
                }
                return result;
            }
        }
        public UIElement Content
        {
            get { return _content; }
            // Besides storing the element, the setter wires the dialog to it: a changeable ribbon
            // control turns the ribbon on and keeps the save buttons and the title's change marker
            // in step with it, and an IUiElementInfoProvider data context takes over title and
            // icon.
            set
            {
                SetPropertyValue(ref _content, value, () => Content);
                var changeableControl = value as IChangeableRibbonControl;
                if (changeableControl != null)
                {
                    ShowRibbon = true;
                    // On each change of the save command's ability to run, every save-causing
                    // button is enabled or disabled to match CanSave, and Title is raised again so
                    // the "*" marker follows IsChanged.
                    changeableControl.SaveCommand.CanExecuteChanged += (sender, args) =>
                    {
                        foreach (var button in Buttons.Where(b => b.CausesSave))
                            button.IsEnabled = changeableControl.CanSave;
                        OnPropertyChanged(() => this.Title);
                    };
                }
                var fe = value as FrameworkElement;
                if (fe != null)
                {
                    // Controls that also implement ICommandsProviderControl are left out, so their
                    // first focus does not build the ribbon from the app commands.
                    if (changeableControl != null && !(value is ICommandsProviderControl))
                        fe.GotFocus += (sender, e) =>
                        {
                            if (!RibbonContextIsLoaded && ShowRibbon)
                                RefreshRibbonContext();
                        };
                    if (fe.DataContext is IUiElementInfoProvider)
                    {
                        // Only the data context present when Content is set is checked; a
                        // DataContext assigned later is not picked up here.
                        _uiProvider = (IUiElementInfoProvider)fe.DataContext;
                        _uiProvider.UiPropertyChanged += UiProvider_UiPropertyChanged;
                        // Raised right away because Title and Icon now come from the provider, and
                        // bindings would otherwise keep the old values.
                        OnPropertyChanged(() => Title);
                        OnPropertyChanged(() => Icon);
                    }
                }
            }
        }

        /// <summary>
        /// Relays the provider's property name unchanged as this view model's own change
        /// notification, so a provider change of Title or Icon refreshes the bound dialog values.
        /// </summary>
        private void UiProvider_UiPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }

        public bool? DialogResult
        {
            get { return _dialogResult; }
            set { SetPropertyValue(ref _dialogResult, value, () => DialogResult); }
        }

        public ObservableCollection<ButtonViewModel> Buttons { get; }
        public ICommand ButtonCommand { get { return _buttonCommand; } }
        public ICommand ApplyButtonCommand { get { return _applyButtonCommand; } }

        /// <summary>
        /// The content itself may implement IChangeableControl; otherwise the content's DataContext
        /// is checked when the content is a FrameworkElement. Returns null if neither does.
        /// </summary>
        private IChangeableControl GetChangeableControl()
        {
            var result = Content as IChangeableControl;
            if (result == null)
                result = (Content as FrameworkElement)?.DataContext as IChangeableControl;
            return result;
        }

        /// <summary>
        /// When it has subscribers, Apply buttons raise this event instead of running the
        /// save-and-close path.
        /// </summary>
        public event Action ApplyButtonClick;

        /// <summary>
        /// Handles every built-in button. The parameter must be the ButtonViewModel, because
        /// anything else is ignored. The order is: cancel confirmation, then save, then setting the
        /// results, so a refused cancel or a failed save leaves both results untouched.
        /// </summary>
        private void DoButtonCommand(object param)
        {
            var button = param as ButtonViewModel;
            if (button == null)
                return;
            // A cancel button proceeds only when OnCancel agrees; after a Yes to the
            // unsaved-changes prompt the changes have already been rejected, so the save step
            // below finds nothing to save.
            if (button.IsCancel && !OnCancel())
                return;

            IChangeableControl changeableControl = GetChangeableControl();
            // The save runs only when the content reports changes. If SaveChanges returns false,
            // the dialog stays open and DalritorDialogResult is left unchanged.
            if (button.CausesSave && changeableControl != null && changeableControl.IsChanged && !changeableControl.SaveChanges())
                return;

            // Buttons with an Unknown result, such as Apply, can still save but never set a
            // result.
            if (button.DialogResult != DalritorDialogResult.Unknown)
            {
                DalritorDialogResult = button.DialogResult;
                // DialogResult is true only for the default button. Every other button with a
                // result gives false. For example, in YesNoCancel the Yes button is not the
                // default, so it yields DialogResult false with DalritorDialogResult Yes. Callers that
                // need to know which button was pressed must read DalritorDialogResult.
                DialogResult = button.IsDefault;
            }
        }

        /// <summary>
        /// Decides whether the dialog may be cancelled and returns false to keep it open. For the
        /// Close layout it only sets the result to OK and asks when askOnCancel is on. For other
        /// layouts, unsaved savable changes bring up a Yes/No prompt and are rejected on Yes; then
        /// askOnCancel can bring up a second prompt, so the user may be asked twice.
        /// </summary>
        public bool OnCancel()
        {
            if (ButtonsType == ButtonsType.Close)
            {
                DalritorDialogResult = DalritorDialogResult.OK;
            }
            IChangeableControl changeableControl = GetChangeableControl();
            // The prompt appears only when the content has changes and CanSave is true, so unsaved
            // changes that cannot be saved are discarded without being rejected here.
            if (ButtonsType != ButtonsType.Close && changeableControl != null && changeableControl.IsChanged && changeableControl.CanSave)
            {
                if (UiApplicationService.ShowMessageDialog(
                    _cancelMessage ?? "Несохранённые изменения будут потеряны. Продолжить?",
                    Dalritor.Common.Resource.Properties.Resources.ModalDialog_CloseCaption,
                    ButtonsType.YesNo,
                    IconType.Question)
                      == DalritorDialogResult.No)
                    return false;
                // Runs only after the user agreed to lose the changes, before the optional second
                // confirmation; a No on that second prompt keeps the dialog open with the changes
                // already rejected.
                changeableControl.RejectChanges();
            }
            if (_askOnCancel)
            {
                if (UiApplicationService.ShowMessageDialog(
                    _cancelMessage ?? Dalritor.Common.Resource.Properties.Resources.ModalDialog_CloseMessage,
                    Dalritor.Common.Resource.Properties.Resources.ModalDialog_CloseCaption,
                    ButtonsType.YesNo,
                    IconType.Question)
                      == DalritorDialogResult.No)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Apply buttons use this command. With subscribers, only the event runs and nothing is
        /// saved here. Without subscribers it falls back to DoButtonCommand, where the Apply button
        /// saves changed content but, with an Unknown result, leaves the dialog open.
        /// </summary>
        private void DoApplyButtonCommand(object param)
        {
            if (ApplyButtonClick != null)
            {
                ApplyButtonClick.Invoke();
                return;
            }
            DoButtonCommand(param);
        }

        /// <summary>
        /// Builds the footer buttons for a layout, in the order they are added. Content is not set
        /// yet while the constructor runs, so every IsEnabled = GetChangeableControl()?.CanSave ??
        /// true here evaluates to true; the Content setter's CanExecuteChanged handler adjusts it
        /// later.
        /// </summary>
        private IEnumerable<ButtonViewModel> GetButtonsViewModels(ButtonsType buttonsType)
        {
            List<ButtonViewModel> buttons = new List<ButtonViewModel>();
            switch (buttonsType)
            {
                case ButtonsType.OneOk:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_OkCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    break;

                // The single Close button reports OK, matching the OK that OnCancel sets for this
                // layout.
                case ButtonsType.Close:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CloseCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            true));
                    break;

                case ButtonsType.OkCancel:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_OkCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    break;

                case ButtonsType.YesNo:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_YesCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Yes,
                       true,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_NoCommandText,
                        ButtonCommand,
                        DalritorDialogResult.No,
                        false,
                        true));
                    break;

                // Buttons are added as Ignore, Retry, Abort, and none of them has the save flag.
                case ButtonsType.AbortRetryIgnore:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_IgnoreCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Ignore,
                       false,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_RetryCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Retry,
                        false,
                        false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_AbortCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Abort,
                        false,
                        false));
                    break;

                case ButtonsType.SaveCancel:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_SaveCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    break;

                case ButtonsType.ChooseCancel:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_ChooseCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false));
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    break;

                case ButtonsType.IgnoreAbort:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_IgnoreCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Ignore,
                       false,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_AbortCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Abort,
                        false,
                        false));
                    break;

                case ButtonsType.AcceptCancel:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_AcceptCommandText,
                       ButtonCommand,
                       DalritorDialogResult.OK,
                       true,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Cancel,
                        false,
                        true));
                    break;

                case ButtonsType.RejectCancel:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_RejectCommandText,
                       ButtonCommand,
                       DalritorDialogResult.OK,
                       true,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Cancel,
                        false,
                        true));
                    break;

                case ButtonsType.SaveCancelApply:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_SaveCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    // Apply combines CausesSave with an Unknown result, so it saves without
                    // closing, unless ApplyButtonClick has subscribers.
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_ApplyCommandText,
                            ApplyButtonCommand,
                            DalritorDialogResult.Unknown,
                            false,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    break;

                case ButtonsType.CancelApply:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_ApplyCommandText,
                            ApplyButtonCommand,
                            DalritorDialogResult.Unknown,
                            false,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    break;

                case ButtonsType.OkExit:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_OkCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_ExitCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    break;

                case ButtonsType.YesNoCancel:
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_YesCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Yes,
                       false,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_NoCommandText,
                        ButtonCommand,
                        DalritorDialogResult.No,
                        false,
                        false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Cancel,
                        false,
                        true));
                    break;

                case ButtonsType.SaveCancelDontSave:
                    // Save and Don't Save report Yes and No, and neither has CausesSave, so
                    // choosing Save does not call SaveChanges here; the caller reads
                    // DalritorDialogResult to act on it.
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_SaveCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Yes,
                       false,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_NotSaveCommandText,
                        ButtonCommand,
                        DalritorDialogResult.No,
                        false,
                        false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Cancel,
                        false,
                        true));
                    break;

                case ButtonsType.DeleteCancel:
                    // Delete reports Yes without any save, so the caller tells delete from cancel
                    // through DalritorDialogResult.
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_DeleteCommandText,
                       ButtonCommand,
                       DalritorDialogResult.Yes,
                       false,
                       false));
                    buttons.Add(new ButtonViewModel(
                        Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                        ButtonCommand,
                        DalritorDialogResult.Cancel,
                        false,
                        true));
                    break;

                // Any layout not listed above gets the same Save and Cancel pair as SaveCancel.
                default:
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_SaveCommandText,
                            ButtonCommand,
                            DalritorDialogResult.OK,
                            true,
                            false)
                        { IsEnabled = GetChangeableControl()?.CanSave ?? true, CausesSave = true });
                    buttons.Add(
                        new ButtonViewModel(
                            Dalritor.Common.Resource.Properties.Resources.BaseActions_CancelCommandText,
                            ButtonCommand,
                            DalritorDialogResult.Cancel,
                            false,
                            true));
                    break;
            }
            return buttons;
        }

        /// <summary>
        /// Extra buttons take their caption from Item1 and run Item2 directly through their own
        /// command. Their result is Unknown, so they never go through DoButtonCommand, never save
        /// and never close the dialog. The dictionary key is not used, and the buttons follow the
        /// dictionary's enumeration order.
        /// </summary>
        private IEnumerable<ButtonViewModel> GetButtonsViewModels(Dictionary<string, Tuple<string, Dalritor.Core.Common.Commands.Interfaces.ICommand>> buttons)
        {
            return buttons
                .Select(button => new ButtonViewModel(
                                        button.Value.Item1,
                                        new RelayCommand(o => { button.Value.Item2.Execute(); }),
                                        DalritorDialogResult.Unknown, false, false))
                .ToList();
        }
    }

}
