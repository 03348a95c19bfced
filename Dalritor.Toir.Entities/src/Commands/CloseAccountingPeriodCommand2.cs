/*
 * Wraps closing of an OtchetnijPeriod as a command. Its attribute gives the key
 * "close_accounting_period2", the group "financials" and a parent caption resource. Execute
 * delegates the whole operation to the financials command service.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Financials;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда закрытия отчётного периода
    /// </summary>
    [SecurityCommand("close_accounting_period2", "financials", DescriptionResourceName = "CloseAccountingPeriodCommand2_Caption", ParentDescriptionResourceName = "financials")]
    public class CloseAccountingPeriodCommand2 : SecurableGenericCommandWithoutUI<OtchetnijPeriod>
    {
        /// <summary>
        /// A financials service rather than the GUI aircraft service, which sets this command apart
        /// from most of its neighbours.
        /// </summary>
        private readonly IFinancialsCommands _financialsCommands;

        /// <summary>
        /// Команда закрытия отчётного периода
        /// </summary>
        public CloseAccountingPeriodCommand2(ISecurityService securityService, IFinancialsCommands financialsCommands) : base(securityService)
        {
            _financialsCommands = financialsCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(OtchetnijPeriod context)
        {
            // ClosePeriod2 receives the period as it is; any state checks on the period happen
            // there.
            _financialsCommands.ClosePeriod2(context);
        }
    }
}
