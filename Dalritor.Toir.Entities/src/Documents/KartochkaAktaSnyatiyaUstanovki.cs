/*
 * Extends DokumentIzdeliya with Kod_prichini_demontazha, a reference kept as a plain IEntity, and
 * the string Primechanie. The object link, the contract date and all BaseDocument fields come from
 * the base classes.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Documents
{
    /// <summary>
    /// Карточка акта снятия установки
    /// </summary>
    public class KartochkaAktaSnyatiyaUstanovki : DokumentIzdeliya
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Kartochka_akta_snyatiya_ustanovki";

        public KartochkaAktaSnyatiyaUstanovki(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo Kod_prichini_demontazhaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo PrimechaniePropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName : DokumentIzdeliya.PropertyName
		{
		    public const string Kod_prichini_demontazha = "Kod_prichini_demontazha";
		    public const string Primechanie = "Primechanie";
		}
        /// <summary>
        /// The getter casts only to IEntity, so the referenced entity's concrete type is not
        /// checked here. Filters on this field use the stored name Kod_prichini_demontazha.
        /// </summary>
        public IEntity Kod_prichini_demontazha
		{
			get { return (IEntity)this[Kod_prichini_demontazhaPropertyInfo]; }
			set { this[Kod_prichini_demontazhaPropertyInfo] = value; }
		}

		public string Primechanie
		{
			get { return (string)this[PrimechaniePropertyInfo]; }
			set { this[PrimechaniePropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
