/*
 * Wraps an organisational structure record in typed accessors over the BaseEntity indexer, using
 * the same pattern as the document classes. Those classes refer to it through properties of this
 * type. Each accessor casts what the indexer returns for a static, internally assigned
 * IModelPropertyInfo. Parent has this class as its own type, so elements link to other elements
 * and form a hierarchy of records.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using System;

namespace Dalritor.Sed.Entities.OrgStructure
{
    public class BaseOrgStructureElement: BaseEntity
    {
        public const string Type = "Bazovij_element_orgstrukturii";

        public class PropertyName
        {
        
            public const string Kratkoe_naimenovanie = "Kratkoe_naimenovanie";
            public const string Arhivnij = "Arhivnij";
            public const string Iz_adresa_vishestoyaschego = "Iz_adresa_vishestoyaschego";
            public const string Primechanie = "Primechanie";
            public const string Adres = "Adres";
            /// <summary>
            /// The only constant whose value differs from its identifier. Code that looks the
            /// property up by string must use the value, not the word Parent, which is only the C#
            /// member name.
            /// </summary>
            public const string Parent = "Vishestoyaschij_element_orgstrukturi";
            public const string Tip_elementa_orgstrukturi = "Tip_elementa_orgstrukturi";
        }
        public BaseOrgStructureElement(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public static IModelPropertyInfo Kratkoe_naimenovaniePropertyInfo { get; internal set; } //Краткое наименование
        public static IModelPropertyInfo ArhivnijPropertyInfo { get; internal set; } //Архивный
        /// <summary>
        /// Stored independently of Adres. The Adres getter returns the stored address whatever this
        /// flag holds, since no code here reads the flag.
        /// </summary>
        public static IModelPropertyInfo Iz_adresa_vishestoyaschegoPropertyInfo { get; internal set; } //Из адреса вышестоящего
        public static IModelPropertyInfo PrimechaniePropertyInfo { get; internal set; } //Примечание
        public static IModelPropertyInfo AdresPropertyInfo { get; internal set; } //Адрес
        public static IModelPropertyInfo ParentPropertyInfo { get; internal set; } //Вышестоящий элемент оргструктуры 
        public static IModelPropertyInfo Tip_elementa_orgstrukturiPropertyInfo { get; internal set; } //Тип элемента оргструктуры 

        public string Kratkoe_naimenovanie
        {
            get { return (string)this[Kratkoe_naimenovaniePropertyInfo]; }
            set { this[Kratkoe_naimenovaniePropertyInfo] = value; }
        } //Краткое наименование
        public bool? Arhivnij
        {
            // Null means nothing is stored and is distinct from false.
            get { return (bool?)this[ArhivnijPropertyInfo]; }
            set { this[ArhivnijPropertyInfo] = value; }
        } //Архивный
        public bool? Iz_adresa_vishestoyaschego
        {
            get { return (bool?)this[Iz_adresa_vishestoyaschegoPropertyInfo]; }
            set { this[Iz_adresa_vishestoyaschegoPropertyInfo] = value; }
        } //Из адреса вышестоящего
        public string Primechanie
        {
            get { return (string)this[PrimechaniePropertyInfo]; }
            set { this[PrimechaniePropertyInfo] = value; }
        } //Примечание
        public RootAdditional Adres
        {
            // Cast straight from the indexer result: null stays null, and any object that is not a
            // RootAdditional throws InvalidCastException.
            get { return (RootAdditional)this[AdresPropertyInfo]; }
            set { this[AdresPropertyInfo] = value; }
        } //Адрес
        public BaseOrgStructureElement Parent
        {
            // Any element from this hierarchy, including derived classes, can be the parent. A
            // null result means no parent is stored.
            get { return (BaseOrgStructureElement)this[ParentPropertyInfo]; }
            set { this[ParentPropertyInfo] = value; }
        } //Вышестоящий элемент оргструктуры 
        public IEntity Tip_elementa_orgstrukturi
        {
            // Typed only as IEntity, so no check on the kind of entity is made when it is set.
            get { return (IEntity)this[Tip_elementa_orgstrukturiPropertyInfo]; }
            set { this[Tip_elementa_orgstrukturiPropertyInfo] = value; }
        } //Тип элемента оргструктуры 
    }
}
