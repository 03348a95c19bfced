/*
 * Declares an entity type with a single stored nullable flag, Tipovaya. The flag is read and
 * written through the base indexer using a static descriptor assigned from within the assembly.
 * String constants name the type and the field.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Классификатор финансовых операций.
    /// </summary>
    public class KlassifikatorFinansovihOperacij : BaseEntity
    {
        #region Metadata

        public const string Type = "Klassifikator_finansovih_operacij";
        #region Reflection 
        public static IModelPropertyInfo TipovayaPropertyInfo { get; internal set; }

        #endregion

        #region Fields Name

        public class PropertyName
        {
            public const string Tipovaya = "Tipovaya";
        }

        #endregion 
        #endregion

        #region Properties

        /// <summary>
        /// Признак типовой операции, которая может создаваться вручную пользователем.
        /// </summary>
        public bool? Tipovaya
        {
            // The flag is three-valued: null means unset. No member here maps null to true or
            // false, so callers that need a plain bool must choose the default themselves.
            get { return (bool?)this[TipovayaPropertyInfo]; }
            set { this[TipovayaPropertyInfo] = value; }
        }       
        #endregion

        #region Methods

        public KlassifikatorFinansovihOperacij(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        #endregion
    }
}
