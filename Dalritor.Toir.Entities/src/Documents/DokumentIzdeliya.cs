/*
 * Extends BaseDocument with a reference to a BaseRealToirObject and a Data_dogovora date. It is
 * the base class for DokumentStrahovaniya, KartochkaAktaSnyatiyaUstanovki and
 * SertifikatLetnojGodnostiVs.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.ToirObjectStructure;
namespace Dalritor.Toir.Entities.Documents
{
    /// <summary>
    /// Документ изделия
    /// </summary>
    public class DokumentIzdeliya : BaseDocument
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Dokument_izdeliya";

        public DokumentIzdeliya(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo BaseRealToirObjectPropertyInfo { get; internal set; }

		public static IModelPropertyInfo Data_dogovoraPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName : BaseDocument.PropertyName
		{
		    /// <summary>
		    /// The stored name "Objekt_TOiR" differs from the member name BaseRealToirObject. The
		    /// getter casts the stored value to BaseRealToirObject, which throws if the slot holds
		    /// an entity of another type.
		    /// </summary>
		    public const string BaseRealToirObject = "Objekt_TOiR";
		    public const string Data_dogovora = "Data_dogovora";
		}
        public BaseRealToirObject BaseRealToirObject
		{
			get { return (BaseRealToirObject)this[BaseRealToirObjectPropertyInfo]; }
			set { this[BaseRealToirObjectPropertyInfo] = value; }
		}

		public DateTime? Data_dogovora
		{
			get { return (DateTime?)this[Data_dogovoraPropertyInfo]; }
			set { this[Data_dogovoraPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
