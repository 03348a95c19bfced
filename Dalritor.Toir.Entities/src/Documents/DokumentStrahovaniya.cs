/*
 * Extends DokumentIzdeliya with three stored references: Vid_strahovaniya, kept as a plain
 * IEntity, and Strahovschik and Strahovatelj, both typed as BaseOrgStructureElement. PropertyName
 * inherits DokumentIzdeliya.PropertyName, so every stored name from BaseDocument down can be
 * reached from here.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.OrgStructure;

namespace Dalritor.Toir.Entities.Documents
{
    /// <summary>
    /// Документ страхования
    /// </summary>
    public class DokumentStrahovaniya : DokumentIzdeliya
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Dokument_strahovaniya";

        public DokumentStrahovaniya(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo Vid_strahovaniyaPropertyInfo { get; internal set; }

		public static IModelPropertyInfo StrahovschikPropertyInfo { get; internal set; }

		public static IModelPropertyInfo StrahovateljPropertyInfo { get; internal set; }
		#endregion

		#region Generated Properties

		public class PropertyName : DokumentIzdeliya.PropertyName
		{
		    public const string Vid_strahovaniya = "Vid_strahovaniya";
		    public const string Strahovschik = "Strahovschik";
		    public const string Strahovatelj = "Strahovatelj";
		}
        /// <summary>
        /// This is typed only as IEntity, so any IEntity can be stored and read back. Callers that
        /// need a concrete type must check it themselves.
        /// </summary>
        public IEntity Vid_strahovaniya
		{
			get { return (IEntity)this[Vid_strahovaniyaPropertyInfo]; }
			set { this[Vid_strahovaniyaPropertyInfo] = value; }
		}

		/// <summary>
		/// Both parties share the BaseOrgStructureElement type, and nothing in this class prevents
		/// the same element from being set on both Strahovschik and Strahovatelj.
		/// </summary>
		public BaseOrgStructureElement Strahovschik
		{
			get { return (BaseOrgStructureElement)this[StrahovschikPropertyInfo]; }
			set { this[StrahovschikPropertyInfo] = value; }
		}

		public BaseOrgStructureElement Strahovatelj
		{
			get { return (BaseOrgStructureElement)this[StrahovateljPropertyInfo]; }
			set { this[StrahovateljPropertyInfo] = value; }
		}
		#endregion
		#endregion
	}
}
