/*
 * Lists the temperature-condition variants, gets the standard Gsm items for an aircraft under
 * chosen variants, and then applies a chosen set of items through SpecifyGsm.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Logic
{
	public interface ISpecificatorGsm
	{
		IEnumerable<SpecificatorGsm.ITemperatureConditionsVariant> GetTemperatureConditionsVariants();

		IEnumerable<SpecificatorGsm.IStandardGsm> GetAllGsm(
			Aircraft aircraft,
			IEnumerable<SpecificatorGsm.ITemperatureConditionsVariant> temperatureConditionsVariants);

		void SpecifyGsm(Aircraft aircraft, IEnumerable<SpecificatorGsm.IStandardGsm> gsms);
    }
}
