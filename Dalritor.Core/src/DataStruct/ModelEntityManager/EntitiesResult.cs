/*
 * Holds the entities returned for one retrieve request, with each entity's additional calculated
 * values, the options used and an optional total count. Lookups go by entity UID across the
 * Entities list.
 */
using System.Collections.Generic;
using System.Linq;

using Dalritor.Core.Common;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class EntitiesResult : IAdditionalValuesContainer
	{
		public int? Count { get; set; }

		public BaseRetrieveOptions RetrieveOptions { get; set; }

		public List<EntityResult> Entities;

		public EntitiesResult(BaseRetrieveOptions retrieveOptions)
		{
			RetrieveOptions = retrieveOptions;
			Entities = new List<EntityResult>();
		}

		#region IAdditionalValuesContainer Members

		public object GetAdditionalValue(IUniqueIdentifier objectId, string valueName)
		{
			// Linear search by UID: the first matching entry wins, and an unknown UID yields null
			// rather than an error.
			var ent = Entities.FirstOrDefault(e => e.Entity.UID.Equals(objectId));
			return ent == null ? null : ent.GetAdditionalValue(valueName);
		}

		#endregion

		public IEnumerable<IEntity> AsEntityCollection()
		{
			return Entities.Select(pair => pair.Entity);
		}

		public Dictionary<IUniqueIdentifier, Dictionary<string, object>> GetAdditionalValues()
		{
			// ToDictionary throws if two entries share a UID.
			return Entities.ToDictionary(
				ent => ent.Entity.UID,
				ent => ent.AdditionalCalculatedValues);
		}
	}
}
