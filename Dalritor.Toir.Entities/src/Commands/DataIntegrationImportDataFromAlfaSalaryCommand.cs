using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Импорт данных из системы расчета зарплаты АльфаЗарплата
    /// </summary>
    [SecurityCommand("import_data_from_alfa_salary", DescriptionResourceName = "ImportDataFromAlfaSalaryCommandCaption")]
    public class DataIntegrationImportDataFromAlfaSalaryCommand : SecurableCommandWithoutUI
    {
        /// <summary>
        /// Command without context; its permission key is "import_data_from_alfa_salary".
        /// </summary>
        private readonly IDataIntegrationCommands _dataIntegrationCommands;

        /// <summary>
        /// Команда импорта данных из системы расчета зарплаты АльфаЗарплата
        /// </summary>
        public DataIntegrationImportDataFromAlfaSalaryCommand(ISecurityService securityService, IDataIntegrationCommands dataIntegrationCommands) : base(securityService)
        {
            _dataIntegrationCommands = dataIntegrationCommands;
        }

        /// <summary>
        /// Выполняет команду
        /// </summary>
        public override void Execute()
        {
            // The whole import runs in the data integration service.
            _dataIntegrationCommands.ImportDataFromAlfaSalary();
        }
    }
}
