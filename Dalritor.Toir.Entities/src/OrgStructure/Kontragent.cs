/*
 * Extends the org structure element with many descriptive fields: nullable flags, free strings and
 * references to other entities, all stored the same way as in the base class. Each accessor reads
 * or writes the inherited indexer through its own static IModelPropertyInfo, and each getter casts
 * the boxed result back to the declared type. Nothing here validates, converts or cross-checks
 * values, and every setter passes its value straight to the indexer. The nested PropertyName class
 * extends the base one, so every name the attributes use, inherited or new, can be reached through
 * Kontragent.PropertyName.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Dictionary;
using System;

namespace Dalritor.Toir.Entities.OrgStructure
{
	// ReSharper disable InconsistentNaming
	public class Kontragent : BaseOrgStructureElement
	{
		#region Type Registration

		/// <summary>
		/// Hides the inherited Type constant: Kontragent.Type yields this value, while
		/// BaseOrgStructureElement.Type still yields the base value, because a constant is chosen
		/// by the type named in the code and not by the runtime type of an instance.
		/// </summary>
		public const string Type = "Kontragent";

		#endregion

		#region Properties

		/// <summary>
		/// Every PropertyInfo here has an internal setter, so only code in this assembly can assign
		/// it. Each accessor is paired with its info by name alone, so pairing a property with the
		/// wrong info would still compile.
		/// </summary>
		public static IModelPropertyInfo NerezidentPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Nerezident)]
		public bool? Nerezident
		{
			// Unboxing to bool? turns a stored null into null and a stored bool into its value,
			// but a stored value of any other type throws InvalidCastException. This holds for
			// every bool? property in this class.
			get { return (bool?)this[NerezidentPropertyInfo]; }
			set { this[NerezidentPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Naimenovanie_kratkoe_anglPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Naimenovanie_kratkoe_angl)]
		public string Naimenovanie_kratkoe_angl
		{
			// A reference cast: null stays null and a non-string value throws
			// InvalidCastException. Empty strings come back as stored, with no trimming; the same
			// holds for every string property below.
			get { return (string)this[Naimenovanie_kratkoe_anglPropertyInfo]; }
			set { this[Naimenovanie_kratkoe_anglPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Polnoe_naimenovaniePropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Polnoe_naimenovanie)]
		public string Polnoe_naimenovanie
		{
			get { return (string)this[Polnoe_naimenovaniePropertyInfo]; }
			set { this[Polnoe_naimenovaniePropertyInfo] = value; }
		}

		public static IModelPropertyInfo KratkoeNaimenovaniePropertyInfo { get; internal set; }

		/// <summary>
		/// Stored separately from the other name fields; setting one does not fill or change any
		/// other.
		/// </summary>
		[ModelProperty(PropertyName.KratkoeNaimenovanie)]
		public string KratkoeNaimenovanie
		{
			get { return (string)this[KratkoeNaimenovaniePropertyInfo]; }
			set { this[KratkoeNaimenovaniePropertyInfo] = value; }
		}

		public static IModelPropertyInfo OPFPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OPF)]
		public Vidi_OPF OPF
		{
			// The setter accepts only Vidi_OPF at compile time, but the indexer returns an untyped
			// object. A wrong entity placed under this key by other means therefore fails here,
			// when it is read, not when it is written.
			get { return (Vidi_OPF)this[OPFPropertyInfo]; }
			set { this[OPFPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YurFizLicoPropertyInfo { get; internal set; }

		/// <summary>
		/// Unlike OPF, this reference is typed only as IEntity, so any entity passes the cast and
		/// callers must test the concrete type themselves.
		/// </summary>
		[ModelProperty(PropertyName.YurFizLico)]
		public IEntity YurFizLico
		{
			get { return (IEntity)this[YurFizLicoPropertyInfo]; }
			set { this[YurFizLicoPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Naimenovanie_polnoe_anglPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Naimenovanie_polnoe_angl)]
		public string Naimenovanie_polnoe_angl
		{
			get { return (string)this[Naimenovanie_polnoe_anglPropertyInfo]; }
			set { this[Naimenovanie_polnoe_anglPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Zavisimostj_po_MSFOPropertyInfo { get; internal set; }

		/// <summary>
		/// Same untyped pattern as YurFizLico: the cast checks only that the stored object
		/// implements IEntity.
		/// </summary>
		[ModelProperty(PropertyName.Zavisimostj_po_MSFO)]
		public IEntity Zavisimostj_po_MSFO
		{
			get { return (IEntity)this[Zavisimostj_po_MSFOPropertyInfo]; }
			set { this[Zavisimostj_po_MSFOPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaMestomBazirovaniyaVSPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaMestomBazirovaniyaVS)]
		public bool? YavlyaetsyaMestomBazirovaniyaVS
		{
			get { return (bool?)this[YavlyaetsyaMestomBazirovaniyaVSPropertyInfo]; }
			set { this[YavlyaetsyaMestomBazirovaniyaVSPropertyInfo] = value; }
		}

		public static IModelPropertyInfo INNPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.INN)]
		public string INN
		{
			get { return (string)this[INNPropertyInfo]; }
			set { this[INNPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OGRNPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OGRN)]
		public string OGRN
		{
			get { return (string)this[OGRNPropertyInfo]; }
			set { this[OGRNPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKVEDPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKVED)]
		public string OKVED
		{
			get { return (string)this[OKVEDPropertyInfo]; }
			set { this[OKVEDPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKPOPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKPO)]
		public string OKPO
		{
			get { return (string)this[OKPOPropertyInfo]; }
			set { this[OKPOPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Golovnoj_kontragentPropertyInfo { get; internal set; }

		/// <summary>
		/// Points to another Kontragent, so instances can form chains through this link as well as
		/// through the inherited Parent. The two links are stored under different names and are
		/// independent.
		/// </summary>
		[ModelProperty(PropertyName.Golovnoj_kontragent)]
		public Kontragent Golovnoj_kontragent
		{
			// A stored BaseOrgStructureElement that is not a Kontragent throws
			// InvalidCastException here, even though it would be a valid Parent.
			get { return (Kontragent)this[Golovnoj_kontragentPropertyInfo]; }
			set { this[Golovnoj_kontragentPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKONHPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKONH)]
		public string OKONH
		{
			get { return (string)this[OKONHPropertyInfo]; }
			set { this[OKONHPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKATOPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKATO)]
		public string OKATO
		{
			get { return (string)this[OKATOPropertyInfo]; }
			set { this[OKATOPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKTMOPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKTMO)]
		public string OKTMO
		{
			get { return (string)this[OKTMOPropertyInfo]; }
			set { this[OKTMOPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKOGUPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.OKOGU)]
		public string OKOGU
		{
			get { return (string)this[OKOGUPropertyInfo]; }
			set { this[OKOGUPropertyInfo] = value; }
		}

		public static IModelPropertyInfo OKFSPropertyInfo { get; internal set; }
		[ModelProperty(PropertyName.OKFS)]
		public string OKFS
		{
			get { return (string)this[OKFSPropertyInfo]; }
			set { this[OKFSPropertyInfo] = value; }
		}

		/// <summary>
		/// The flags in this run are separate nullable values with nothing tying them together. Any
		/// combination is stored as given, including all true or all null.
		/// </summary>
		public static IModelPropertyInfo YavlyaetsyaRemontnimZavodomPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaRemontnimZavodom)]
		public bool? YavlyaetsyaRemontnimZavodom
		{
			get { return (bool?)this[YavlyaetsyaRemontnimZavodomPropertyInfo]; }
			set { this[YavlyaetsyaRemontnimZavodomPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavletsyaAviacionnimZavodomPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavletsyaAviacionnimZavodom)]
		public bool? YavletsyaAviacionnimZavodom
		{
			get { return (bool?)this[YavletsyaAviacionnimZavodomPropertyInfo]; }
			set { this[YavletsyaAviacionnimZavodomPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaArendatoromVSPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaArendatoromVS)]
		public bool? YavlyaetsyaArendatoromVS
		{
			get { return (bool?)this[YavlyaetsyaArendatoromVSPropertyInfo]; }
			set { this[YavlyaetsyaArendatoromVSPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaSobstvennikomVSPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaSobstvennikomVS)]
		public bool? YavlyaetsyaSobstvennikomVS
		{
			get { return (bool?)this[YavlyaetsyaSobstvennikomVSPropertyInfo]; }
			set { this[YavlyaetsyaSobstvennikomVSPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaEkspluatantomVSPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaEkspluatantomVS)]
		public bool? YavlyaetsyaEkspluatantomVS
		{
			get { return (bool?)this[YavlyaetsyaEkspluatantomVSPropertyInfo]; }
			set { this[YavlyaetsyaEkspluatantomVSPropertyInfo] = value; }
		}

		public static IModelPropertyInfo KommentarijPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Kommentarij)]
		public string Kommentarij
		{
			get { return (string)this[KommentarijPropertyInfo]; }
			set { this[KommentarijPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaAviakompaniejPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaAviakompaniej)]
		public bool? YavlyaetsyaAviakompaniej
		{
			get { return (bool?)this[YavlyaetsyaAviakompaniejPropertyInfo]; }
			set { this[YavlyaetsyaAviakompaniejPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Territorialjnoe_UGANPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Territorialjnoe_UGAN)]
		public string Territorialjnoe_UGAN
		{
			get { return (string)this[Territorialjnoe_UGANPropertyInfo]; }
			set { this[Territorialjnoe_UGANPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Kod_aviakompaniiPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Kod_aviakompanii)]
		public string Kod_aviakompanii
		{
			get { return (string)this[Kod_aviakompaniiPropertyInfo]; }
			set { this[Kod_aviakompaniiPropertyInfo] = value; }
		}

		public static IModelPropertyInfo KPPPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.KPP)]
		public string KPP
		{
			get { return (string)this[KPPPropertyInfo]; }
			set { this[KPPPropertyInfo] = value; }
		}

		/// <summary>
		/// Kept as a string, so values with letters or leading zeros round-trip unchanged.
		/// </summary>
		public static IModelPropertyInfo Nomer_zavodaPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Nomer_zavoda)]
		public string Nomer_zavoda
		{
			get { return (string)this[Nomer_zavodaPropertyInfo]; }
			set { this[Nomer_zavodaPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Dopolniteljnaya_informaciyaPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Dopolniteljnaya_informaciya)]
		public string Dopolniteljnaya_informaciya
		{
			get { return (string)this[Dopolniteljnaya_informaciyaPropertyInfo]; }
			set { this[Dopolniteljnaya_informaciyaPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaArendodatelemPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaArendodatelem)]
		public bool? YavlyaetsyaArendodatelem
		{
			get { return (bool?)this[YavlyaetsyaArendodatelemPropertyInfo]; }
			set { this[YavlyaetsyaArendodatelemPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaZalogoderzhatelemPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaZalogoderzhatelem)]
		public bool? YavlyaetsyaZalogoderzhatelem
		{
			get { return (bool?)this[YavlyaetsyaZalogoderzhatelemPropertyInfo]; }
			set { this[YavlyaetsyaZalogoderzhatelemPropertyInfo] = value; }
		}

		public static IModelPropertyInfo YavlyaetsyaDerzhatelemArestaPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.YavlyaetsyaDerzhatelemAresta)]
		public bool? YavlyaetsyaDerzhatelemAresta
		{
			get { return (bool?)this[YavlyaetsyaDerzhatelemArestaPropertyInfo]; }
			set { this[YavlyaetsyaDerzhatelemArestaPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Fakticheskij_adresPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Fakticheskij_adres)]
		public string Fakticheskij_adres
		{
			get { return (string)this[Fakticheskij_adresPropertyInfo]; }
			set { this[Fakticheskij_adresPropertyInfo] = value; }
		}

		public static IModelPropertyInfo Yuridicheskij_adresPropertyInfo { get; internal set; }

		[ModelProperty(PropertyName.Yuridicheskij_adres)]
		public string Yuridicheskij_adres
		{
			get { return (string)this[Yuridicheskij_adresPropertyInfo]; }
			set { this[Yuridicheskij_adresPropertyInfo] = value; }
		}

		#endregion

		/// <summary>
		/// Adds no setup of its own; every field value lives behind the inherited indexer.
		/// </summary>
		public Kontragent(EntityType entityType, IEntityManager entityManager)
			: base(entityType, entityManager)
		{
		}

		/// <summary>
		/// Derives from the base PropertyName, so Kontragent.PropertyName.Parent and the other
		/// inherited names resolve here as well.
		/// </summary>
		public new class PropertyName : BaseOrgStructureElement.PropertyName
		{
			/// <summary>
			/// Each value equals its constant's identifier, unlike the inherited Parent. Changing a
			/// value here changes the name the matching accessor is tagged with, while renaming
			/// only the identifier does not.
			/// </summary>
			public const string Nerezident = "Nerezident";
			public const string Naimenovanie_kratkoe_angl = "Naimenovanie_kratkoe_angl";
			public const string Polnoe_naimenovanie = "Polnoe_naimenovanie";
			public const string KratkoeNaimenovanie = "KratkoeNaimenovanie";
			public const string OPF = "OPF";
			public const string YurFizLico = "YurFizLico";
			public const string Naimenovanie_polnoe_angl = "Naimenovanie_polnoe_angl";
			public const string Zavisimostj_po_MSFO = "Zavisimostj_po_MSFO";
			public const string YavlyaetsyaMestomBazirovaniyaVS = "YavlyaetsyaMestomBazirovaniyaVS";
			public const string INN = "INN";
			public const string OGRN = "OGRN";
			public const string OKVED = "OKVED";
			public const string OKPO = "OKPO";
			public const string Golovnoj_kontragent = "Golovnoj_kontragent";
			public const string OKONH = "OKONH";
			public const string OKATO = "OKATO";
			public const string OKTMO = "OKTMO";
			public const string OKOGU = "OKOGU";
			public const string OKFS = "OKFS";
			public const string YavlyaetsyaRemontnimZavodom = "YavlyaetsyaRemontnimZavodom";
			/// <summary>
			/// This name is spelled Yavletsya, unlike its Yavlyaetsya neighbours, and the property
			/// and its info use the same spelling, so lookups by name must match it exactly.
			/// </summary>
			public const string YavletsyaAviacionnimZavodom = "YavletsyaAviacionnimZavodom";
			public const string YavlyaetsyaArendatoromVS = "YavlyaetsyaArendatoromVS";
			public const string YavlyaetsyaSobstvennikomVS = "YavlyaetsyaSobstvennikomVS";
			public const string YavlyaetsyaEkspluatantomVS = "YavlyaetsyaEkspluatantomVS";
			public const string Kommentarij = "Kommentarij";
			public const string YavlyaetsyaAviakompaniej = "YavlyaetsyaAviakompaniej";
			public const string Territorialjnoe_UGAN = "Territorialjnoe_UGAN";
			public const string Kod_aviakompanii = "Kod_aviakompanii";
			public const string KPP = "KPP";
			public const string Nomer_zavoda = "Nomer_zavoda";
			public const string Dopolniteljnaya_informaciya = "Dopolniteljnaya_informaciya";
			public const string YavlyaetsyaArendodatelem = "YavlyaetsyaArendodatelem";
			public const string YavlyaetsyaZalogoderzhatelem = "YavlyaetsyaZalogoderzhatelem";
			public const string YavlyaetsyaDerzhatelemAresta = "YavlyaetsyaDerzhatelemAresta";
			public const string Fakticheskij_adres = "Fakticheskij_adres";
			public const string Yuridicheskij_adres = "Yuridicheskij_adres";
		}
	}
}
