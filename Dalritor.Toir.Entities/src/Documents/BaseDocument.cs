/*
 * Base document entity that exposes nine stored fields as typed properties over the BaseEntity
 * indexer, from Data_vidachi and Nomer through Arhivnij and Biznes_tip. Its PropertyName class is
 * the root that DokumentIzdeliya.PropertyName and ProchiyDocument.PropertyName extend, so derived
 * documents reach these constants through their own PropertyName.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
namespace Dalritor.Toir.Entities.Documents
{
    /// <summary>
    /// Базовый документ
    /// </summary>
    public class BaseDocument : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Bazovij_dokument";

        public BaseDocument(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        /// <summary>
        /// The descriptors are static, so one set is shared by every BaseDocument instance and
        /// every subclass instance. The subclasses shown declare their own additional descriptors
        /// instead of replacing these.
        /// </summary>
        public static IModelPropertyInfo Data_vidachiPropertyInfo { get; internal set; }

		public static IModelPropertyInfo NomerPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Dejstvuet_DoPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Ostatok_sroka_dejstviyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Naimenovanie_dokumentaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo ID_MeridianPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Kommentarij_k_dokumentuPropertyInfo { get; internal set; }

		public static IModelPropertyInfo ArhivnijPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Biznes_tipPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName
		{
		    public const string Data_vidachi = "Data_vidachi";
		    public const string Nomer = "Nomer";
		    public const string Dejstvuet_Do = "Dejstvuet_Do";
		    /// <summary>
		    /// The stored name is "Srok_dejstviya", which differs from the C# property name
		    /// Ostatok_sroka_dejstviya. Filters must use this constant, not the member name.
		    /// </summary>
		    public const string Ostatok_sroka_dejstviya = "Srok_dejstviya";
		    public const string Naimenovanie_dokumenta = "Naimenovanie_dokumenta";
		    public const string ID_Meridian = "ID_Meridian";
		    public const string Kommentarij_k_dokumentu = "Kommentarij_k_dokumentu";
		    public const string Arhivnij = "Arhivnij";
		    public const string Biznes_tip = "Biznes_tip";
		}
        public DateTime? Data_vidachi
		{
			get { return (DateTime?)this[Data_vidachiPropertyInfo]; }
			set { this[Data_vidachiPropertyInfo] = value; }
		}

		public string Nomer
		{
			get { return (string)this[NomerPropertyInfo]; }
			set { this[NomerPropertyInfo] = value; }
		}

		public DateTime? Dejstvuet_Do
		{
			get { return (DateTime?)this[Dejstvuet_DoPropertyInfo]; }
			set { this[Dejstvuet_DoPropertyInfo] = value; }
		}

		/// <summary>
		/// The value is unboxed as decimal?, so a stored null reads back as null, not zero, and
		/// arithmetic on it needs an explicit default.
		/// </summary>
		public decimal? Ostatok_sroka_dejstviya
		{
			get { return (decimal?)this[Ostatok_sroka_dejstviyaPropertyInfo]; }
			set { this[Ostatok_sroka_dejstviyaPropertyInfo] = value; }
		}

		public string Naimenovanie_dokumenta
		{
			get { return (string)this[Naimenovanie_dokumentaPropertyInfo]; }
			set { this[Naimenovanie_dokumentaPropertyInfo] = value; }
		}

		public string ID_Meridian
		{
			get { return (string)this[ID_MeridianPropertyInfo]; }
			set { this[ID_MeridianPropertyInfo] = value; }
		}

		public string Kommentarij_k_dokumentu
		{
			get { return (string)this[Kommentarij_k_dokumentuPropertyInfo]; }
			set { this[Kommentarij_k_dokumentuPropertyInfo] = value; }
		}

		/// <summary>
		/// Null, false and true are three distinct stored states. A check such as Arhivnij == true
		/// treats null the same as false.
		/// </summary>
		public bool? Arhivnij
		{
			get { return (bool?)this[ArhivnijPropertyInfo]; }
			set { this[ArhivnijPropertyInfo] = value; }
		}

		public string Biznes_tip
		{
			get { return (string)this[Biznes_tipPropertyInfo]; }
			set { this[Biznes_tipPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
