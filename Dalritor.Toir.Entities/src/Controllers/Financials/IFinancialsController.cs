/*
 * Works with OtchetnijPeriod records. It finds the current period for an optional period type,
 * lists periods by stage, generates the next period, inserts or deletes charge-off report data,
 * and closes or opens a period.
 */
using Dalritor.Toir.Entities.Financials;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Controllers.Financials
{
	public interface IFinancialsController
	{
		OtchetnijPeriod GetCurrentAccountingPeriod(Dalritor.Core.Common.TimePeriodTypeEnum? periodType);

		IEnumerable<OtchetnijPeriod> GetPeriods(AccountingPeriodStages stage);

		bool GenerateNextPeriod(OtchetnijPeriod period, out OtchetnijPeriod result);

		/// <summary>
		/// Returns bool and also hands back, through out parameters, a count of inserted rows and
		/// the operations it found invalid.
		/// </summary>
		bool InsertChargeOff97AccountReportData(OtchetnijPeriod period, out int insertedRowCount, out IEnumerable<FinansovayaOperaciya> invalidFinanceOperations);

		bool DeleteChargeOff97AccountReportData(OtchetnijPeriod period);

		void ClosePeriod(OtchetnijPeriod period);

		void OpenPeriod(OtchetnijPeriod period);
	}
}
