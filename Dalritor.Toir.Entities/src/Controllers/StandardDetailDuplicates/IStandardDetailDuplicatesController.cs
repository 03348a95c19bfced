/*
 * Returns the duplicate standard detail items as models and takes no input.
 */
using Dalritor.Toir.Entities.Models.StandardDetailDuplicates;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Controllers.StandardDetailDuplicates
{
	public interface IStandardDetailDuplicatesController
	{
		IEnumerable<StandardDetailDuplicatesItemModel> GetDuplicates();
	}
}
