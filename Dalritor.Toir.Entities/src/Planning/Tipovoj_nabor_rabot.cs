/*
 * Defines an entity type whose stored fields are all read and written through the inherited
 * indexer, keyed by static IModelPropertyInfo descriptors shared by every instance. Each typed
 * property casts what that indexer returns, so the indexer acts as the single storage point for
 * the entity. The Class property adds no storage of its own and reads through the Vid reference to
 * a name held on the related classifier. The accessors read the static descriptors on every call,
 * so whichever descriptor is stored at that moment is the one used.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Algorithms.Plan;
using StructureMap;

namespace Dalritor.Toir.Entities.Planning
{
    /// <summary>
    /// Derives storage and identity from BaseEntity and takes on IStandardProcessData without
    /// adding members of its own for it.
    /// </summary>
    public class Tipovoj_nabor_rabot : BaseEntity, IStandardProcessData
    {
        #region Public Constants

        public const string Type = "Tipovoj_nabor_rabot"; // сообщает системе о типе сущности

        #endregion Public Constants

        #region Public Properties

        // Наименование класса, к которому относится ТНР (Классификатор видов наборов работ)
        public string Class
        {
            // There is no null check in this chain, so reading Class throws NullReferenceException
            // when Vid or Vid.Klass is null.
            get
            {
                // NOTE: обращаемся к свойству КЛАСС
                //       определённого для Вида,
                //       который свзяан с данным ТНР
                //       так как КЛАСС - это имя сущности в системе,
                //       то и возвращаем Представление(Наименование имени класса),
                //       а не его идентификатор
                return Vid.Klass.Klass;
            }
        }

        #endregion Public Properties

        #region Public Constructors

        // конструктор, который будет вызываться системой при создании экземпляря
        public Tipovoj_nabor_rabot(
            EntityType entityType,
            IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Public Constructors

        #region Model Property Info

        /// <summary>
        /// These descriptors are static, so one assignment serves all instances, and the internal
        /// setters limit who may assign them to this assembly.
        /// </summary>
        public static IModelPropertyInfo VidPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tipovaya_dliteljnostjPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Tip_dliteljnostiPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Naimenovanie_tipovogo_processaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Dopolnyatj_naimenovaniePropertyInfo { get; internal set; }
        public static IModelPropertyInfo DopolniteljnijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Polnoe_naimenovanie_nabora_rabotPropertyInfo { get; internal set; }

        #endregion Model Property Info

        #region Public Static Objects

        /// <summary>
        /// Because nameof yields each property's identifier, renaming a property updates its
        /// constant at the same time.
        /// </summary>
        public class PropertyName
        {
            #region Public Constants

            public const string Vid = nameof(Vid);
            public const string Tipovaya_dliteljnostj = nameof(Tipovaya_dliteljnostj);
            public const string Tip_dliteljnosti = nameof(Tip_dliteljnosti);
            public const string Naimenovanie_tipovogo_processa = nameof(Naimenovanie_tipovogo_processa);
            public const string Dopolnyatj_naimenovanie = nameof(Dopolnyatj_naimenovanie);
            public const string Dopolniteljnij = nameof(Dopolniteljnij);
            public const string Polnoe_naimenovanie_nabora_rabot = nameof(Polnoe_naimenovanie_nabora_rabot);

            #endregion Public Constants
        }

        #endregion Public Static Objects

        #region Public Properties

        /// <summary>
        /// Getters cast the indexer's result: null passes through for reference and nullable types,
        /// but a stored value of another type throws InvalidCastException.
        /// </summary>
        public Klassifikator_vidov_naborov_rabot Vid { get => (Klassifikator_vidov_naborov_rabot)this[VidPropertyInfo]; set => this[VidPropertyInfo] = value; }
        public EventDurationEntity Tipovaya_dliteljnostj { get => (EventDurationEntity)this[Tipovaya_dliteljnostjPropertyInfo]; set => this[Tipovaya_dliteljnostjPropertyInfo] = value; }
        public string Tip_dliteljnosti { get => (string)this[Tip_dliteljnostiPropertyInfo]; set => this[Tip_dliteljnostiPropertyInfo] = value; }
        public string Naimenovanie_tipovogo_processa { get => (string)this[Naimenovanie_tipovogo_processaPropertyInfo]; set => this[Naimenovanie_tipovogo_processaPropertyInfo] = value; }
        /// <summary>
        /// Both flags are bool?, so an unset value reads back as null rather than false.
        /// </summary>
        public bool? Dopolnyatj_naimenovanie { get => (bool?)this[Dopolnyatj_naimenovaniePropertyInfo]; set => this[Dopolnyatj_naimenovaniePropertyInfo] = value; }
        public bool? Dopolniteljnij { get => (bool?)this[DopolniteljnijPropertyInfo]; set => this[DopolniteljnijPropertyInfo] = value; }
        public string Polnoe_naimenovanie_nabora_rabot { get => (string)this[Polnoe_naimenovanie_nabora_rabotPropertyInfo]; set => this[Polnoe_naimenovanie_nabora_rabotPropertyInfo] = value; }

        #endregion Public Properties
    }
}
