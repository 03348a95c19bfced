/*
 * Schetchik stores one counter, linked to a counter class and a standard object, and exposes its
 * stored fields through the ICounter contract. Nullable flags and the inheritance text are turned
 * into plain values on each read: missing flags read as false and unknown inheritance text reads
 * as Inherited. Equality goes by Uid alone. GetAll loads every counter with all its properties,
 * and SelectableEntity builds a fresh list item each time it is read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Interfaces.Helpers;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    /// <summary>
    /// Combines BaseEntity storage with the counter, identity and selection contracts; all its data
    /// lives in the runtime properties below.
    /// </summary>
    public class Schetchik : BaseEntity, ICounter, IUniqueIdentifiable, IEquatable<ICounter>, ISelectableEntity
    {
        public const string Type = "Schetchik";

        /// <summary>
        /// Two counters are equal when their Uid values are equal, whatever their other fields
        /// hold.
        /// </summary>
        public bool Equals(ICounter other)
        {
            // A null argument returns false before other.Uid is read.
            if (other == null) return false;

            return Uid.Equals(other.Uid);
        }

        /// <summary>
        ///     Counter class. The same as SpravochnikVidovSchetchikov.
        /// </summary>
        public ICounterClass CounterClass
        {
            get { return Spravochnik_schetchikov; }
        }

        /// <summary>
        ///     Check counter SNE
        /// </summary>
        public bool CountSne
        {
            // An unset flag reads as false, so callers cannot tell unset from an explicit false;
            // CountPpr and CountGuarantee follow the same rule.
            get { return Uchitivatj_SNE ?? false; }
        }

        /// <summary>
        ///     Check counter PPR
        /// </summary>
        public bool CountPpr
        {
            get { return Uchitivatj_PPR ?? false; }
        }

        /// <summary>
        ///     Check counter guarantee
        /// </summary>
        public bool CountGuarantee
        {
            get { return Uchitivatj_garantiyu ?? false; }
        }

        /// <summary>
        ///     standard detail of counter e.g. The standard technical object of the counter
        /// </summary>
        public IStandardDetail StandardDetail
        {
            // Returns the Tipovoj_AiKI reference as IStandardDetail, or null when none is set.
            get { return Tipovoj_AiKI; }
        }
        /// <summary>
        ///     Inheritance enum
        /// </summary>
        public CounterInheritance Inheritance
        {
            // Reads convert the stored text each time. Writes store one of the two
            // InheritanceValues texts, and any other enum value leaves the field untouched.
            get { return ConvertStringToCounterInheritance(Individualjnij_Ot_roditelya); }
            set
            {
                switch (value)
                {
                    case CounterInheritance.Inherited:
                        Individualjnij_Ot_roditelya = InheritanceValues.INHERITED;
                        break;
                    case CounterInheritance.Individual:
                        Individualjnij_Ot_roditelya = InheritanceValues.INDIVIDUAL;
                        break;
                }
            }
        }

        /// <summary>
        /// Null or unknown text reads as Inherited. Only the exact INDIVIDUAL text yields
        /// Individual.
        /// </summary>
        public static CounterInheritance ConvertStringToCounterInheritance(string individualjnijOtRoditelya)
        {
            switch (individualjnijOtRoditelya)
            {
                case InheritanceValues.INDIVIDUAL:
                    return CounterInheritance.Individual;
                case InheritanceValues.INHERITED:
                    return CounterInheritance.Inherited;
                default:
                    return CounterInheritance.Inherited;
            }
        }

        public IUniqueIdentifier Uid
        {
            get { return UID; }
        }

        /// <summary>
        /// Queries every Schetchik through the entity manager with LoadAllProperties set, so
        /// returned entities carry all runtime properties. ToList runs the query once and gives the
        /// caller a list it can change without querying again.
        /// </summary>
        public static ICollection<Schetchik> GetAll(IEntityManager entityManager, IModel model)
        {
            RetrieveOptions<Schetchik> options = new RetrieveOptions<Schetchik>(model)
            {
                LoadAllProperties = true
            };
            return entityManager.GetEntities<Schetchik>(options).ToList();
        }

        /// <summary>
        /// Builds a new SelectableEntity on every read, so two reads give two separate objects. The
        /// text comes from ToString and the identifier from Uid.
        /// </summary>
        public SelectableEntity SelectableEntity
        {
            get
            {
                var result = new SelectableEntity();
                result.Text = ToString();
                result.UID = Uid;
                return result;
            }
        }

        #region Runtime properties and PropertyNames class

        /// <summary>
        /// Names of the runtime properties as string constants, one for each descriptor below.
        /// </summary>
        public class PropertyName
        {
            public const string Individualjnij_Ot_roditelya = "Individualjnij_Ot_roditelya";
            public const string Spravochnik_schetchikov = "Spravochnik_schetchikov";
            public const string Uchitivatj_garantiyu = "Uchitivatj_garantiyu";
            public const string Uchitivatj_PPR = "Uchitivatj_PPR";
            public const string Uchitivatj_SNE = "Uchitivatj_SNE";
            public const string Tipovoj_AiKI = "Tipovoj_AiKI";
        }

        /// <summary>
        /// Static descriptors shared by all Schetchik instances. The typed accessors index with
        /// them, and each stays null until code with internal access assigns it.
        /// </summary>
        [RuntimeProperty]
        public static IModelPropertyInfo Individualjnij_Ot_roditelyaPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Spravochnik_schetchikovPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Uchitivatj_garantiyuPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Uchitivatj_PPRPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Uchitivatj_SNEPropertyInfo { get; internal set; }

        [RuntimeProperty]
        public static IModelPropertyInfo Tipovoj_AiKIPropertyInfo { get; internal set; }

        /// <summary>
        /// Raw text behind Inheritance. Writing it directly skips the enum mapping, and any text
        /// other than the two InheritanceValues reads back as Inherited.
        /// </summary>
        public string Individualjnij_Ot_roditelya
        {
            get { return (string) this[Individualjnij_Ot_roditelyaPropertyInfo]; }
            set { this[Individualjnij_Ot_roditelyaPropertyInfo] = value; }
        }

        public SpravochnikVidovSchetchikov Spravochnik_schetchikov
        {
            get { return (SpravochnikVidovSchetchikov) this[Spravochnik_schetchikovPropertyInfo]; }
            set { this[Spravochnik_schetchikovPropertyInfo] = value; }
        }

        /// <summary>
        /// Nullable raw flags; the Count properties above turn null into false.
        /// </summary>
        public bool? Uchitivatj_garantiyu
        {
            get { return (bool?) this[Uchitivatj_garantiyuPropertyInfo]; }
            set { this[Uchitivatj_garantiyuPropertyInfo] = value; }
        }

        public bool? Uchitivatj_PPR
        {
            get { return (bool?) this[Uchitivatj_PPRPropertyInfo]; }
            set { this[Uchitivatj_PPRPropertyInfo] = value; }
        }

        public bool? Uchitivatj_SNE
        {
            get { return (bool?) this[Uchitivatj_SNEPropertyInfo]; }
            set { this[Uchitivatj_SNEPropertyInfo] = value; }
        }

        /// <summary>
        /// Same object that StandardDetail returns; a value of another type stored in the slot
        /// throws InvalidCastException on read.
        /// </summary>
        public BaseStandardToirObject Tipovoj_AiKI
        {
            get { return (BaseStandardToirObject) this[Tipovoj_AiKIPropertyInfo]; }
            set { this[Tipovoj_AiKIPropertyInfo] = value; }
        }

        /// <summary>
        /// Explicit ICounter member that returns the base Name rather than any field declared in
        /// this class.
        /// </summary>
        string ICounter.Name
        {
            get { return Name; }
        }

        #endregion

        #region Contant Values Classes

        /// <summary>
        /// The two texts Inheritance writes; reads compare against them exactly and
        /// case-sensitively.
        /// </summary>
        public static class InheritanceValues
        {
            public const string INHERITED = "От родителя";
            public const string INDIVIDUAL = "Индивидуальный";
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Hands construction to BaseEntity; no property gets a default value here.
        /// </summary>
        public Schetchik(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        #endregion
    }
}
