/*
 * Models an aircraft record as an entity whose typed properties read and write the entity indexer,
 * keyed by static property descriptors that must be assigned before any accessor is used. The
 * query helpers build filter Expressions over model property names. They hand these to the entity
 * manager, or to GetChildEntities, to fetch installed structure elements, aircraft linked to a
 * standard object, child items and dated events. GetEventArray picks its date property by event
 * type and accepts only two event types. GetPropertiesUpdatedWith extends the base list of
 * dependent properties when "Tipovoj_objekt_remonta" changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.OrgStructure;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
	public class Aircraft : BaseRealToirObject
	{
		/// <summary>
		/// Hides the base Type; inside this class an unqualified Type resolves to "VS", which
		/// GetEventArray uses as the name of the event property that references the aircraft.
		/// </summary>
		public new const string Type = "VS";
		/// <summary>
		/// Maps C# member names to model property names; some differ, e.g. BoardNumber is stored
		/// under "Registracionnij_nomer" and Mesto_bazirovaniya under "Mesto_bazirovaniya_1".
		/// </summary>
		public new class PropertyName : BaseRealToirObject.PropertyName
		{
			public new const string BoardNumber = "Registracionnij_nomer";
			public new const string Komplektaciya = "Komplektaciya";
			public new const string BortovoyNomer = "Bortovoj_nomer";
			public new const string Variant__naznachenie_ = "Variant__naznachenie_";
			public new const string Konservaciya = "Konservaciya";
			public new const string Nomer_VS_v_missii = "Nomer_VS_v_missii";
			public new const string Status_opredeleniya_sostava = "Status_opredeleniya_sostava";
			public new const string RootAdditional = "Dop_atributi";
			public new const string Mesto_bazirovaniya = "Mesto_bazirovaniya_1";
			public new const string SvidOGosRegistracii = "SvidOGosRegistracii";
		}

		#region Constructor
		public Aircraft(EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager)
		{
		}
		#endregion //Constructor

		#region Свойства
		#region Аттрибуты свойств с модели
		/// <summary>
		/// Static descriptors with internal setters are shared by every instance; each accessor
		/// below indexes with one, so they must be set before any accessor is called.
		/// </summary>
		public static IModelPropertyInfo BoardNumberPropertyInfo { get; internal set; }

		public static IModelPropertyInfo KomplektaciyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo BortovoyNomerPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Variant__naznachenie_PropertyInfo { get; internal set; }

		public static IModelPropertyInfo KonservaciyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Nomer_VS_v_missiiPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Status_opredeleniya_sostavaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo RootAdditionalPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Mesto_bazirovaniyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo SvidOGosRegistraciiPropertyInfo { get; internal set; }
		#endregion Аттрибуты свойств с модели

		#region Свойства
		public string BoardNumber
		{
			// The cast passes null through but throws if the stored value is not a string; the
			// other string accessors behave the same way.
			get { return (string)this[BoardNumberPropertyInfo]; }
			set { this[BoardNumberPropertyInfo] = value; }
		}

		/// <summary>
		/// Комплектация (для ВС серийного производства)
		/// </summary>
		public string Komplektaciya
		{
			get { return (string)this[KomplektaciyaPropertyInfo]; }
			set { this[KomplektaciyaPropertyInfo] = value; }
		}

		/// <summary>
		/// Бортовые номера (для ВС мобилизационного резерва)
		/// </summary>
		public string BortovoyNomer
		{
			get { return (string)this[BortovoyNomerPropertyInfo]; }
			set { this[BortovoyNomerPropertyInfo] = value; }
		}

		/// <summary>
		/// Варианты назначения (для ВС тренажноре назначение)
		/// </summary>
		public string Variant__naznachenie_
		{
			get { return (string)this[Variant__naznachenie_PropertyInfo]; }
			set { this[Variant__naznachenie_PropertyInfo] = value; }
		}

		/// <summary>
		/// Консервация (для ВС мобилизационного резерва)
		/// </summary>
		public string Konservaciya
		{
			get { return (string)this[KonservaciyaPropertyInfo]; }
			set { this[KonservaciyaPropertyInfo] = value; }
		}

		/// <summary>
		/// Номер ВС в миссии (для опытных и спецсамолётов)
		/// </summary>
		public string Nomer_VS_v_missii
		{
			get { return (string)this[Nomer_VS_v_missiiPropertyInfo]; }
			set { this[Nomer_VS_v_missiiPropertyInfo] = value; }
		}

		/// <summary>
		/// Состав определен или не определен
		/// </summary>
		public string Status_opredeleniya_sostava
		{
			get { return (string)this[Status_opredeleniya_sostavaPropertyInfo]; }
			set { this[Status_opredeleniya_sostavaPropertyInfo] = value; }
		}

		public RootAdditional RootAdditional
		{
			get { return (RootAdditional)this[RootAdditionalPropertyInfo]; }
			set { this[RootAdditionalPropertyInfo] = value; }
		}

		/// <summary>
		/// Reference properties return the linked entity cast to its class, so a stored value of
		/// another type throws on read.
		/// </summary>
		public BaseOrgStructureElement Mesto_bazirovaniya
		{
			get { return (BaseOrgStructureElement)this[Mesto_bazirovaniyaPropertyInfo]; }
			set { this[Mesto_bazirovaniyaPropertyInfo] = value; }
		}

		public DokumentIzdeliya SvidOGosRegistracii
		{
			get { return (DokumentIzdeliya)this[SvidOGosRegistraciiPropertyInfo]; }
			set { this[SvidOGosRegistraciiPropertyInfo] = value; }
		}
		#endregion
		#endregion

		#region Methods
		/// <summary>
		/// Fetches elements whose "Ustanovlen_na_VS" references this aircraft. PossibleChildTypes
		/// lets subtypes of the base element type match. A null propertiesToLoad falls back to the
		/// properties that elType.GetProperties(true) returns.
		/// </summary>
		public IEnumerable<BaseElementOfRealToirObjectStructure> GetAllInstalledOnAircraftDetails(IEnumerable<IRuntimePropertyInfo> propertiesToLoad = null)
		{
			EntityType elType = EntityType.GetModel().GetEntityType("Bazovij_element_sostava_objekta_TOiR");
			var expr = Expression.Equal(Expression.EntityProperty("Ustanovlen_na_VS"), this);
			var retrieveOptions = new RetrieveOptions<BaseElementOfRealToirObjectStructure>(EntityType.GetModel())
			{
				Filter = expr,
				PossibleChildTypes = elType.GetChildTypesAndSelf()
			};
			retrieveOptions.AddProperties(
				   propertiesToLoad ?? elType.GetProperties(true)
				);
			return EntityManager.GetEntities<BaseElementOfRealToirObjectStructure>(retrieveOptions);
		}

		/// <summary>
		/// Returns aircraft whose "Tipovoj_objekt_remonta" reference is set, using the filter
		/// overload of GetEntities without extra retrieve options.
		/// </summary>
		public static IEnumerable<Aircraft> GetSpecifiedAircrafts(IEntityManager entityManager)
		{
			var expr = Expression.IsNotNull(
					Expression.EntityProperty("Tipovoj_objekt_remonta"));
			return entityManager.GetEntities<Aircraft>(expr);
		}

		/// <summary>
		/// Matches aircraft whose "Tipovoj_objekt_remonta" is one of the given modifications; model
		/// only builds the retrieve options, entityManager runs the query, and all properties are
		/// loaded.
		/// </summary>
		public static IEnumerable<Aircraft> GetAircraftsWithModifications(IEnumerable<StandardAircraftModification> aircraftModifications, IEntityManager entityManager, IModel model)
		{
			Expression _expression = Expression.In(
				Expression.EntityProperty("Tipovoj_objekt_remonta"),
				aircraftModifications.Cast<IEntity>().ToArray());

			return entityManager.GetEntities(new RetrieveOptions<Aircraft>(model)
			{
				Filter = _expression,
				LoadAllProperties = true
			});
		}

		public BazovoeOsnovnoeIzdelieVS[] GetIzdelieVsArray()
		{
			// Child entities are appended type by type, so the array is grouped in this fixed
			// order: Dvigatelj, VSU, Glavnij_reduktor, then ResursnijUzelIliDetalj.
			List<BazovoeOsnovnoeIzdelieVS> chList = new List<BazovoeOsnovnoeIzdelieVS>();
			chList.AddRange(GetChildEntities<Dvigatelj>("Ustanovlen_na_VS"));
			chList.AddRange(GetChildEntities<VSU>("Ustanovlen_na_VS"));
			chList.AddRange(GetChildEntities<Glavnij_reduktor>("Ustanovlen_na_VS"));
			chList.AddRange(GetChildEntities<ResursnijUzelIliDetalj>("Ustanovlen_na_VS"));
			return chList.ToArray();
		}

		/// <summary>
		/// Selects events of this aircraft in the half-open range from startDate up to finishDate,
		/// so an event dated exactly finishDate is excluded.
		/// </summary>
		public TAircraftEvent[] GetEventArray<TAircraftEvent>(DateTime startDate, DateTime finishDate)
			where TAircraftEvent : BaseDalritorModelEntity, IBaseAircraftEvent
		{
			Expression expression;
			// Both supported types use a date property named "Data"; the first takes it from the
			// constant, the second from a literal.
			if (typeof(TAircraftEvent) == typeof(ZamechanieSpecialistaPPI))
			{
				expression = Expression.Equal(Expression.EntityProperty(Type), this)
					& Expression.MoreOrEqual(Expression.EntityProperty(ZamechanieSpecialistaPPI.PropertyName.Date), startDate)
					& Expression.Less(Expression.EntityProperty(ZamechanieSpecialistaPPI.PropertyName.Date), finishDate);
			}
			else if (typeof(TAircraftEvent) == typeof(SluchaySrabativaniyaAvarijnihRadiomayakov))
			{
				expression = Expression.Equal(Expression.EntityProperty(Type), this)
					& Expression.MoreOrEqual(Expression.EntityProperty("Data"), startDate)
					& Expression.Less(Expression.EntityProperty("Data"), finishDate);
			}
			else
			{
				// Any event type other than the two above throws, even if it meets the generic
				// constraints.
				throw new InvalidCastException();
			}
			// Results are sorted ascending by Date after retrieval.
			return
				GetChildEntities<TAircraftEvent>(expression)
					.OrderBy(it => it.Date)
					.ToArray();
		}
		#endregion //Methods

		#region ILogObject

		public override bool IsAircraft { get { return true; } }

		/// <inheritdoc/>
		public override IEnumerable<string> GetPropertiesUpdatedWith(string propInfoName)
		{
			// Copies the base result into a list so extra names can be appended.
			List<string> res = base.GetPropertiesUpdatedWith(propInfoName).ToList();

			// Example: if the base returns no names for "Tipovoj_objekt_remonta", the result is
			// ["Tipovoj_objekt_remonta", "Priznak_pasporta", "Organizaciya_izgotovitelj_1"]; other
			// names return the base list unchanged.
			if (propInfoName == "Tipovoj_objekt_remonta")
			{
				res.Add("Tipovoj_objekt_remonta");
				res.Add("Priznak_pasporta");
				res.Add("Organizaciya_izgotovitelj_1");
			}

			return res;
		}
		#endregion
	}
}
