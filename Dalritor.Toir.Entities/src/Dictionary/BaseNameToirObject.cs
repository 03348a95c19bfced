/*
 * Maps one stored entity of type "Bazovoe_naimenovanie_elementa_OR" onto typed C# properties. Each
 * property reads and writes through the base indexer, keyed by its own static IModelPropertyInfo
 * descriptor. PropertyName holds the matching stored names for building filters. NameRusEng picks
 * a name from the Otechestvennoe flag: when Otechestvennoe is true it yields Naimenovanie_RUS, and
 * when it is false or null it yields Naimenovanie_ENG, even if Naimenovanie_ENG is empty.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
namespace Dalritor.Toir.Entities.Dictionary
{
    
    /// <summary>
    /// Базовое наименование элемента ОРМоТРИ
    /// </summary>
    public class BaseNameToirObject : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Bazovoe_naimenovanie_elementa_OR";

        /// <summary>
        /// Поле с правильным наименованием
        /// </summary>
        public string NameRusEng => Otechestvennoe == true ? Naimenovanie_RUS : Naimenovanie_ENG;

        public BaseNameToirObject(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        /// <summary>
        /// The descriptor statics have internal setters, so only code in this assembly can assign
        /// them. Each typed property below passes its own descriptor to the base indexer, so a
        /// getter and a setter always touch the same slot.
        /// </summary>
        public static IModelPropertyInfo CodePropertyInfo { get; internal set; }

		public static IModelPropertyInfo Naimenovanie_RUSPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Naimenovanie_ENGPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Naimenovanie_kratkoePropertyInfo { get; internal set; }

		public static IModelPropertyInfo Chertezhnij_nomerPropertyInfo { get; internal set; }

		public static IModelPropertyInfo virt_CountPropertyInfo { get; internal set; }

		public static IModelPropertyInfo GruppaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo OtechestvennoePropertyInfo { get; internal set; }

		public static IModelPropertyInfo Gruppa_polnayaPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName
		{
		    /// <summary>
		    /// The stored name here is "Shifr", not "Code". Filters built on this property must use
		    /// PropertyName.Code rather than the C# member name.
		    /// </summary>
		    public const string Code = "Shifr";
		    public const string Naimenovanie_RUS = "Naimenovanie_RUS";
		    public const string Naimenovanie_ENG = "Naimenovanie_ENG";
		    public const string Naimenovanie_kratkoe = "Naimenovanie_kratkoe";
		    public const string Chertezhnij_nomer = "Chertezhnij_nomer";
		    public const string virt_Count = "virt_Count";
		    public const string Gruppa = "Gruppa";
		    public const string Otechestvennoe = "Otechestvennoe";
		    public const string Gruppa_polnaya = "Gruppa_polnaya";
		}
        public string Code
		{
			get { return (string)this[CodePropertyInfo]; }
			set { this[CodePropertyInfo] = value; }
		}

		public string Naimenovanie_RUS
		{
			get { return (string)this[Naimenovanie_RUSPropertyInfo]; }
			set { this[Naimenovanie_RUSPropertyInfo] = value; }
		}

		public string Naimenovanie_ENG
		{
			get { return (string)this[Naimenovanie_ENGPropertyInfo]; }
			set { this[Naimenovanie_ENGPropertyInfo] = value; }
		}

		public string Naimenovanie_kratkoe
		{
			get { return (string)this[Naimenovanie_kratkoePropertyInfo]; }
			set { this[Naimenovanie_kratkoePropertyInfo] = value; }
		}

		public string Chertezhnij_nomer
		{
			get { return (string)this[Chertezhnij_nomerPropertyInfo]; }
			set { this[Chertezhnij_nomerPropertyInfo] = value; }
		}

		/// <summary>
		/// The indexer result is unboxed to int?, so a stored null reads as null and a boxed int
		/// reads as its value. A boxed value of another numeric type would throw
		/// InvalidCastException.
		/// </summary>
		public int? virt_Count
		{
			get { return (int?)this[virt_CountPropertyInfo]; }
			set { this[virt_CountPropertyInfo] = value; }
		}

		public string Gruppa
		{
			get { return (string)this[GruppaPropertyInfo]; }
			set { this[GruppaPropertyInfo] = value; }
		}

		public bool? Otechestvennoe
		{
			get { return (bool?)this[OtechestvennoePropertyInfo]; }
			set { this[OtechestvennoePropertyInfo] = value; }
		}

		public string Gruppa_polnaya
		{
			get { return (string)this[Gruppa_polnayaPropertyInfo]; }
			set { this[Gruppa_polnayaPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
