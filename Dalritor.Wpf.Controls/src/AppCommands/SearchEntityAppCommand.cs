/*
 * Exposes entity search as an app command; the search entity service decides both what it does and
 * whether it is enabled.
 */
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class SearchEntityAppCommand : AppCommandBase
    {
        private readonly IUIApplicationService _formManager;
        public const string COMMAND_NAME = "SearchEntity";

        public SearchEntityAppCommand(
            CommandDescription commandDescription,
            ISearchEntityService searchEntityService, 
            IUIApplicationService formManager) 
            : base(WpfControlsModuleInfo.Name, commandDescription)
        {
            _formManager = formManager;

            Command = new RelayCommand(
                searchEntityService.ShowSearchEntityControl, 
                searchEntityService.SearchIsAllowed);
        }

        public override RelayCommand Command { get; }

        /// <summary>
        /// Checked again on every read, and true only while the main form is active.
        /// </summary>
        public override bool IsContextableCommand => _formManager.IsMainFormActive();
    }
}
