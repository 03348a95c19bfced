/*
 * Declares an entity that stores, under one date, a set of nullable decimal figures tied to a
 * Nabor_rabot, a BaseRealToirObject and a counter kind in Counter_Class. The figures fall into
 * three groups: four Narabotka values, three Ostatok values and four Resurs values. All of them
 * are read and written through the base indexer under static descriptors with internal setters. No
 * member here computes anything from them. The PropertyName constants give the stored field names
 * for code that works by name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Toir.Entities.Planning;
using System;
using Dalritor.Toir.Interfaces.Algorithm;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.FlexibleResource
{
    public class DanniePlan : BaseEntity
    {
        #region Metadata

        /// <summary>
        /// The string name of this entity type, usable without an instance.
        /// </summary>
        public const string Type = "Dannie_plan";
        #region Reflection 

        /// <summary>
        /// There are fifteen descriptors, one per stored property. They are static and shared by
        /// all instances, and they are assigned only from inside this assembly because their
        /// setters are internal.
        /// </summary>
        public static IModelPropertyInfo Nabor_rabotPropertyInfo { get; internal set; }
        public static IModelPropertyInfo DataPropertyInfo { get; internal set; }
        public static IModelPropertyInfo NarabotkaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_GarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_PPRPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Narabotka_SNEPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_GarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_PPRPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Ostatok_SNEPropertyInfo { get; internal set; }
        public static IModelPropertyInfo BaseRealToirObjectPropertyInfo { get; internal set; }
        public static IModelPropertyInfo Counter_ClassPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ResursGarantiyaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ResursDo1goRemontaPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ResursMezhremontnijPropertyInfo { get; internal set; }
        public static IModelPropertyInfo ResursNaznachennijPropertyInfo { get; internal set; }

        #endregion

        #region Fields Name

        /// <summary>
        /// Field-name constants. Every one equals its property's name except BaseRealToirObject.
        /// </summary>
        public class PropertyName
        {
            public const string Nabor_rabot = "Nabor_rabot";
            public const string Data = "Data";
            public const string Narabotka = "Narabotka";
            public const string Narabotka_Garantiya = "Narabotka_Garantiya";
            public const string Narabotka_PPR = "Narabotka_PPR";
            public const string Narabotka_SNE = "Narabotka_SNE";
            public const string Ostatok_Garantiya = "Ostatok_Garantiya";
            public const string Ostatok_PPR = "Ostatok_PPR";
            public const string Ostatok_SNE = "Ostatok_SNE";
            /// <summary>
            /// The stored field name differs from the C# property name. Code that looks this field
            /// up by name must use this constant, not nameof(BaseRealToirObject), or it will ask
            /// for a field that is not there.
            /// </summary>
            public const string BaseRealToirObject = "Realjnij_AiKI";
            public const string Counter_Class = "Counter_Class";
            public const string ResursGarantiya = "ResursGarantiya";
            public const string ResursDo1goRemonta = "ResursDo1goRemonta";
            public const string ResursMezhremontnij = "ResursMezhremontnij";
            public const string ResursNaznachennij = "ResursNaznachennij";
        }

        #endregion 
        #endregion

        #region Properties

        /// <summary>
        /// This is a reference cast. A null stored value comes back as null, and an object of
        /// another type makes it throw InvalidCastException.
        /// </summary>
        public Nabor_rabot Nabor_rabot
        {
            get { return (Nabor_rabot)this[Nabor_rabotPropertyInfo]; }
            set { this[Nabor_rabotPropertyInfo] = value; }
        }
        /// <summary>
        /// This is an unboxing cast to DateTime?, so an unset date reads as null. A stored value of
        /// another type throws InvalidCastException.
        /// </summary>
        public System.DateTime? Data
        {
            get { return (System.DateTime?)this[DataPropertyInfo]; }
            set { this[DataPropertyInfo] = value; }
        }
        /// <summary>
        /// The figures are plain decimals. Unlike Ostatki, this class has no IValue or system-value
        /// member, so nothing here converts them through Counter_Class.
        /// </summary>
        public decimal? Narabotka
        {
            get { return (decimal?)this[NarabotkaPropertyInfo]; }
            set { this[NarabotkaPropertyInfo] = value; }
        }
        /// <summary>
        /// The Garantiya, PPR and SNE suffixes recur in the Ostatok_ group, giving one Narabotka_
        /// and one Ostatok_ figure per suffix. ResursGarantiya also shares the Garantiya suffix.
        /// </summary>
        public decimal? Narabotka_Garantiya
        {
            get { return (decimal?)this[Narabotka_GarantiyaPropertyInfo]; }
            set { this[Narabotka_GarantiyaPropertyInfo] = value; }
        }
        public decimal? Narabotka_PPR
        {
            get { return (decimal?)this[Narabotka_PPRPropertyInfo]; }
            set { this[Narabotka_PPRPropertyInfo] = value; }
        }
        public decimal? Narabotka_SNE
        {
            get { return (decimal?)this[Narabotka_SNEPropertyInfo]; }
            set { this[Narabotka_SNEPropertyInfo] = value; }
        }
        public decimal? Ostatok_Garantiya
        {
            get { return (decimal?)this[Ostatok_GarantiyaPropertyInfo]; }
            set { this[Ostatok_GarantiyaPropertyInfo] = value; }
        }
        public decimal? Ostatok_PPR
        {
            get { return (decimal?)this[Ostatok_PPRPropertyInfo]; }
            set { this[Ostatok_PPRPropertyInfo] = value; }
        }
        public decimal? Ostatok_SNE
        {
            get { return (decimal?)this[Ostatok_SNEPropertyInfo]; }
            set { this[Ostatok_SNEPropertyInfo] = value; }
        }
        /// <summary>
        /// The property name and the stored field name differ; see the BaseRealToirObject constant
        /// in PropertyName.
        /// </summary>
        public BaseRealToirObject BaseRealToirObject
        {
            get { return (BaseRealToirObject)this[BaseRealToirObjectPropertyInfo]; }
            set { this[BaseRealToirObjectPropertyInfo] = value; }
        }
        /// <summary>
        /// The counter kind, typed as SpravochnikVidovSchetchikov, the same type Ostatki keeps in
        /// Vid_schetchika.
        /// </summary>
        public SpravochnikVidovSchetchikov Counter_Class
        {
            get { return (SpravochnikVidovSchetchikov)this[Counter_ClassPropertyInfo]; }
            set { this[Counter_ClassPropertyInfo] = value; }
        }
        /// <summary>
        /// The four Resurs figures are independent stored fields. Nothing here checks them against
        /// each other or against the Narabotka and Ostatok figures.
        /// </summary>
        public decimal? ResursGarantiya
        {
            get { return (decimal?)this[ResursGarantiyaPropertyInfo]; }
            set { this[ResursGarantiyaPropertyInfo] = value; }
        }
        public decimal? ResursDo1goRemonta
        {
            get { return (decimal?)this[ResursDo1goRemontaPropertyInfo]; }
            set { this[ResursDo1goRemontaPropertyInfo] = value; }
        }
        public decimal? ResursMezhremontnij
        {
            get { return (decimal?)this[ResursMezhremontnijPropertyInfo]; }
            set { this[ResursMezhremontnijPropertyInfo] = value; }
        }
        public decimal? ResursNaznachennij
        {
            get { return (decimal?)this[ResursNaznachennijPropertyInfo]; }
            set { this[ResursNaznachennijPropertyInfo] = value; }
        }        
        #endregion

        #region Methods

        /// <summary>
        /// Only forwards both arguments to BaseEntity; nothing is initialised here.
        /// </summary>
        public DanniePlan(Dalritor.Core.DataStruct.EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager) { }
        #endregion
    }
}
