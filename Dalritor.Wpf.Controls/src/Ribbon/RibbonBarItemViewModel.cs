using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A ribbon, menu or toolbar item of an application command. Its sub-items are the ones added
    /// with AddSubCommand (path popups) followed by the command's own SubCommands.
    /// </summary>
    public class RibbonBarItemViewModel : ViewModelBase
    {
        private readonly List<RibbonBarItemViewModel> _addedSubCommands = new List<RibbonBarItemViewModel>();
        private readonly ObservableList<RibbonBarItemViewModel> _subCommands = new ObservableList<RibbonBarItemViewModel>();

        /// <param name="appCommand">the command of the item</param>
        /// <param name="useMenuSettings">whether the item is shown in a menu and its sub-items too</param>
        public RibbonBarItemViewModel(IAppCommand appCommand, bool useMenuSettings)
        {
            AppCommand = appCommand;
            UseMenuSettings = useMenuSettings;
            RefreshSubCommands();
        }

        public IAppCommand AppCommand { get; }

        public bool UseMenuSettings { get; }

        public string Name => AppCommand.Name;

        /// <summary>
        /// The caption as shown, with its underscores doubled; path popups are found by it.
        /// </summary>
        public string Caption => AppCommand.Caption.FixUnderlines();

        public ICommand Command => AppCommand.Command;

        public IList<RibbonBarItemViewModel> SubCommands => _subCommands;

        public void AddSubCommand(RibbonBarItemViewModel subCommand)
        {
            _addedSubCommands.Add(subCommand);
            _subCommands.Add(subCommand);
        }

        /// <summary>
        /// Rebuilds the sub-items, so those that the command gives are as they are now.
        /// </summary>
        public void RefreshSubCommands()
        {
            var subCommands = _addedSubCommands.Concat(
                (AppCommand.SubCommands ?? new IAppCommand[0]).Select(command => new RibbonBarItemViewModel(command, UseMenuSettings)));
            _subCommands.ReplaceContents(subCommands.ToList());
        }

        /// <summary>
        /// All sub-items at every depth.
        /// </summary>
        public IEnumerable<RibbonBarItemViewModel> GetAllChildren()
        {
            return _subCommands.SelectMany(child => new[] { child }.Concat(child.GetAllChildren()));
        }
    }
}
