/*
 * Builds an ActualWorkingTimeListModel for the single real toir object passed in as aiki.
 */
using Dalritor.Toir.Entities.Models.ShowActualWorkingTime;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers
{
	public interface IShowActualWorkingTimeController
	{
		ActualWorkingTimeListModel GetModel(BaseRealToirObject aiki);
	}
}
