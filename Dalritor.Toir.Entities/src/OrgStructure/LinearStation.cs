/*
 * Adds a nullable integer coefficient and lookups for records tied to this station. Aircraft are
 * the child entities linked here through Mesto_hraneniya, and two methods gather each aircraft's
 * events in a date range. The Sluchay_travmatizma_ITP lookup filters child entities directly.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Planning;
using System;
using System.Linq;

namespace Dalritor.Toir.Entities.OrgStructure
{
	// ReSharper disable InconsistentNaming
	public class LinearStation : BaseOrgStructureElement, IStation
	{
		#region Type Registration

		public new const string Type = "Linejnaya_stanciya";

		#endregion

		#region Properties

		public static IModelPropertyInfo Koefficient_sroka_dostavkiPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Koefficient_sroka_dostavki)]
		public int? Koefficient_sroka_dostavki
		{
			get { return (int?)this[Koefficient_sroka_dostavkiPropertyInfo]; }
			set { this[Koefficient_sroka_dostavkiPropertyInfo] = value; }
		}

		#endregion
		public LinearStation(EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager)
		{
		}

		public Aircraft[] GetVSArray()
		{
			// Fetched again on every call, so calling both event methods below fetches the
			// aircraft twice.
			var result = base.GetChildEntities<Aircraft>("Mesto_hraneniya", false);
			return result.ToArray();
		}
		public ZamechanieSpecialistaPPI[] GetZamechanieSpecialistaPPIArray(DateTime startDate, DateTime finishDate)
		{
			// Results are joined in aircraft order: aircraft holding 2, 0 and 1 events give an
			// array of 3.
			return GetVSArray().SelectMany(vs => vs.GetEventArray<ZamechanieSpecialistaPPI>(startDate, finishDate)).ToArray();
		}
		public SluchaySrabativaniyaAvarijnihRadiomayakov[] GetSluchaySrabatyvaniyaAvariynyhRadomayakovArray(DateTime startDate, DateTime finishDate)
		{
			return GetVSArray().SelectMany(vs => vs.GetEventArray<SluchaySrabativaniyaAvarijnihRadiomayakov>(startDate, finishDate)).ToArray();
		}
	  public Sluchay_travmatizma_ITP[] GetSluchayTravmatizmaITPArray(DateTime startDate, DateTime finishDate)
		{
			// The link property is named by this class's own Type constant, Linejnaya_stanciya.
			// The three conditions, joined with &, require startDate <= Data < finishDate, so a
			// record at exactly finishDate is left out and startDate >= finishDate matches
			// nothing.
			Expression filter = Expression.Equal(Expression.EntityProperty(Type), this) 
										& Expression.MoreOrEqual(Expression.EntityProperty("Data"), startDate)
										& Expression.Less(Expression.EntityProperty("Data"), finishDate);

			// Sorted ascending by Date; records with equal dates keep the order the child lookup
			// returned.
			return base.GetChildEntities<Sluchay_travmatizma_ITP>(filter, false).OrderBy(it => it.Date).ToArray();
		}

		public new class PropertyName : BaseOrgStructureElement.PropertyName
		{
			public const string Koefficient_sroka_dostavki = "Koefficient_sroka_dostavki";
		}
	}
}
