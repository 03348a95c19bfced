/*
 * Defines a model entity whose typed properties read and write values through the base BaseEntity
 * indexer, each keyed by a static IModelPropertyInfo descriptor. The descriptors have internal
 * setters, so code in this assembly must assign them before any accessor is used. Every getter
 * only casts what the indexer returns, and every setter passes the value through unchanged. The
 * nested string constants and the Type constant are exposed for callers; nothing in this class
 * reads them.
 */
namespace Dalritor.Toir.Entities
{
    using Dalritor.Core.DataStruct;
    using Dalritor.Core.DataStruct.CustomModel;
    using Dalritor.Toir.Entities.Dictionary;
    using System;

    public class AnyToirObject : BaseEntity
    {
        /// <summary>
        /// Passes both arguments to BaseEntity unchanged and adds no initialisation of its own.
        /// </summary>
        public AnyToirObject(EntityType entityType, IEntityManager entityManager) 
            : base(entityType, entityManager) { }

        /// <summary>
        /// The new modifier hides an inherited PropertyName member, so AnyToirObject.PropertyName
        /// resolves to this nested class rather than the base one.
        /// </summary>
        public new class PropertyName
        {
            /// <summary>
            /// The value differs from the member name, so a caller matching on text must use the
            /// value, not "Comment".
            /// </summary>
            public const string Comment = "Kommentarij";
            public const string ObjectClass = "Klass";
            public const string Metod_expluatatsii = "Metod_ekspluatacii";
            public const string Priznak_pasporta = "Priznak_pasporta";
            public const string Kod_PDO_papka = "Kod_PDO_papka";
            public const string Kod_PDO_nomer_v_papke = "Kod_PDO_nomer_v_papke";
            public const string Remontoprigodnostj = "Remontoprigodnostj";
            public const string Uchitivaetsya_po_97_schetu = "Uchitivaetsya_po_97_schetu";
            public const string Arhivnij = "Arhivnij";
            public const string Kratkij_kommentarij = "Kratkij_kommentarij";
        }

        #region Modeling

        /// <summary>
        /// Being const, this value is copied into calling assemblies at compile time, so changing
        /// it needs those callers rebuilt.
        /// </summary>
        public const string Type = "Lyuboj_objekt_TOiR";
        #region PropertyInfo "Comment"
        /// <summary>
        /// Static, so one descriptor is shared by every AnyToirObject instance rather than held per
        /// object.
        /// </summary>
        public static IModelPropertyInfo CommentPropertyInfo { get; internal set; }
        /// <summary>
        /// Комментарий
        /// Тип поля: Строка
        /// Макс.длина: 200
        /// </summary>
        public string Comment
        {
            // A null from the indexer comes back as null; a non-string value makes the cast throw
            // InvalidCastException.
            get { return (string)this[CommentPropertyInfo]; }
            set { this[CommentPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "ObjectClass"
        public static IModelPropertyInfo ObjectClassPropertyInfo { get; internal set; }
        /// <summary>
        /// Класс
        /// Тип поля: Перечисление
        /// </summary>
        public ToirObjectClass ObjectClass
        {
            // The getter casts to ToirObjectClass with no conversion, so the indexer has to hold a
            // value of that type.
            get { return (ToirObjectClass)this[ObjectClassPropertyInfo]; }
            set { this[ObjectClassPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Metod_expluatatsii"
        public static IModelPropertyInfo Metod_expluatatsiiPropertyInfo { get; internal set; }
        /// <summary>
        /// Метод эксплуатации
        /// Тип поля: Ссылка
        /// </summary>
        public IEntity Metod_expluatatsii
        {
            // Only an IEntity or null passes this cast; a reference of any other type throws
            // InvalidCastException.
            get { return (IEntity)this[Metod_expluatatsiiPropertyInfo]; }
            set { this[Metod_expluatatsiiPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Priznak_pasporta"
        public static IModelPropertyInfo Priznak_pasportaPropertyInfo { get; internal set; }
        /// <summary>
        /// Признак паспорта
        /// Тип поля: Ссылка
        /// </summary>
        public KlassifikatorPriznakovPasporta Priznak_pasporta
        {
            // Unlike Metod_expluatatsii, this reference is exposed as the concrete
            // KlassifikatorPriznakovPasporta type, so a stored IEntity of another type fails the
            // cast.
            get { return (KlassifikatorPriznakovPasporta)this[Priznak_pasportaPropertyInfo]; }
            set { this[Priznak_pasportaPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Kod_PDO_papka"
        public static IModelPropertyInfo Kod_PDO_papkaPropertyInfo { get; internal set; }
        /// <summary>
        /// Код Папка
        /// Тип поля: Строка
        /// Макс.длина: 100
        /// </summary>
        public string Kod_PDO_papka
        {
            // The setter does no length check, so the 100-character limit is not applied here.
            get { return (string)this[Kod_PDO_papkaPropertyInfo]; }
            set { this[Kod_PDO_papkaPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Kod_PDO_nomer_v_papke"
        public static IModelPropertyInfo Kod_PDO_nomer_v_papkePropertyInfo { get; internal set; }
        /// <summary>
        /// Код Номер в папке
        /// Тип поля: Строка
        /// Макс.длина: 100
        /// </summary>
        public string Kod_PDO_nomer_v_papke
        {
            get { return (string)this[Kod_PDO_nomer_v_papkePropertyInfo]; }
            set { this[Kod_PDO_nomer_v_papkePropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Remontoprigodnostj"
        public static IModelPropertyInfo RemontoprigodnostjPropertyInfo { get; internal set; }
        /// <summary>
        /// Ремонтопригодность
        /// Тип поля: Логическое
        /// </summary>
        public bool? Remontoprigodnostj
        {
            // The nullable cast keeps three states: true, false, or null when the indexer returns
            // null.
            get { return (bool?)this[RemontoprigodnostjPropertyInfo]; }
            set { this[RemontoprigodnostjPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Uchitivaetsya_po_97_schetu"
        public static IModelPropertyInfo Uchitivaetsya_po_97_schetuPropertyInfo { get; internal set; }
        /// <summary>
        /// Учитывается по 97 счету
        /// Тип поля: Логическое
        /// </summary>
        public bool? Uchitivaetsya_po_97_schetu
        {
            get { return (bool?)this[Uchitivaetsya_po_97_schetuPropertyInfo]; }
            set { this[Uchitivaetsya_po_97_schetuPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Arhivnij"
        public static IModelPropertyInfo ArhivnijPropertyInfo { get; internal set; }
        /// <summary>
        /// Архивный
        /// Тип поля: Логическое
        /// </summary>
        public bool? Arhivnij
        {
            get { return (bool?)this[ArhivnijPropertyInfo]; }
            set { this[ArhivnijPropertyInfo] = value; }
        }
        #endregion
        #region PropertyInfo "Kratkij_kommentarij"
        public static IModelPropertyInfo Kratkij_kommentarijPropertyInfo { get; internal set; }
        /// <summary>
        /// Краткий комментарий
        /// Тип поля: Строка
        /// Макс.длина: 100
        /// </summary>
        public string Kratkij_kommentarij
        {
            // As with Comment, the setter applies no length limit.
            get { return (string)this[Kratkij_kommentarijPropertyInfo]; }
            set { this[Kratkij_kommentarijPropertyInfo] = value; }
        }
        #endregion
        #endregion
    }
}
