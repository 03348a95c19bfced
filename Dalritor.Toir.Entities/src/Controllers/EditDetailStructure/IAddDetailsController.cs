/*
 * Builds an AddDetailsModel from a root object together with the details already placed under it.
 */
using System.Collections.Generic;
using Dalritor.Toir.Entities.Models.EditDetailStructure.AddDetails;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.EditDetailStructure
{
	public interface IAddDetailsController
	{
		AddDetailsModel GetModel(BaseRealToirObject rootObject, IEnumerable<BaseRealToirObject> placedDetails);
	}
}
