/*
 * Defines a document-part entity that links a DokumentIzdeliya document to a real object and
 * carries a string value, an optional start date, an optional end date and a type string. Every
 * property reads and writes through the base entity's indexer, keyed by a static
 * IModelPropertyInfo. Their setters are internal, so those keys must be assigned inside this
 * assembly before any property is used. The PropertyName strings are the model's field names for
 * the same six properties.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;

namespace Dalritor.Core.DataStruct
{
    public class ChastjDokumentaIzdeliya : BaseEntity
    {
        /// <summary>
        /// Entity type name as a compile-time constant. Assemblies that reference it embed the
        /// value, so changing it means rebuilding them.
        /// </summary>
        public const string Type = "ChastjDokumentaIzdeliya";

        public class PropertyName
        {
            public const string Dokument = "Dokument";
            public const string Izdelie = "Izdelie";
            public const string Znachenie = "Znachenie";
            public const string Data_nachala = "Data_nachala";
            public const string Data_okonchaniya = "Data_okonchaniya";
            public const string Tip_izdeliya_v_dokumente = "Tip_izdeliya_v_dokumente";
        }

        /// <summary>
        /// The property info keys are shared by all instances and by subclasses such as insured
        /// property. The accessors below cast the indexer's result using these keys.
        /// </summary>
        public static IModelPropertyInfo DokumentPropertyInfo { get; internal set; }

        public static IModelPropertyInfo IzdeliePropertyInfo { get; internal set; }

        public static IModelPropertyInfo ZnacheniePropertyInfo { get; internal set; }

        public static IModelPropertyInfo Data_nachalaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Data_okonchaniyaPropertyInfo { get; internal set; }

        public static IModelPropertyInfo Tip_izdeliya_v_dokumentePropertyInfo { get; internal set; }

        /// <summary>Документ</summary>
        public DokumentIzdeliya Dokument
        {
            get { return (DokumentIzdeliya)this[DokumentPropertyInfo]; }

            set { this[DokumentPropertyInfo] = value; }
        }



        /// <summary>Объект</summary>
        public BaseRealToirObject Izdelie
        {
            get { return (BaseRealToirObject)this[IzdeliePropertyInfo]; }

            set { this[IzdeliePropertyInfo] = value; }
        }



        /// <summary>Значение</summary>
        public string Znachenie
        {
            get { return (string)this[ZnacheniePropertyInfo]; }

            set { this[ZnacheniePropertyInfo] = value; }
        }



        /// <summary>Дата начала</summary>
        public DateTime? Data_nachala
        {
            // A stored null comes back as a null DateTime?. A stored value of another type makes
            // the cast throw.
            get { return (DateTime?)this[Data_nachalaPropertyInfo]; }

            set { this[Data_nachalaPropertyInfo] = value; }
        }



        /// <summary>Дата окончания</summary>
        public DateTime? Data_okonchaniya
        {
            get { return (DateTime?)this[Data_okonchaniyaPropertyInfo]; }

            set { this[Data_okonchaniyaPropertyInfo] = value; }
        }

        public string Tip_izdeliya_v_dokumente
        {
            get { return (string)this[Tip_izdeliya_v_dokumentePropertyInfo]; }

            set { this[Tip_izdeliya_v_dokumentePropertyInfo] = value; }
        }

        public ChastjDokumentaIzdeliya(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        
        
    }
}
