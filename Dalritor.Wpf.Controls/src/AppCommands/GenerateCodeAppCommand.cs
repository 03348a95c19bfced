/*
 * Opens the code generation dialog. The command is enabled only for authenticated users with the
 * Create right on the GenerateCode security object. It builds a CodeGenerator view with a new view
 * model over the UI and data structure services and shows it as a dialog through the UI
 * application service.
 */
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Module;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.CodeGeneration;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public class GenerateCodeAppCommand : AppCommandBase
    {

        private readonly IDataStructService _dataStructService;
        private readonly IUIApplicationService _uiApplicationService;

        public GenerateCodeAppCommand(CommandDescription commandDescription, ISecurityService securityService, IDataStructService dataStructService, IUIApplicationService uiApplicationService)
            : base(WpfControlsModuleInfo.Name, commandDescription)
        {
            _dataStructService = dataStructService;
            _uiApplicationService = uiApplicationService;
            Command = new RelayCommand(GenerateCode, () => securityService.IsAuthenticated() && securityService.IsSecurityAllowed(SecurityObject.GenerateCodeSO, SecurityRightTypes.Create));
        }

        public override RelayCommand Command { get; }

        public void GenerateCode()
        {
            // A new view and view model are built on every call, so each opening starts from a
            // newly constructed view model.
            CodeGenerator cg = new CodeGenerator();
            CodeGeneratorViewModel cgvm = new CodeGeneratorViewModel(_uiApplicationService, _dataStructService);
            cg.DataContext = cgvm;
            _uiApplicationService.ShowWpfDialog(cg);
        }
    }
}
