/*
 * Document type with no fields beyond BaseDocument. Its PropertyName class is empty but inherits
 * BaseDocument.PropertyName, so ProchiyDocument.PropertyName.Nomer and the other base constants
 * resolve through it.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Documents
{
    /// <summary>
    /// Прочий документ
    /// </summary>
    public class ProchiyDocument : BaseDocument
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Prochij_dokument";

        public ProchiyDocument(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects
		#endregion

		#region Generated Properties

		public class PropertyName : BaseDocument.PropertyName
		{
		}
		#endregion
		#endregion
	}
}
