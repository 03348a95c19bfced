/*
 * Builds the editing model for the manual counter readings (DannieRuchnie) of a detail and of each
 * of its ancestors, at both the installation date and the actual date. The detail's non-calendar
 * counters, sorted by name, set the counter kinds. For each ancestor, only its counters of those
 * same kinds are taken. For every object and date, GetOrCreateDischarges loads the stored
 * readings, removing repeats of a counter kind in GetDischarges, and adds new zero-valued entities
 * for counters that have no reading. The aircraft overload fills only the actual readings of the
 * aircraft and leaves every ancestor collection empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor
{
	public class InitialDetailDischargeEditorController : IInitialDetailDischargeEditorController
	{
		#region Конструкторы

		public InitialDetailDischargeEditorController(IEntityManager entityManager, IDataStructService dataStructService)
		{
			_entityManager = entityManager;
			_dataStructService = dataStructService;
		}

		#endregion

		#region Свойства

		private readonly IEntityManager _entityManager;
		private readonly IDataStructService _dataStructService;

		#endregion

		#region Методы

		public InitialDetailDischargeEditorModel CreateModel(BazovoeOsnovnoeIzdelieVS detail, DateTime installationDate, DateTime actualDate)
		{
			// Ancestors are ordered from the direct parent upward, so the model's Ancestors array
			// starts with the nearest assembly.
			BaseRealToirObject[] ancestors = GetDetailAncestors(detail);

			Schetchik[] detailCounters = GetNonCalendarCounters(detail.StandardToirObject).OrderBy(c => c.Name).ToArray();
			var counterKinds = detailCounters.Select(c => c.Spravochnik_schetchikov).ToArray();
			// Each ancestor gets only its counters whose kind matches one of the detail's
			// counters, so readings of unrelated kinds are never loaded or created for ancestors.
			var ancestorsCounters = ancestors.ToDictionary(a => a, a => GetCounters(a.StandardToirObject, counterKinds));

			var initialDetailDischarges = GetOrCreateDischarges(detail, installationDate, detailCounters);
			// Each ancestor's readings are matched against that ancestor's own counters, taken
			// from ancestorsCounters, not against the detail's counters.
			var initialAncestorsDischarges = ancestors.ToDictionary(a => a, a => GetOrCreateDischarges(a, installationDate, ancestorsCounters[a]));
			
			var actualDetailDischarges = GetOrCreateDischarges(detail, actualDate, detailCounters);
			var actualAncestorsDischarges = ancestors.ToDictionary(a => a, a => GetOrCreateDischarges(a, actualDate, ancestorsCounters[a]));

			return new InitialDetailDischargeEditorModel
			{
				Ancestors = ancestors,
				DetailCounters = detailCounters,
				AncestorsCounters = ancestorsCounters,
				
				InitialDetailDischarges = initialDetailDischarges,
				InitialAncestorsDischarges = initialAncestorsDischarges,
				
				ActualDetailDischarges = actualDetailDischarges,
				ActualAncestorsDischarges = actualAncestorsDischarges
			};
		}

		public InitialDetailDischargeEditorModel CreateModel(Aircraft aircraft, DateTime actualDate)
		{
			// The aircraft serves as the "detail" here, so its counters and readings go into the
			// DetailCounters and ActualDetailDischarges slots.
			Schetchik[] aircraftCounters = GetNonCalendarCounters(aircraft.StandardToirObject).OrderBy(c => c.Name).ToArray();

			var actualAircraftDischarges = GetOrCreateDischarges(aircraft, actualDate, aircraftCounters);

			return new InitialDetailDischargeEditorModel
			{
				Ancestors = new BaseRealToirObject[0],
				AncestorsCounters = new Dictionary<BaseRealToirObject, Schetchik[]>(),
				
				InitialDetailDischarges = new DannieRuchnie[0],
				InitialAncestorsDischarges = new Dictionary<BaseRealToirObject, DannieRuchnie[]>(),
				
				ActualAncestorsDischarges = new Dictionary<BaseRealToirObject, DannieRuchnie[]>(),

				DetailCounters = aircraftCounters,
				
				ActualDetailDischarges = actualAircraftDischarges
			};
		}

		/// <summary>
		/// Возвращает предков детали, включая корневой БВС.
		/// </summary>
		private BaseRealToirObject[] GetDetailAncestors(BazovoeOsnovnoeIzdelieVS detail)
		{
			var list = new List<BaseRealToirObject>(1);
			// The walk stops right after adding the first Aircraft, so the aircraft is the last
			// element; without an aircraft above the detail, it stops when ParentObject is null.
			for (BaseRealToirObject ancestor = detail.ParentObject; ancestor != null; ancestor = ancestor.ParentObject)
			{
				list.Add(ancestor);
				if (ancestor is Aircraft)
					break;
			}

			return list.ToArray();
		}

		/// <summary>
		/// Возвращает счётчики стандартного объекта ТОиР.
		/// </summary>
		private IEnumerable<Schetchik> GetNonCalendarCounters(BaseStandardToirObject standardToirObject)
		{
			if (standardToirObject == null)
				throw new ArgumentNullException("standardToirObject");

			// Selects counters bound to this standard object whose kind is not flagged calendar; a
			// kind with Kalendarnij unset also passes the NotEqual test.
			var filter = Expression.Equal(Expression.EntityProperty("Tipovoj_AiKI"), standardToirObject)
				& Expression.NotEqual(Expression.EntityProperty("Spravochnik_schetchikov.Kalendarnij"), true);
			// The result is returned unmaterialised; CreateModel sorts it by Name and turns it
			// into an array.
			return _entityManager.GetEntities<Schetchik>(filter);
		}

		private Schetchik[] GetCounters(BaseStandardToirObject standardToirObject, IEnumerable<SpravochnikVidovSchetchikov> counterKinds)
		{
			if (standardToirObject == null)
				throw new ArgumentNullException("standardToirObject");
			if (counterKinds == null)
				throw new ArgumentNullException("counterKinds");

			IEntity[] kindEntities = counterKinds.ToArray();
			// An empty kind list returns early, so the query is never built with an empty In set.
			if (kindEntities.Length == 0)
				return new Schetchik[0];

			var filter = Expression.Equal(Expression.EntityProperty("Tipovoj_AiKI"), standardToirObject)
				& Expression.In(Expression.EntityProperty("Spravochnik_schetchikov"), kindEntities);
			return _entityManager.GetEntities<Schetchik>(filter).ToArray();
		}

		private DannieRuchnie[] GetOrCreateDischarges(BaseRealToirObject toirObject, DateTime date, IEnumerable<Schetchik> counters)
		{
			if (toirObject == null)
				throw new ArgumentNullException("toirObject");

			Schetchik[] cs = counters.ToArray();
			var counterKinds = cs.Select(c => c.Spravochnik_schetchikov);
			List<DannieRuchnie> discharges = GetDischarges(toirObject, date, counterKinds);
			// After duplicate removal there is at most one reading per counter kind, so an equal
			// count is treated as every counter already having a reading.
			if (discharges.Count == cs.Length) // В наличии все нужные показания
				return discharges.ToArray();

			// Example: three counters with stored readings for two of them gives a count of 2
			// versus 3, so this loop creates one new entity for the third counter. New entities
			// are appended after the stored ones, in counter order.
			foreach (Schetchik counter in cs)
			{
				// The match is by counter entity (d.Schetchik), whereas GetDischarges selects
				// readings by counter kind.
				if (!discharges.Any(d => d.Schetchik == counter))
				{
					DannieRuchnie discharge = _entityManager.CreateEntity<DannieRuchnie>();
					discharge.Schetchik = counter;
					discharge.Data = date;
					discharge.Realjnij_AiKI = toirObject;
					// New readings start with both operating-time values at 0 until the user edits
					// them.
					discharge.Narabotka_PPR = 0;
					discharge.Narabotka_SNE = 0;
					discharges.Add(discharge);
				}
			}

			return discharges.ToArray();
		}

		private List<DannieRuchnie> GetDischarges(BaseRealToirObject toirObject, DateTime date, IEnumerable<SpravochnikVidovSchetchikov> counterKinds)
		{
			if (toirObject == null)
				throw new ArgumentNullException("toirObject");

			IEntity[] kindEntities = counterKinds.ToArray();
			if (kindEntities.Length == 0)
				return new List<DannieRuchnie>();

			// Selects readings of this object, on exactly this date, whose counter has one of the
			// requested kinds.
			var filter = Expression.Equal(Expression.EntityProperty("Data"), date)
				& Expression.In(Expression.EntityProperty("Schetchik.Spravochnik_schetchikov"), kindEntities)
				& Expression.Equal(Expression.EntityProperty("Realjnij_AiKI"), toirObject);
			RetrieveOptions<DannieRuchnie> options = new RetrieveOptions<DannieRuchnie>(toirObject.EntityType.Model)
			{
				Filter = filter,
				LoadAllProperties = true,
				OrderBy = new List<OrderByProperty>
				{
					new OrderByProperty(new CombinedEntityPropertyInfo(_dataStructService.GetModel().GetEntityType("Dannie_ruchnie"),
						"Schetchik.Spravochnik_schetchikov.Name"))
				}
			};
			var discharges = _entityManager.GetEntities<DannieRuchnie>(options).ToList();
			// Убираем дубликаты
			for (int i = 1; i < discharges.Count; i++)
			{
				// Only adjacent readings are compared, and the first of each run is kept.
				// Decrementing i makes the loop compare the next element against the same kept
				// one. Example: kinds A, A, A, B become A, B.
				if (discharges[i - 1].Schetchik.Spravochnik_schetchikov == discharges[i].Schetchik.Spravochnik_schetchikov)
				{
					discharges.RemoveAt(i);
					i--;
				}
			}

			return discharges;
		}

		#endregion
	}
}
