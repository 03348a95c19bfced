/*
 * Declares a pair of void commands that take one OtchetnijPeriod, one to close it and one to open
 * it.
 */
using Dalritor.Toir.Entities.Financials;

namespace Dalritor.Toir.Entities.Commands
{
	public interface IFinancialsCommands
	{
		void ClosePeriod2(OtchetnijPeriod period);

		void OpenPeriod2(OtchetnijPeriod period);

	}
}
