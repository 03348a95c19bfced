/*
 * Entity class for the model type "Tip_VS", derived from BaseStandardToirObject. It adds one
 * string property, Vid_VS, which is read and written through the base indexer.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    public class StandardAircraft : BaseStandardToirObject
    {
        public const string Type = "Tip_VS";

        public StandardAircraft(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        #region Properties

        public class PropertyName : BaseStandardToirObject.PropertyName
        {
            public const string Vid_VS = "Vid_VS";
        }

        /// <summary>
        /// Assigned inside this assembly; Vid_VS passes it straight to the indexer, so it must be
        /// set before the property is used.
        /// </summary>
        public static IModelPropertyInfo Vid_VSPropertyInfo { get; internal set; }

        public string Vid_VS
        {
            get { return (string)this[Vid_VSPropertyInfo]; }
            set { this[Vid_VSPropertyInfo] = value; }
        }

        #endregion Properties
    }
}
