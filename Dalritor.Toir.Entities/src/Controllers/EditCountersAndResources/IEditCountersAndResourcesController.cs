/*
 * Reports, for a standard toir object, its CountersInheritance value and a caption string to go
 * with it.
 */
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.EditCountersAndResources
{
	public interface IEditCountersAndResourcesController
	{
		string GetCountersInheritanceCaption(BaseStandardToirObject standardToirObject);
		CountersInheritance GetCountersInheritance(BaseStandardToirObject standardToirObject);
	}
}
