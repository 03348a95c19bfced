/*
 * Declares an entity type with a type-name constant and an empty PropertyName class. It adds no
 * stored fields of its own, so everything it holds comes from BaseEntity.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Toir.Entities.Classifiers
{
    public class Klassifikator_vidov_dokumentov_TOiR :BaseEntity
    {
        #region Metadata

        public const string Type = "Vidi_dokumentov_TOiR";
        #region Reflection 

        #endregion

        #region Fields Name

        /// <summary>
        /// Has no constants, so this type has no field names beyond what BaseEntity provides.
        /// </summary>
        public class PropertyName
        {
        }

        #endregion 
        #endregion

        #region Properties

        #endregion

        #region Methods

        public Klassifikator_vidov_dokumentov_TOiR(Dalritor.Core.DataStruct.EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        #endregion
    }
}
