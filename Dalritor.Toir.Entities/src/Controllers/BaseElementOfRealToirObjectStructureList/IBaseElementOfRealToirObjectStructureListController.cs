/*
 * Turns a repository of entities into structure-element list models, then derives
 * SpravochnikVidovSchetchikov items from those models. Because the types match, the output of
 * GetModels can be passed straight to GetCountersSource.
 */
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.BaseElementOfRealToirObjectStructureList;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System.Collections.Generic;

namespace Dalritor.Toir.Entities.Controllers.BaseElementOfRealToirObjectStructureList
{
	public interface IBaseElementOfRealToirObjectStructureListController
	{
		IEnumerable<SpravochnikVidovSchetchikov> GetCountersSource(IEnumerable<BaseElementOfRealToirObjectStructureModel> models);
		IEnumerable<BaseElementOfRealToirObjectStructureModel> GetModels(IEntitiesRepository<Core.DataStruct.IEntity> aikiCollection);
	}
}
