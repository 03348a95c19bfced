/*
 * Exposes an aircraft (VS) and a nullable Date, both as get-only properties.
 */
using System;

namespace Dalritor.Toir.Entities
{
	public interface IBaseAircraftEvent
	{
		ToirObjectStructure.Aircraft VS { get; }
		DateTime? Date { get; }
	}
}
