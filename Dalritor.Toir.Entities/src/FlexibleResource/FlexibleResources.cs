/*
 * Declares four entity classes, each keeping its data in the inherited indexer, keyed by static
 * IModelPropertyInfo descriptors that have internal setters. Every typed accessor reads and writes
 * through those descriptors, so they must be assigned before any accessor runs. Each class also
 * maps Toir interface members onto its stored properties and fills in defaults where a stored
 * value is null. A flight record (Rejs) is the hub: template fields describe the values on a
 * certificate, concrete fields hold one value per flight, and current-data records tie counter
 * totals and resources to a flight. Rejs.GetFields queries the entity manager for the concrete
 * fields that point back at the flight.
 */
using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Algorithms;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;
namespace Dalritor.Toir.Entities.FlexibleResource
{
	/// <summary>
	/// Flight entity built on Lyuboe_sobitie_VS. Equality compares UID, Target returns the
	/// inherited Objekt_remonta, and GetFields loads the concrete certificate field values stored
	/// for this flight.
	/// </summary>
	public class Rejs : Lyuboe_sobitie_VS, IFlight, IUniqueIdentifiable, IEquatable<IFlight>
	{
		/// <summary>
		/// Derives from the base list, so the base property names stay reachable through
		/// Rejs.PropertyName. Each value equals the name of the matching instance property below,
		/// so the constants can serve as query property paths.
		/// </summary>
		public class PropertyName : Lyuboe_sobitie_VS.PropertyName
		{
			public new const string Nomer_rejsa = "Nomer_rejsa";
			public new const string virt_Rejs_s_zaderzhkoj = "virt_Rejs_s_zaderzhkoj";
			public new const string Vid_poleta = "Vid_poleta";
			public new const string Prichina_zaderzhki = "Prichina_zaderzhki";
			public new const string Metod_ustraneniya = "Metod_ustraneniya";
			public new const string Spravka_o_nalete = "Spravka_o_nalete";
			public new const string Aeroport__Mesto_vileta__1 = "Aeroport__Mesto_vileta__1";
			public new const string Aeroport__Mesto_posadki__1 = "Aeroport__Mesto_posadki__1";
		}
		
		/// <summary>
		/// Entity type id. GetFields also uses it as a property name on PoleRealjnojSpravki, where
		/// it equals PoleRealjnojSpravki.PropertyName.Rejs ("Rejs").
		/// </summary>
		public const string Type = "Rejs";
		
		/// <summary>
		/// Descriptors like this one key the indexer. They default to null and can only be set from
		/// inside this assembly, so the typed property below is usable only after setup assigns
		/// them.
		/// </summary>
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Nomer_rejsaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo virt_Rejs_s_zaderzhkojPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Vid_poletaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Prichina_zaderzhkiPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Metod_ustraneniyaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Spravka_o_naletePropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Aeroport__Mesto_vileta__1PropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Aeroport__Mesto_posadki__1PropertyInfo { get; internal set; }
		
		public string Nomer_rejsa
		{
			get
			{
				// The explicit cast throws InvalidCastException if the stored object is not a
				// string; a null stored value passes through as null.
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Nomer_rejsaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Nomer_rejsaPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Nullable, so an unset value reads as null rather than false. A boxed bool unboxes
		/// directly, and a stored null becomes a null bool?.
		/// </summary>
		public System.Nullable<bool> virt_Rejs_s_zaderzhkoj
		{
			get
			{
				return ((System.Nullable<bool>)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.virt_Rejs_s_zaderzhkojPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.virt_Rejs_s_zaderzhkojPropertyInfo] = value;
			}
		}
		
		public string Vid_poleta
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Vid_poletaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Vid_poletaPropertyInfo] = value;
			}
		}
		
		public string Prichina_zaderzhki
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Prichina_zaderzhkiPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Prichina_zaderzhkiPropertyInfo] = value;
			}
		}
		
		public string Metod_ustraneniya
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Metod_ustraneniyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Metod_ustraneniyaPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Typed reference to the certificate; Certificate exposes the same object as
		/// IWorkCertificate.
		/// </summary>
		public global::Dalritor.Toir.Entities.FlexibleResource.Spravka Spravka_o_nalete
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Spravka)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Spravka_o_naletePropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Spravka_o_naletePropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// The departure and landing references are both typed as BaseOrgStructureElement, so any
		/// element of that hierarchy is accepted.
		/// </summary>
		public global::Dalritor.Toir.Entities.OrgStructure.BaseOrgStructureElement Aeroport__Mesto_vileta__1
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.OrgStructure.BaseOrgStructureElement)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Aeroport__Mesto_vileta__1PropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Aeroport__Mesto_vileta__1PropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.OrgStructure.BaseOrgStructureElement Aeroport__Mesto_posadki__1
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.OrgStructure.BaseOrgStructureElement)(this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Aeroport__Mesto_posadki__1PropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.Rejs.Aeroport__Mesto_posadki__1PropertyInfo] = value;
			}
		}

		/// <inheritdoc />
		public Rejs(EntityType entityType, IEntityManager entityManager) : 
				base(entityType, entityManager)
		{
		}

		/// <inheritdoc />
		public bool Equals(IFlight other)
		{
			// Calls the static object.Equals, which treats two null identifiers as equal. Two
			// different instances with the same UID count as the same flight, and a null other is
			// never equal.
			return (other != null) && Equals(UID, other.Uid);
		}

		/// <inheritdoc />
		public IUniqueIdentifier Uid => UID;

		/// <inheritdoc />
		public IDetail Target => Objekt_remonta;

		/// <summary>
		/// Explicit implementation so that IFlight callers never get a null date. A missing
		/// StartDate reads as DateTimeHelper.MinimumDateTimeInDalritor, while the class's own StartDate
		/// stays nullable.
		/// </summary>
		DateTime IFlight.StartDate => StartDate ?? DateTimeHelper.MinimumDateTimeInDalritor;

		/// <summary>
		/// Returns the stored reference unchanged, so a flight with no certificate yields null.
		/// </summary>
		public IWorkCertificate Certificate => Spravka_o_nalete;

		/// <summary>
		/// Builds one query for all PoleRealjnojSpravki whose Rejs reference is this flight and
		/// returns what the entity manager yields, with the template-field data needed to read each
		/// value requested up front.
		/// </summary>
		public IEnumerable<PoleRealjnojSpravki> GetFields()
		{
			// Type is "Rejs", which names the back-reference on PoleRealjnojSpravki. The filter
			// therefore reads "Rejs == this".
			var filter = Expression.Equal(Expression.EntityProperty(Type), this);
			// The model comes from this flight's own entity type. The two flags ask the loader to
			// include referenced entity types and all child types.
			var options = new RetrieveOptions<PoleRealjnojSpravki>(EntityType.GetModel())
			{
				Filter = filter,
				LoadReferencePropertyEntityTypes = true,
				LoadAllChildTypes = true,
			};
			// Property paths are dot-separated. The char '.' concatenates with the strings, so
			// this line yields "Pole_tipovoj_spravki.Formula" on the next call.
			options.AddPropertyToLoad(PoleRealjnojSpravki.PropertyName.Znachenie, null, true);
			options.AddPropertyToLoad(PoleRealjnojSpravki.PropertyName.Pole_tipovoj_spravki + '.' + PoleTipovojSpravki.PropertyName.Formula, null, true);
			// Preloads the counter-class chain down to the unit's data type.
			// PoleRealjnojSpravki.Value reads through
			// Pole_tipovoj_spravki.Spravochnik_schetchikov, so this is the data it works with.
			options.AddPropertyToLoad(PoleRealjnojSpravki.PropertyName.Pole_tipovoj_spravki + '.' + PoleTipovojSpravki.PropertyName.Spravochnik_schetchikov + ".Edinica_izmereniya.Tip_dannih", null, true);
			options.AddPropertyToLoad(PoleRealjnojSpravki.PropertyName.Pole_tipovoj_spravki + '.' + PoleTipovojSpravki.PropertyName.Spravochnik_schetchikov + ".Inkrement_Narabotka", null, true);
			// The result comes straight from the entity manager. Any caching or deferred
			// enumeration depends on that implementation.
			return EntityManager.GetEntities<PoleRealjnojSpravki>(options);
		}
	}

	/// <summary>
	/// Template certificate field. It stores how its value is set (Zadaem_znachenie), which
	/// certificate it belongs to, a placement path and a counter class, and adapts these to
	/// IStandardWorkCertificateField.
	/// </summary>
	public class PoleTipovojSpravki : BaseEntity, IStandardWorkCertificateField, IUniqueIdentifiable
	{
		/// <summary>ИД вида сущности.</summary>
		public const string Type = "Pole_tipovoj_spravki";
		/// <summary>
		/// Unlike Rejs.PropertyName, this list does not derive from a base list, so only these
		/// names are reachable through PoleTipovojSpravki.PropertyName.
		/// </summary>
		public new class PropertyName
		{
			public const string Zadaem_znachenie = "Zadaem_znachenie";
			public const string Uchastvuet_v_raznose_narabotok = "Uchastvuet_v_raznose_narabotok";
			public const string Spravochnik_schetchikov = "Spravochnik_schetchikov";
			public const string Tipovaya_spravka = "Tipovaya_spravka";
			public const string Putj = "Putj";
			public const string Formula = "Formula";
			public const string Uchastvuet_pri_vvode_dannih = "Uchastvuet_pri_vvode_dannih";
			public const string Naimenovanie_dlya_mobiljnogo_prilozheniya = "Naimenovanie_dlya_mobiljnogo_prilozheniya";
			public const string Gruppa_dlya_mobiljnogo_prilozheniya = "Gruppa_dlya_mobiljnogo_prilozheniya";
		}
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Zadaem_znacheniePropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Uchastvuet_v_raznose_narabotokPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Spravochnik_schetchikovPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Tipovaya_spravkaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo PutjPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo FormulaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Uchastvuet_pri_vvode_dannihPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Naimenovanie_dlya_mobiljnogo_prilozheniyaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Gruppa_dlya_mobiljnogo_prilozheniyaPropertyInfo { get; internal set; }
		
		/// <summary>
		/// Raw string behind FieldType. Only the three exact literals matched in FieldType are
		/// recognised; any other text reads back as Increment.
		/// </summary>
		public string Zadaem_znachenie
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Zadaem_znacheniePropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Zadaem_znacheniePropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// A null here makes UsedInCertificateDelivery false.
		/// </summary>
		public System.Nullable<bool> Uchastvuet_v_raznose_narabotok
		{
			get
			{
				return ((System.Nullable<bool>)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Uchastvuet_v_raznose_narabotokPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Uchastvuet_v_raznose_narabotokPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.SpravochnikVidovSchetchikov Spravochnik_schetchikov
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.SpravochnikVidovSchetchikov)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Spravochnik_schetchikovPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Spravochnik_schetchikovPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.SpravkaTipovaya Tipovaya_spravka
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.SpravkaTipovaya)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Tipovaya_spravkaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Tipovaya_spravkaPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Exposed to the interface as Path (IStandardPlacement).
		/// </summary>
		public global::Dalritor.Toir.Entities.ToirObjectStructure.IncludedInToirObjectStructure Putj
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.ToirObjectStructure.IncludedInToirObjectStructure)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.PutjPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.PutjPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Loaded by Rejs.GetFields along the path Pole_tipovoj_spravki.Formula.
		/// </summary>
		public string Formula
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.FormulaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.FormulaPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// A null here makes UsedInDataEditing true, the opposite default from
		/// Uchastvuet_v_raznose_narabotok.
		/// </summary>
		public System.Nullable<bool> Uchastvuet_pri_vvode_dannih
		{
			get
			{
				return ((System.Nullable<bool>)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Uchastvuet_pri_vvode_dannihPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Uchastvuet_pri_vvode_dannihPropertyInfo] = value;
			}
		}
		
		public string Naimenovanie_dlya_mobiljnogo_prilozheniya
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Naimenovanie_dlya_mobiljnogo_prilozheniyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Naimenovanie_dlya_mobiljnogo_prilozheniyaPropertyInfo] = value;
			}
		}
		
		public string Gruppa_dlya_mobiljnogo_prilozheniya
		{
			get
			{
				return ((string)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Gruppa_dlya_mobiljnogo_prilozheniyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki.Gruppa_dlya_mobiljnogo_prilozheniyaPropertyInfo] = value;
			}
		}

		/// <inheritdoc />
		public PoleTipovojSpravki(EntityType entityType, IEntityManager entityManager) : 
				base(entityType, entityManager)
		{
		}

		#region Implementation of IStandardWorkCertificateField

		/// <summary>
		/// Returns the typed certificate reference, which is null when it is unset.
		/// </summary>
		public IStandardWorkCertificate Owner => Tipovaya_spravka;

		public IStandardPlacement Path => Putj;

		/// <summary>
		/// Unset means not used: a null flag yields false.
		/// </summary>
		public bool UsedInCertificateDelivery => Uchastvuet_v_raznose_narabotok ?? false;

		/// <summary>
		/// Unset means used: a null flag yields true. Changing either default changes how every
		/// field without a stored flag behaves.
		/// </summary>
		public bool UsedInDataEditing => Uchastvuet_pri_vvode_dannih ?? true;

		/// <summary>
		/// The counter class also gives ValueHelper its context when PoleRealjnojSpravki builds a
		/// value.
		/// </summary>
		public ICounterClass CounterClass => Spravochnik_schetchikov;

		/// <summary>
		/// Explicit interface implementation that forwards to BaseEntity.Name, so callers holding
		/// the interface get the base entity's name.
		/// </summary>
		string IStandardWorkCertificateField.Name => base.Name;

		/// <inheritdoc cref="IStandardWorkCertificateField.FieldType" />
		public static class FieldTypeValues
		{
			/// <summary>Инкремент</summary>
			public const string INCREMENT = "Инкремент";
			/// <summary>Наработка ППР</summary>
			public const string TOTAL_PPR = "Наработка ППР";
			/// <summary>Наработка СНЭ</summary>
			public const string TOTAL_SNE = "Наработка СНЭ";
		}

		/// <summary>Получает или задает тип поля.</summary>
		public WorkCertificateFieldType FieldType
		{
			get
			{
				// The match is an exact, case-sensitive ordinal compare on the literals, which
				// repeat the FieldTypeValues constants and must stay in step with them. A null
				// string also falls to default.
				switch (Zadaem_znachenie)
				{
					case @"Инкремент":
						return WorkCertificateFieldType.Increment;
					case @"Наработка ППР":
						return WorkCertificateFieldType.TotalPpr;
					case @"Наработка СНЭ":
						return WorkCertificateFieldType.TotalSne;
					// Unknown text is read as Increment rather than rejected. For example,
					// "Наработка  ППР" with two spaces returns Increment.
					default: return WorkCertificateFieldType.Increment;
				}
			}
			set
			{
				// Only the three kinds the getter can return are writable, so setting a value and
				// reading it back gives the same kind.
				switch (value)
				{
					case WorkCertificateFieldType.Increment:
						Zadaem_znachenie = @"Инкремент";
						break;
					case WorkCertificateFieldType.TotalSne:
						Zadaem_znachenie = @"Наработка СНЭ";
						break;
					case WorkCertificateFieldType.TotalPpr:
						Zadaem_znachenie = @"Наработка ППР";
						break;
					// TotalGuarantee exists in the enum but has no stored text here, so it is
					// rejected the same way as any undefined value.
					case WorkCertificateFieldType.TotalGuarantee:
						throw new ArgumentOutOfRangeException(nameof(value));
					default:
						throw new ArgumentOutOfRangeException(nameof(value));
				}
			}
		}
		#endregion

		#region Implementation of IUniqueIdentifiable

		/// <inheritdoc />
		public IUniqueIdentifier Uid => UID;

		#endregion

		
	}

	/// <summary>
	/// Concrete field value on one flight: a decimal together with its template field and its
	/// flight. GetFields on Rejs queries these by the Rejs reference.
	/// </summary>
	public class PoleRealjnojSpravki : BaseEntity, IWorkCertificateField, IUniqueIdentifiable
	{
		public new class PropertyName
		{
			public const string Znachenie = "Znachenie";
			public const string Pole_tipovoj_spravki = "Pole_tipovoj_spravki";
			/// <summary>
			/// Must equal Rejs.Type, because Rejs.GetFields filters on the property named by that
			/// constant.
			/// </summary>
			public const string Rejs = "Rejs";
		}
		
		/// <summary>ИД вида сущности.</summary>
		public const string Type = "Pole_realjnoj_spravki";
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo ZnacheniePropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Pole_tipovoj_spravkiPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo RejsPropertyInfo { get; internal set; }
		
		/// <summary>
		/// Stored as a nullable decimal; Value hands it to ValueHelper together with the template
		/// field's counter class.
		/// </summary>
		public System.Nullable<decimal> Znachenie
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.ZnacheniePropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.ZnacheniePropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki Pole_tipovoj_spravki
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.PoleTipovojSpravki)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.Pole_tipovoj_spravkiPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.Pole_tipovoj_spravkiPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Rejs Rejs
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Rejs)(this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.RejsPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.PoleRealjnojSpravki.RejsPropertyInfo] = value;
			}
		}

		/// <inheritdoc />
		public PoleRealjnojSpravki(EntityType entityType, IEntityManager entityManager) : 
				base(entityType, entityManager)
		{
		}

		#region Implementation of IWorkCertificateField

		/// <summary>
		/// Returns the template field as IStandardWorkCertificateField, giving access to its field
		/// type, formula and counter class.
		/// </summary>
		public IStandardWorkCertificateField StandardField => Pole_tipovoj_spravki;

		public IFlight Flight => Rejs;

		/// <summary>
		/// Requires Pole_tipovoj_spravki to be set: the getter dereferences it, so a null template
		/// field throws NullReferenceException. Rejs.GetFields preloads the counter class this
		/// reads.
		/// </summary>
		public IValue Value => ValueHelper.GetValue(Znachenie, Pole_tipovoj_spravki.Spravochnik_schetchikov);

		#endregion

		/// <inheritdoc />
		public IUniqueIdentifier Uid => UID;

		
	}

	/// <summary>
	/// Current-data record for one counter on one real object at a date. It holds the accumulated
	/// and remaining amounts for three kinds, a flight and four resource references, and exposes
	/// them through ICalculatedCounterTotalValue.
	/// </summary>
	public class DannieAktualjnie : BaseEntity, ICalculatedCounterTotalValue, ICounterTotalValue, IUniqueIdentifiable
	{
		/// <summary>ИД вида сущности.</summary>
		public const string Type = "Dannie_aktualjnie";
		/// <summary>
		/// Like the other nested lists, this one does not derive from a base list, so only these
		/// names are reachable through DannieAktualjnie.PropertyName.
		/// </summary>
		public new class PropertyName
		{
			public const string Data = "Data";
			public const string Narabotka_PPR = "Narabotka_PPR";
			public const string Narabotka_SNE = "Narabotka_SNE";
			public const string Narabotka_Garantiya = "Narabotka_Garantiya";
			public const string Ostatok_PPR = "Ostatok_PPR";
			public const string Ostatok_SNE = "Ostatok_SNE";
			public const string Ostatok_Garantiya = "Ostatok_Garantiya";
			public const string Realjnij_AiKI = "Realjnij_AiKI";
			public const string Schetchik = "Schetchik";
			public const string Rejs = "Rejs";
			public const string Resurs_Naznachennij = "Resurs_Naznachennij";
			public const string Resurs_Mezhremontnij = "Resurs_Mezhremontnij";
			public const string Resurs_Do_1_remonta = "Resurs_Do_1_remonta";
			public const string Resurs_Garantiya = "Resurs_Garantiya";
		}
		
		/// <summary>
		/// As with the other classes, these descriptors must be assigned before the properties
		/// below are read or written.
		/// </summary>
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo DataPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Narabotka_PPRPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Narabotka_SNEPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Narabotka_GarantiyaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Ostatok_PPRPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Ostatok_SNEPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Ostatok_GarantiyaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Realjnij_AiKIPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo SchetchikPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo RejsPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Resurs_NaznachennijPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Resurs_MezhremontnijPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Resurs_Do_1_remontaPropertyInfo { get; internal set; }
		
		public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Resurs_GarantiyaPropertyInfo { get; internal set; }
		
		public System.Nullable<System.DateTime> Data
		{
			get
			{
				return ((System.Nullable<System.DateTime>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.DataPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.DataPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Each Narabotka_ value is paired with an Ostatok_ value of the same kind; the interface
		/// exposes the pairs as TotalX and RemainderX.
		/// </summary>
		public System.Nullable<decimal> Narabotka_PPR
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_PPRPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_PPRPropertyInfo] = value;
			}
		}
		
		public System.Nullable<decimal> Narabotka_SNE
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_SNEPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_SNEPropertyInfo] = value;
			}
		}
		
		public System.Nullable<decimal> Narabotka_Garantiya
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_GarantiyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Narabotka_GarantiyaPropertyInfo] = value;
			}
		}
		
		public System.Nullable<decimal> Ostatok_PPR
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_PPRPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_PPRPropertyInfo] = value;
			}
		}
		
		public System.Nullable<decimal> Ostatok_SNE
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_SNEPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_SNEPropertyInfo] = value;
			}
		}
		
		public System.Nullable<decimal> Ostatok_Garantiya
		{
			get
			{
				return ((System.Nullable<decimal>)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_GarantiyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Ostatok_GarantiyaPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// Typed as BaseRealToirObject and exposed to the interface as IDetail.
		/// </summary>
		public global::Dalritor.Toir.Entities.ToirObjectStructure.BaseRealToirObject Realjnij_AiKI
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.ToirObjectStructure.BaseRealToirObject)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Realjnij_AiKIPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Realjnij_AiKIPropertyInfo] = value;
			}
		}
		
		/// <summary>
		/// The counter passed to ValueHelper for all six amounts, so every amount is built against
		/// the same counter.
		/// </summary>
		public global::Dalritor.Toir.Entities.FlexibleResource.Schetchik Schetchik
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Schetchik)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.SchetchikPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.SchetchikPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Rejs Rejs
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Rejs)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.RejsPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.RejsPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Resurs Resurs_Naznachennij
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Resurs)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_NaznachennijPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_NaznachennijPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Resurs Resurs_Mezhremontnij
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Resurs)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_MezhremontnijPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_MezhremontnijPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Resurs Resurs_Do_1_remonta
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Resurs)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_Do_1_remontaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_Do_1_remontaPropertyInfo] = value;
			}
		}
		
		public global::Dalritor.Toir.Entities.FlexibleResource.Resurs Resurs_Garantiya
		{
			get
			{
				return ((global::Dalritor.Toir.Entities.FlexibleResource.Resurs)(this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_GarantiyaPropertyInfo]));
			}
			set
			{
				this[global::Dalritor.Toir.Entities.FlexibleResource.DannieAktualjnie.Resurs_GarantiyaPropertyInfo] = value;
			}
		}

		/// <inheritdoc />
		public DannieAktualjnie(EntityType entityType, IEntityManager entityManager) : 
				base(entityType, entityManager)
		{
		}

		/// <inheritdoc />
		public IUniqueIdentifier Uid => UID;
		/// <summary>
		/// Returns the stored counter reference, which is null when it is unset.
		/// </summary>
		public ICounter Counter => Schetchik;

		public IDetail Detail => Realjnij_AiKI;

		/// <summary>
		/// A missing date reads as DateTimeHelper.MinimumDateTimeInDalritor, the same fallback Rejs
		/// uses for its start date.
		/// </summary>
		public DateTime DateTime => Data ?? DateTimeHelper.MinimumDateTimeInDalritor;
		/// <summary>
		/// Each amount goes through ValueHelper with the stored nullable decimal and Schetchik. An
		/// unset amount still reaches ValueHelper as null.
		/// </summary>
		public IValue TotalSne => ValueHelper.GetValue(Narabotka_SNE, Schetchik);
		public IValue TotalPpr => ValueHelper.GetValue(Narabotka_PPR, Schetchik);
		public IValue TotalGuarantee => ValueHelper.GetValue(Narabotka_Garantiya, Schetchik);
		/// <summary>
		/// Remainders follow the same pattern as the totals above, one per kind.
		/// </summary>
		public IValue RemainderSne => ValueHelper.GetValue(Ostatok_SNE, Schetchik);
		public IValue RemainderPpr => ValueHelper.GetValue(Ostatok_PPR, Schetchik);
		public IValue RemainderGuarantee => ValueHelper.GetValue(Ostatok_Garantiya, Schetchik);
		/// <summary>
		/// Returns the stored flight reference, which is null when the record has no flight.
		/// </summary>
		public IFlight Flight => Rejs;
		/// <summary>
		/// Each interface name maps to its own stored reference: BeforeFirstRepair reads
		/// Resurs_Do_1_remonta and BetweenRepair reads Resurs_Mezhremontnij.
		/// </summary>
		public IResource ResourceAssigned => Resurs_Naznachennij;
		public IResource ResourceBeforeFirstRepair => Resurs_Do_1_remonta;
		public IResource ResourceBetweenRepair => Resurs_Mezhremontnij;
		public IResource ResourceGuarantee => Resurs_Garantiya;
		/// <summary>
		/// Always null: this record stores no increment.
		/// </summary>
		public IValue Increment => null;
		
	}
}
