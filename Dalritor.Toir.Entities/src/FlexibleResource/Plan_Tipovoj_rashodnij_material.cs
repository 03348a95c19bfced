/*
 * Typed wrapper over a BaseEntity record with seven properties. Each property reads or writes one
 * base-indexer slot through a static IModelPropertyInfo key. Five slots hold strings, one holds a
 * unit entity and one holds a BaseDocument. Other classes here reference this type through
 * Tipovoj_rashodnij_material. Getters cast the stored object, so null passes and a mismatched type
 * throws InvalidCastException.
 */
namespace Dalritor.Toir.Entities.FlexibleResource
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Documents;

    public class Plan_Tipovoj_rashodnij_material : BaseEntity
	{
		public class PropertyName
        {
			public const string Naimenovanie_materiala = "Naimenovanie_materiala";
			public const string GOST = "GOST";
			public const string Shifr = "Shifr";
			public const string Sortament = "Sortament";
			public const string Gruppa = "Gruppa";
			public const string Edinica_izmereniya = "Edinica_izmereniya";
			/// <summary>
			/// The key is GOST__OST__TU, which differs from the property name Dokument_NTD and is
			/// separate from the GOST key above.
			/// </summary>
			public const string Dokument_NTD = "GOST__OST__TU";
		}

		/// <summary>
		/// Entity type name, without the Plan_ prefix.
		/// </summary>
		public const string Type = "Tipovoj_rashodnij_material";

		public string Naimenovanie_materiala
        {
			get
            {
				return (string)this[Naimenovanie_materialaPropertyInfo];
			}
			set
            {
				this[Naimenovanie_materialaPropertyInfo] = value;
			}
		}

		/// <summary>
		/// A plain string slot, kept apart from the Dokument_NTD reference further down.
		/// </summary>
		public string GOST
        {
			get
            {
				return (string)this[GOSTPropertyInfo];
			}
			set
            {
				this[GOSTPropertyInfo] = value;
			}
		}

		public string Shifr
        {
			get
            {
				return (string)this[ShifrPropertyInfo];
			}
			set
            {
				this[ShifrPropertyInfo] = value;
			}
		}

		public string Sortament
        {
			get
            {
				return (string)this[SortamentPropertyInfo];
			}
			set
            {
				this[SortamentPropertyInfo] = value;
			}
		}

		/// <summary>
		/// A plain string, whereas Plan_Tipovoj_instrument.Gruppa is an entity reference.
		/// </summary>
		public string Gruppa
        {
			get
            {
				return (string)this[GruppaPropertyInfo];
			}
			set
            {
				this[GruppaPropertyInfo] = value;
			}
		}

		/// <summary>
		/// Any IEntity is accepted.
		/// </summary>
		public IEntity Edinica_izmereniya
        {
			get
			{
				return (IEntity)this[Edinica_izmereniyaPropertyInfo];
			}
			set
			{
				this[Edinica_izmereniyaPropertyInfo] = value;
			}
		}

		/// <summary>
		/// Must hold a BaseDocument or null. Any other entity in this slot throws on read.
		/// </summary>
		public BaseDocument Dokument_NTD
        {
			get
			{
				return (BaseDocument)this[Dokument_NTDPropertyInfo];
			}
			set
			{
				this[Dokument_NTDPropertyInfo] = value;
			}
		}


		/// <summary>
		/// Static and assignable only within this assembly. One key per property serves every
		/// instance and must be set before the accessors are used.
		/// </summary>
		public static IModelPropertyInfo Naimenovanie_materialaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo GOSTPropertyInfo { get; internal set; }
		public static IModelPropertyInfo ShifrPropertyInfo { get; internal set; }
		public static IModelPropertyInfo SortamentPropertyInfo { get; internal set; }
		public static IModelPropertyInfo GruppaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Edinica_izmereniyaPropertyInfo { get; internal set; }
		public static IModelPropertyInfo Dokument_NTDPropertyInfo { get; internal set; }


		/// <summary>
		/// Passes both arguments to BaseEntity unchanged.
		/// </summary>
		public Plan_Tipovoj_rashodnij_material(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
		}
	}
}
