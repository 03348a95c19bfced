/*
 * Exposes the entity type used for initial discharges and builds their list model from a filter,
 * reloading from the database when refreshFromDb is set.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Models.InitialDischargesViewer;

namespace Dalritor.Toir.Entities.Controllers.InitialDischargeViewer
{
	public interface IInitialDischargeViewerController
	{
		EntityType InitialDischargeEntityType { get; }
		InitialDischargesListModel GetInitialDischargesViewerModel(
			Expression filter, 
			bool refreshFromDb);
	}
}
