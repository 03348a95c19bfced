/*
 * Wraps the state classifier entity, exposing its code stored as "Kod_sostoyaniya", and looks
 * entries up by that code through the entity manager. GetStateItemInstalledOnAircraft is the only
 * public lookup, and it fixes the code to "FZ".
 */
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Справочник обобщенных видов состояний.
    /// </summary>
    public class StateClassifier : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Klassifikator_sostoyanij";

        public StateClassifier(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #region Dynamic part
        #region EntityPropertyInfo objects

        public static IModelPropertyInfo StateCodePropertyInfo { get; internal set; }

		#endregion

		#region Generated Properties

		public class PropertyName
		{
		    public const string StateCode = "Kod_sostoyaniya";
		}
        /// <summary>
        /// Код состояния
        /// </summary>
        public string StateCode
		{
			get { return (string)this[StateCodePropertyInfo]; }
			set { this[StateCodePropertyInfo] = value; }
		}
		#endregion
		#endregion

        /// <summary>
        /// Filters on the stored name Kod_sostoyaniya and then calls Single. It throws
        /// InvalidOperationException when no entry or more than one entry has the code, so callers
        /// get exactly one match or an exception, never null.
        /// </summary>
        private static StateClassifier GetEntryByCode(string code, IEntityManager entityManager)
        {
            return entityManager.GetEntities<StateClassifier>(
                    Expression.Equal(Expression.EntityProperty(PropertyName.StateCode), code))
                .Single();
        }
        public static StateClassifier GetStateItemInstalledOnAircraft(IEntityManager entityManager) { return GetEntryByCode("FZ", entityManager); }
    }
}
