/*
 * Wraps opening of an OtchetnijPeriod as a command keyed "open_accounting_period2" in the
 * "financials" group. It pairs with the close command: the same context type, the same service,
 * and OpenPeriod2 in place of ClosePeriod2.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Financials;

namespace Dalritor.Toir.Entities.Commands
{
    /// <summary>
    /// Команда открытия отчётного периода
    /// </summary>
    [SecurityCommand("open_accounting_period2", "financials", DescriptionResourceName = "OpenAccountingPeriodCommand2_Caption", ParentDescriptionResourceName = "financials")]
    public class OpenAccountingPeriodCommand2 : SecurableGenericCommandWithoutUI<OtchetnijPeriod>
    {
        /// <summary>
        /// Injected financials service that carries out the actual period change.
        /// </summary>
        private readonly IFinancialsCommands _financialsCommands;

        /// <summary>
        /// Команда открытия отчётного периода
        /// </summary>
        public OpenAccountingPeriodCommand2(ISecurityService securityService, IFinancialsCommands financialsCommands) : base(securityService)
        {
            _financialsCommands = financialsCommands;
        }

        /// <summary>
        /// Выполнить команды
        /// </summary>
        public override void Execute(OtchetnijPeriod context)
        {
            // The period is forwarded unchanged; this command does not check whether it is already
            // open.
            _financialsCommands.OpenPeriod2(context);
        }
    }
}
