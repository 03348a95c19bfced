/*
 * App command that shows one desktop through the desktop command factory; with no desktop
 * supplied, it uses captions from resources. It sits on the ribbon page under the Desktop category
 * and the BmCommon page. Its texts and name come from the desktop entity, and its enablement comes
 * from the security service.
 */
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.CommandFactories;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;
using System.Windows.Media;
using CommandPath = Dalritor.Core.Common.Commands.CommandPath;

namespace Dalritor.Wpf.Controls.AppCommands
{
	public class ShowDesktopAppCommand : AppCommandBase
	{
        private readonly IDesktopCommandFactory _desktopCommandFactory;
        private readonly DesktopEntity _desktop;

        public ShowDesktopAppCommand(IDesktopCommandFactory desktopCommandFactory, ISecurityService securityService, DesktopEntity desktop = null)
            : base(WpfControlsModuleInfo.Name)
        {
            _desktopCommandFactory = desktopCommandFactory;
            _desktop = desktop;
            Place = new AppCommandPlace(new CommandPath(CommandCategory.GetCategoryByName("Desktop"), CommandPage.GetPageByName("BmCommon"), 100), RibbonPlace.Page);
            // Always shows the desktop given at construction, which may be null. Enablement
            // requires authentication and the Create right on HomepagesSO.
            Command = new RelayCommand(() => Execute(_desktop), () => securityService.IsAuthenticated() && securityService.IsSecurityAllowed(SecurityObject.HomepagesSO, SecurityRightTypes.Create));
        }

        /// <summary>
        /// Derived from the caption, so each desktop's command takes its name from that desktop's
        /// own text.
        /// </summary>
        public override string Name => Transliterator.Transliterate(Caption);

        /// <summary>
        /// Falls back to the resource caption when no desktop was given.
        /// </summary>
        public override string Caption => _desktop?.ToString() ?? Resources.AppCommand_Desktop;

        public override string TooltipHeader => _desktop?.ToString() ?? Resources.AppCommand_Desktop;

        public override string TooltipDescription => _desktop?.ToString() ?? Resources.AppCommand_Desktop_TooltipDescription;

        public override string TooltipImage { get; }

        public override string TooltipInfo { get; }

        public override AppCommandPlace Place { get; }

        public override ImageSource Icon => ImageResourceHelper.GetImage("Image/new_dalritor/desktop_16.png", "Dalritor.Common.Resource");

        public override ImageSource LargeIcon => ImageResourceHelper.GetImage("Image/new_dalritor/desktop_32.png", "Dalritor.Common.Resource");

        public override RelayCommand Command { get; }

        /// <summary>
        /// Passes its argument, which may be null, straight to the factory; the default-desktop
        /// subclass calls it with the looked-up desktop instead of the stored one.
        /// </summary>
        public void Execute(DesktopEntity desktop)
        {
            _desktopCommandFactory.ShowDesktop(desktop);
        }
    }
}
