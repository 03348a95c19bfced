/*
 * Turns the desktop command into the default-desktop entry of a split button. Running it looks up
 * the current user's default desktop and shows it. The popup lists one ShowDesktopAppCommand for
 * each desktop of that user. Both lookups go through the desktop repository, using the current
 * user from the user repository, and they happen when the command runs or the submenu is read, not
 * at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class ShowDefaultDesktopAppCommand : ShowDesktopAppCommand
    {
        private readonly ISysUserRepository _sysUserRepository;
        private readonly IDataStructService _dataStructService;
        private readonly ISecurityService _securityService;
        private readonly IDesktopCommandFactory _desktopCommandFactory;
        private readonly IDesktopRepository _desktopRepository;

        public ShowDefaultDesktopAppCommand(IDesktopCommandFactory desktopCommandFactory, ISysUserRepository sysUserRepository, IDataStructService dataStructService,
            ISecurityService securityService, IDesktopRepository desktopRepository) 
            : base(desktopCommandFactory, securityService)
        {
            _sysUserRepository = sysUserRepository;
            _dataStructService = dataStructService;
            _securityService = securityService;
            _desktopCommandFactory = desktopCommandFactory;
            _desktopRepository = desktopRepository;
            // The base is built without a desktop, and this command looks up the default desktop
            // only when it runs. It uses the same HomepagesSO Create-right check as the base.
            Command = new RelayCommand(() => Execute(GetDefaultDesktop()), () => securityService.IsAuthenticated() && securityService.IsSecurityAllowed(SecurityObject.HomepagesSO, SecurityRightTypes.Create));
        }

        public override ToolBarItemType BarType => ToolBarItemType.SplitButtonWithPopupMenu;

        public override RelayCommand Command { get; }

        /// <summary>
        /// Built again on every read, so desktops added or removed since the last read show up.
        /// </summary>
        public override IAppCommand[] SubCommands => GetSubCommands().ToArray();

        /// <summary>
        /// Runs at startup only when the model defines the Desktop entity type and the command is
        /// enabled.
        /// </summary>
        public override bool ExecuteOnStartup => ModelIsActual && IsEnabled;

        private DesktopEntity GetDefaultDesktop()
        {
            return _desktopRepository.GetDefaultDesktop(_sysUserRepository.GetCurrentUser());
        }

        private IEnumerable<IAppCommand> GetSubCommands()
        {
            var desktops = GetCurrentUserDesktops();
            return desktops.Select(d => new ShowDesktopAppCommand(_desktopCommandFactory, _securityService, d));
        }

        private IEnumerable<DesktopEntity> GetCurrentUserDesktops()
        {
            return _desktopRepository.GetUserDesktops(_sysUserRepository.GetCurrentUser());
        }

        /// <summary>
        /// False when the loaded model has no Desktop entity type, and then startup execution is
        /// skipped.
        /// </summary>
        private bool ModelIsActual => _dataStructService.GetModel().GetEntityType("Desktop") != null;
    }
}
