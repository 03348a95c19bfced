/*
 * Records one entity's property values, keyed by name, at a point in its change history, along
 * with its id, type and two timestamps. The lookup methods return null or an empty string when a
 * name is missing.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
	public class HistoryEntity
	{
		public HistoryEntity(IUniqueIdentifier uid, EntityType entityType, DateTime historyAt, DateTime modifiedAt, IDictionary<string, object> values)
		{
			UID = uid;
			EntityType = entityType;
			HistoryAt = historyAt;
			ModifiedAt = modifiedAt;
			// Copies the caller's dictionary, so later changes to it don't show here; a null
			// values argument makes the Dictionary constructor throw.
			Values = new Dictionary<string, object>(values);
		}

		public IUniqueIdentifier UID { get; private set; }

		public EntityType EntityType { get; private set; }

		public DateTime HistoryAt { get; private set; }

		public DateTime ModifiedAt { get; private set; }

		public IDictionary<string, object> Values { get; private set; }

		/// <summary>
		/// A missing name and a stored null both return null.
		/// </summary>
		public object GetValue(string propertyName)
		{
			object value;
			if (Values.TryGetValue(propertyName, out value))
				return value;
			return null;
		}

		/// <summary>
		/// Returns an empty string when the value is missing or null; otherwise returns the value's
		/// ToString().
		/// </summary>
		public string GetValueAsString(string propertyName)
		{
			object value = GetValue(propertyName);
			if (value != null)
				return value.ToString();
			return string.Empty;
		}
	}
}
