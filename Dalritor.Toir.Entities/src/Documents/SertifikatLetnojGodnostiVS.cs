/*
 * Extends DokumentIzdeliya with two decimal fields, Ves_konstrukcii and Centrovka_CAX. The
 * CustomModel using directive sits inside the namespace, which only changes the scope of its name
 * lookup.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Toir.Entities.Documents
{
    using Dalritor.Core.DataStruct.CustomModel;

    /// <summary>
    /// Сертификат летной годности ВС
    /// </summary>
    public class SertifikatLetnojGodnostiVs : DokumentIzdeliya
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Sertifikat_letnoj_godnosti_VS";

        public SertifikatLetnojGodnostiVs(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo Ves_konstrukciiPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Centrovka_CAXPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName : DokumentIzdeliya.PropertyName
		{
		    public const string Ves_konstrukcii = "Ves_konstrukcii";
		    public const string Centrovka_CAX = "Centrovka_CAX";
		}
        /// <summary>
        /// Both decimals unbox to decimal?, so an unset value reads as null rather than 0. This
        /// class enforces no units or ranges on either value.
        /// </summary>
        public decimal? Ves_konstrukcii
		{
			get { return (decimal?)this[Ves_konstrukciiPropertyInfo]; }
			set { this[Ves_konstrukciiPropertyInfo] = value; }
		}

		public decimal? Centrovka_CAX
		{
			get { return (decimal?)this[Centrovka_CAXPropertyInfo]; }
			set { this[Centrovka_CAXPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
