/*
 * Gives a BaseEntity typed accessors for the fields of a document card, while every value stays
 * behind the base indexer. Each instance property reads by casting this[info] and writes back
 * through the same indexer. The info key is a static IModelPropertyInfo with an internal setter,
 * so one assignment made inside the assembly serves every instance, including instances of the
 * derived letter classes. Until that assignment happens, an accessor passes a null descriptor to
 * the indexer. The nested PropertyName constants and the Type constant hold the string names that
 * go with those descriptors, and the constructor only forwards its arguments to BaseEntity.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Sed.Entities.OrgStructure;
using System;

namespace Dalritor.Sed.Entities.Documents
{
    public class BazovayaKartochkaDokumenta: BaseEntity
    {
        /// <summary>
        /// Derived classes declare their own Type, which hides this constant rather than overriding
        /// it. Being const, the value read depends on the class name written at the call site, not
        /// on the runtime type of an object.
        /// </summary>
        public const string Type = "Bazovaya_kartochka_dokumenta";

        /// <summary>
        /// Every constant here has the same value as its identifier. The derived classes'
        /// PropertyName classes hide this one and list only the names they add, so inherited names
        /// must be taken from BazovayaKartochkaDokumenta.PropertyName.
        /// </summary>
        public class PropertyName
        {
        
            public const string Nomer_registracii = "Nomer_registracii";
            public const string Tema_dokumenta = "Tema_dokumenta";
            public const string Data_arhivacii = "Data_arhivacii";
            public const string Data_registracii = "Data_registracii";
            public const string Arhivirovan = "Arhivirovan";
            public const string Primechanie = "Primechanie";
            public const string Tip_dokumenta = "Tip_dokumenta";
            public const string Roditeljskij_dokument = "Roditeljskij_dokument";
            public const string Tip_svyazi_s_roditeljskim = "Tip_svyazi_s_roditeljskim";
            public const string Nomenklatura_del = "Nomenklatura_del";
            public const string Status_dokumenta = "Status_dokumenta";
            public const string Osnovnoj_dokument = "Osnovnoj_dokument";
            public const string Podrazdelenie_registratora = "Podrazdelenie_registratora";
            public const string Yuridicheskaya_organizaciya = "Yuridicheskaya_organizaciya";
            public const string Arhivator = "Arhivator";
            public const string Registrator_sotrudnik = "Registrator_sotrudnik";
            public const string Dolzhnostj_registratora = "Dolzhnostj_registratora";
            public const string MainDocumentFile = "MainDocumentFile";
        }
        /// <summary>
        /// Keeps no state of its own: storage and the entity type both live in BaseEntity, which
        /// receives the two arguments unchanged.
        /// </summary>
        public BazovayaKartochkaDokumenta(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        /// <summary>
        /// Static descriptors are shared per class, not per instance, and derived classes use these
        /// same ones for the inherited properties. Because the setters are internal, only code in
        /// this assembly can assign them. Each stays null until then.
        /// </summary>
        public static IModelPropertyInfo Nomer_registraciiPropertyInfo { get; internal set; }  //Номер регистрации
        public static IModelPropertyInfo Tema_dokumentaPropertyInfo { get; internal set; }  //Тема документа
        public static IModelPropertyInfo Data_arhivaciiPropertyInfo { get; internal set; }  //Дата архивации
        public static IModelPropertyInfo Data_registraciiPropertyInfo { get; internal set; }  //Дата регистрации
        public static IModelPropertyInfo ArhivirovanPropertyInfo { get; internal set; }  //Архивирован
        public static IModelPropertyInfo PrimechaniePropertyInfo { get; internal set; }  //Примечание
        public static IModelPropertyInfo Tip_dokumentaPropertyInfo { get; internal set; }  //Тип документа
        public static IModelPropertyInfo Roditeljskij_dokumentPropertyInfo { get; internal set; }  //Родительский документ
        public static IModelPropertyInfo Tip_svyazi_s_roditeljskimPropertyInfo { get; internal set; }  //Тип связи с родительским
        public static IModelPropertyInfo Nomenklatura_delPropertyInfo { get; internal set; }  //Номенклатура дел
        public static IModelPropertyInfo Status_dokumentaPropertyInfo { get; internal set; }  //Статус документа
        public static IModelPropertyInfo Osnovnoj_dokumentPropertyInfo { get; internal set; }  //Основной документ
        public static IModelPropertyInfo Podrazdelenie_registratoraPropertyInfo { get; internal set; }  //Подразделение регистратора
        public static IModelPropertyInfo Yuridicheskaya_organizaciyaPropertyInfo { get; internal set; }  //Юридическая организация
        public static IModelPropertyInfo ArhivatorPropertyInfo { get; internal set; }  //Архиватор
        public static IModelPropertyInfo Registrator_sotrudnikPropertyInfo { get; internal set; }  //Регистратор
        public static IModelPropertyInfo Dolzhnostj_registratoraPropertyInfo { get; internal set; }  //Должность регистратора
        public static IModelPropertyInfo MainDocumentFilePropertyInfo { get; internal set; }  //Файл основного документа
        public string Nomer_registracii
        {
            // The string cast lets a stored null through as null. A value of another type, placed
            // through the indexer by other code, throws InvalidCastException here, on read, not
            // when it was written.
            get { return (string)this[Nomer_registraciiPropertyInfo]; }
            set { this[Nomer_registraciiPropertyInfo] = value; }
        }
        public string Tema_dokumenta
        {
            get { return (string)this[Tema_dokumentaPropertyInfo]; }
            set { this[Tema_dokumentaPropertyInfo] = value; }
        }
        public DateTime? Data_arhivacii
        {
            // Casting to DateTime? turns a stored null into null and a boxed DateTime into a
            // value. No date conversion is done, so the value comes back exactly as stored.
            get { return (DateTime?)this[Data_arhivaciiPropertyInfo]; }
            set { this[Data_arhivaciiPropertyInfo] = value; }
        }
        public DateTime? Data_registracii
        {
            get { return (DateTime?)this[Data_registraciiPropertyInfo]; }
            set { this[Data_registraciiPropertyInfo] = value; }
        }
        public bool? Arhivirovan
        {
            // Three states are possible: true, false, and null when nothing is stored. Callers
            // must not treat null as false without deciding to.
            get { return (bool?)this[ArhivirovanPropertyInfo]; }
            set { this[ArhivirovanPropertyInfo] = value; }
        }
        public string Primechanie
        {
            get { return (string)this[PrimechaniePropertyInfo]; }
            set { this[PrimechaniePropertyInfo] = value; }
        }
        public IEntity Tip_dokumenta
        {
            // Typed only as IEntity, so the setter accepts any entity and no check on its kind is
            // made here.
            get { return (IEntity)this[Tip_dokumentaPropertyInfo]; }
            set { this[Tip_dokumentaPropertyInfo] = value; }
        }
        public IEntity Roditeljskij_dokument
        {
            get { return (IEntity)this[Roditeljskij_dokumentPropertyInfo]; }
            set { this[Roditeljskij_dokumentPropertyInfo] = value; }
        }
        public IEntity Tip_svyazi_s_roditeljskim
        {
            get { return (IEntity)this[Tip_svyazi_s_roditeljskimPropertyInfo]; }
            set { this[Tip_svyazi_s_roditeljskimPropertyInfo] = value; }
        }
        public IEntity Nomenklatura_del
        {
            get { return (IEntity)this[Nomenklatura_delPropertyInfo]; }
            set { this[Nomenklatura_delPropertyInfo] = value; }
        }
        public IEntity Status_dokumenta
        {
            get { return (IEntity)this[Status_dokumentaPropertyInfo]; }
            set { this[Status_dokumentaPropertyInfo] = value; }
        }
        public DocumentEntity Osnovnoj_dokument
        {
            // Narrower than the IEntity fields: the setter only takes a DocumentEntity, and the
            // getter throws InvalidCastException if the indexer returns an entity of some other
            // class.
            get { return (DocumentEntity)this[Osnovnoj_dokumentPropertyInfo]; }
            set { this[Osnovnoj_dokumentPropertyInfo] = value; }
        }
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Podrazdelenie_registratora
        {
            // The cast accepts BaseOrgStructureElement or any class derived from it; null passes
            // through.
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[Podrazdelenie_registratoraPropertyInfo]; }
            set { this[Podrazdelenie_registratoraPropertyInfo] = value; }
        }
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Yuridicheskaya_organizaciya
        {
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[Yuridicheskaya_organizaciyaPropertyInfo]; }
            set { this[Yuridicheskaya_organizaciyaPropertyInfo] = value; }
        }
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Arhivator
        {
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[ArhivatorPropertyInfo]; }
            set { this[ArhivatorPropertyInfo] = value; }
        }
        public Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement Registrator_sotrudnik
        {
            get { return (Dalritor.Sed.Entities.OrgStructure.BaseOrgStructureElement)this[Registrator_sotrudnikPropertyInfo]; }
            set { this[Registrator_sotrudnikPropertyInfo] = value; }
        }
        public IEntity Dolzhnostj_registratora
        {
            get { return (IEntity)this[Dolzhnostj_registratoraPropertyInfo]; }
            set { this[Dolzhnostj_registratoraPropertyInfo] = value; }
        }
        public byte[] MainDocumentFile
        {
            // Returns whatever byte[] reference the indexer yields, with no conversion. An empty
            // array and null stay distinct values.
            get { return (byte[])this[MainDocumentFilePropertyInfo]; }
            set { this[MainDocumentFilePropertyInfo] = value; }
        }
    }
}
