/*
 * Builds on BazovoePisjmo, so an instance carries the base card fields, the correspondent and the
 * nine values declared here. All of them are stored behind the base indexer and keyed by static
 * descriptors assigned inside the assembly. Single values have get and set accessors that cast on
 * read. Adresati2 is the one collection-valued member and has only a getter. Type and PropertyName
 * again hide their base counterparts, so names from the two ancestors must be read from the
 * ancestors' own PropertyName classes.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Sed.Entities.Documents;
using Dalritor.Sed.Entities.OrgStructure;
using System;

namespace Dalritor.Sed.Entities.Documents
{
    public class VhodyascheePisjmo: BazovoePisjmo
    {
        public const string Type = "Vhodyaschee_pisjmo";

        public class PropertyName
        {
        
            public const string Storonnij_nomer = "Storonnij_nomer";
            public const string Storonnyaya_data = "Storonnyaya_data";
            public const string Sposob_dostavki = "Sposob_dostavki";
            public const string Podrazdelenie_adresata = "Podrazdelenie_adresata";
            public const string Adresat_pisjma = "Adresat_pisjma";
            public const string Adresati2 = "Adresati2";
            public const string Dolzhnostj_adresata = "Dolzhnostj_adresata";
            public const string Storonnij_ispolnitelj_po_pisjmu = "Storonnij_ispolnitelj_po_pisjmu";
            public const string Storonnij_podpisant = "Storonnij_podpisant";
        }
        public VhodyascheePisjmo(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public static IModelPropertyInfo Storonnij_nomerPropertyInfo { get; internal set; } //Сторонний номер
        public static IModelPropertyInfo Storonnyaya_dataPropertyInfo { get; internal set; } //Сторонняя дата
        public static IModelPropertyInfo Sposob_dostavkiPropertyInfo { get; internal set; } //Способ доставки
        public static IModelPropertyInfo Podrazdelenie_adresataPropertyInfo { get; internal set; } //Подразделение адресата
        public static IModelPropertyInfo Adresat_pisjmaPropertyInfo { get; internal set; } //Адресат письма
        /// <summary>
        /// Adresati2 holds several elements, while Adresat_pisjma and Podrazdelenie_adresata each
        /// hold one. They use separate descriptors, and nothing in this class keeps them in step.
        /// </summary>
        public static IModelPropertyInfo Adresati2PropertyInfo { get; internal set; } //Адресаты
        public static IModelPropertyInfo Dolzhnostj_adresataPropertyInfo { get; internal set; } //Должность адресата
        public static IModelPropertyInfo Storonnij_ispolnitelj_po_pisjmuPropertyInfo { get; internal set; } //Сторонний исполнитель по письму
        public static IModelPropertyInfo Storonnij_podpisantPropertyInfo { get; internal set; } //Сторонний подписант
        public string Storonnij_nomer
        {
            get { return (string)this[Storonnij_nomerPropertyInfo]; }
            set { this[Storonnij_nomerPropertyInfo] = value; }
        } //Сторонний номер
        public DateTime? Storonnyaya_data
        {
            // A separate descriptor from the inherited Data_registracii. Setting one never changes
            // the other, and both come back null when unset.
            get { return (DateTime?)this[Storonnyaya_dataPropertyInfo]; }
            set { this[Storonnyaya_dataPropertyInfo] = value; }
        } //Сторонняя дата
        public IEntity Sposob_dostavki
        {
            get { return (IEntity)this[Sposob_dostavkiPropertyInfo]; }
            set { this[Sposob_dostavkiPropertyInfo] = value; }
        } //Способ доставки
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Podrazdelenie_adresata
        {
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[Podrazdelenie_adresataPropertyInfo]; }
            set { this[Podrazdelenie_adresataPropertyInfo] = value; }
        } //Подразделение адресата
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Adresat_pisjma
        {
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[Adresat_pisjmaPropertyInfo]; }
            set { this[Adresat_pisjmaPropertyInfo] = value; }
        } //Адресат письма
        /// <summary>
        /// With no setter, the collection object cannot be replaced through this property. Callers
        /// work with the IArrayType instance the indexer returns. A null from the indexer passes
        /// through as null, and an object of another type makes the cast throw.
        /// </summary>
        public IArrayType<Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement> Adresati2
        {
            get { return (IArrayType<Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement>)this[Adresati2PropertyInfo]; }
        } //Адресаты
        public IEntity Dolzhnostj_adresata
        {
            // Typed only as IEntity, so any entity can be stored. No code here ties it to
            // Adresat_pisjma or checks that it belongs to the addressee.
            get { return (IEntity)this[Dolzhnostj_adresataPropertyInfo]; }
            set { this[Dolzhnostj_adresataPropertyInfo] = value; }
        } //Должность адресата
        public IEntity Storonnij_ispolnitelj_po_pisjmu
        {
            // Like Storonnij_podpisant below, this holds a plain IEntity reference rather than an
            // org structure element, so values outside that hierarchy can be stored.
            get { return (IEntity)this[Storonnij_ispolnitelj_po_pisjmuPropertyInfo]; }
            set { this[Storonnij_ispolnitelj_po_pisjmuPropertyInfo] = value; }
        } //Сторонний исполнитель по письму
        public IEntity Storonnij_podpisant
        {
            get { return (IEntity)this[Storonnij_podpisantPropertyInfo]; }
            set { this[Storonnij_podpisantPropertyInfo] = value; }
        } //Сторонний подписант
    }
}
