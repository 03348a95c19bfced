/*
 * Maps a single PoleRealjnojSpravki to a FieldModel.
 */
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;

namespace Dalritor.Toir.Entities.Controllers
{
	public interface IFieldController
	{
		FieldModel GetFieldModel(PoleRealjnojSpravki field);
	}
}
