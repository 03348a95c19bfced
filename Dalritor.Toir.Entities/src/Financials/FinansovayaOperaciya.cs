/*
 * Declares an entity type that extends StoimostjIzdeliya with six more stored fields and two
 * read-only shortcuts. Every stored property reads and writes through the base indexer, keyed by a
 * static property-info object. Those descriptors have internal setters, so they start as null and
 * are assigned only from inside this assembly. The Type constant and the PropertyName constants
 * give string names for the entity type and its fields, for code that works by name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Planning;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using System;

namespace Dalritor.Toir.Entities.Financials
{
    /// <summary>
    /// Финансовая операция/
    /// </summary>
    public class FinansovayaOperaciya : StoimostjIzdeliya
    {
        #region Metadata

        /// <summary>
        /// The string name of this entity type, usable without an instance.
        /// </summary>
        public const string Type = "Finansovaya_operaciya";
        #region Reflection

        /// <summary>
        /// There is one static descriptor per stored field, shared by all instances. Each getter
        /// and setter below passes its descriptor to the indexer unchanged.
        /// </summary>
        public static IModelPropertyInfo RabotaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo _IzdeliePropertyInfo { get; internal set; }
        public static IModelPropertyInfo _NomerPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Edinovremennoe_spisanie_summiPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Otchetnij_periodPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Kod_RBPPropertyInfo { get; internal set; }

        #endregion

        #region Fields Name

        /// <summary>
        /// It is declared new and derives from the base class's PropertyName, so
        /// FinansovayaOperaciya.PropertyName exposes the inherited constants as well as the six
        /// added here.
        /// </summary>
        public new class PropertyName : StoimostjIzdeliya.PropertyName
        {
            public const string Rabota = "Rabota";
            public const string _Izdelie = "_Izdelie";
            public const string _Nomer = "_Nomer";
            public const string Edinovremennoe_spisanie_summi = "Edinovremennoe_spisanie_summi";
            public const string Otchetnij_period = "Otchetnij_period";
            public const string Kod_RBP = "Kod_RBP";
        }

        #endregion
        #endregion

        #region Properties
        /// <summary>
        /// Спланированная работа, в рамках которой была создана операция.
        /// </summary>
        public Nabor_rabot Rabota
        {
            // This is a reference cast. A null stored value comes back as null, and an object of
            // another type makes it throw InvalidCastException.
            get { return (Nabor_rabot)this[RabotaPropertyInfo]; }
            set { this[RabotaPropertyInfo] = value; }
        }
        /// <summary>
        /// АиКИ, к котором отнесена операция.
        /// </summary>
        public BaseRealToirObject _Izdelie
        {
            get { return (BaseRealToirObject)this[_IzdeliePropertyInfo]; }
            set { this[_IzdeliePropertyInfo] = value; }
        }
        /// <summary>
        /// Номер.
        /// </summary>
        public string _Nomer
        {
            get { return (string)this[_NomerPropertyInfo]; }
            set { this[_NomerPropertyInfo] = value; }
        }
        /// <summary>
        /// Признак необходимости единовременного списания суммы операции.
        /// </summary>
        public bool? Edinovremennoe_spisanie_summi
        {
            // This is an unboxing cast to bool?, so an unset value reads as null rather than
            // false.
            get { return (bool?)this[Edinovremennoe_spisanie_summiPropertyInfo]; }
            set { this[Edinovremennoe_spisanie_summiPropertyInfo] = value; }
        }
        /// <summary>
        /// Период учета.
        /// </summary>
        public OtchetnijPeriod Otchetnij_period
        {
            get { return (OtchetnijPeriod)this[Otchetnij_periodPropertyInfo]; }
            set { this[Otchetnij_periodPropertyInfo] = value; }
        }
        /// <summary>
        /// Код расходования будущих периодов.
        /// </summary>
        public string Kod_RBP
        {
            get { return (string)this[Kod_RBPPropertyInfo]; }
            set { this[Kod_RBPPropertyInfo] = value; }
        }

        /// <summary>
        /// A read-only view of Edinovremennoe_spisanie_summi that treats null as false. For
        /// example, a flag that was never set gives false, and a stored true gives true.
        /// </summary>
        public bool IsChargeOffOnce
        {
            get { return Edinovremennoe_spisanie_summi ?? false; }
        }

        /// <summary>
        /// A read-only alias that returns the same object as Otchetnij_period. It has no setter, so
        /// writes must go through Otchetnij_period.
        /// </summary>
        public OtchetnijPeriod AccountingPeriod
        {
            get { return Otchetnij_period; }
        } 

        #endregion

        #region Methods

        /// <summary>
        /// Passes both arguments straight to the StoimostjIzdeliya constructor; no field is set
        /// here.
        /// </summary>
        public FinansovayaOperaciya(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }

        #endregion
    }
}
