/*
 * Supplies the toolbar command that returns the catalog tree to its original profile.
 * RevertTreeCommand finds the tree control by its key and reaches its view model through
 * DataContext. GetCommands wraps that command for the toolbar only when a RevertTree command
 * description is configured.
 */
namespace Dalritor.Wpf.Controls.Tree
{
    using System.Collections.Generic;
    using AppCommands;
    using Commands;
    using Controls;
    using Core;

    public class WpfTreeControlAppCommandProvider:IAppCommandProvider
    {
        private readonly ICommandsConfigurationService _commandsConfigurationService;
        public RelayCommand                     RevertTreeCommand{ get; }

        public WpfTreeControlAppCommandProvider(ICommandsConfigurationService commandsConfigurationService,IUIApplicationService uiApplicationService)
        {
            _commandsConfigurationService=commandsConfigurationService;
            // Both delegates look up the control again on every call instead of caching it. If the
            // control is missing or its DataContext is another type, execute does nothing and
            // can-execute returns false. Can-execute is true only when the selected profile's
            // Profile is a FakeUserProfile.
            RevertTreeCommand=
                new RelayCommand(()=>((uiApplicationService.GetWpfControl("NewCatalogTree_Wpf") as WpfTreeControl2)?.DataContext
                                        as WpfTreeControlViewModel)?.DoReturnToOriginalProfile()
                               ,()=>(uiApplicationService.GetWpfControl("NewCatalogTree_Wpf") as WpfTreeControl2)?.DataContext
                                        is WpfTreeControlViewModel wtvm && wtvm.SelectedProfile?.Profile is global::Dalritor.Core.DataStruct.StandardEntities.UserProfiles.FakeUserProfile);
        }

        public IEnumerable<IAppCommand> GetCommands()
        {
            // The list holds one command when a description exists and is empty otherwise.
            var cmd=_commandsConfigurationService.GetCommandDescription(CommonCommandTypes.RevertTree.ToString());
            var list=new List<IAppCommand>();
            if(cmd!=null)
                list.Add(new CommonAppCommand(Owner,cmd,RevertTreeCommand){ShowText=cmd.ShowLabel,UseLargeIcon=cmd.UseLargeIcon});
            return list;
        }

        /// <summary>
        /// Owner is passed to the CommonAppCommand that GetCommands builds.
        /// </summary>
        public string Owner =>"WpfTreeControlViewModel";
    }
}
