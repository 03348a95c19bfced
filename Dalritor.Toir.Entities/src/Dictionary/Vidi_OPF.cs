/*
 * Typed entity for kinds of repair object. Each record holds a short form, a name, a code and a
 * link to another Vidi_OPF record used as its group. Each value is read and written through the
 * base indexer by its own static property info.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Toir.Entities.Dictionary
{
    /// <summary>
    /// Вид объекта ремонта
    /// </summary>
    public class Vidi_OPF : BaseEntity
    {
        public class PropertyName
        {
            public const string Sokraschenie = "Sokraschenie";
            public const string Nazvanie_OFP = "Nazvanie_OFP";
            /// <summary>
            /// Holds the model's spelling, GruppaOPF, which differs in case from the C# name.
            /// </summary>
            public const string GruppaOpf = "GruppaOPF";
            public const string Kod = "Kod";
        }

        public const string Type = "Vidi_OPF";

        public Vidi_OPF(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager) { }

        public static IModelPropertyInfo SokrascheniePropertyInfo { get; internal set; }

        public static IModelPropertyInfo Nazvanie_OFPPropertyInfo { get; internal set; }

        public static IModelPropertyInfo GruppaOpfPropertyInfo { get; internal set; }

        public static IModelPropertyInfo KodPropertyInfo { get; internal set; }
        

        public string Sokraschenie
        {
            get { return (string)this[SokrascheniePropertyInfo]; }
            set { this[SokrascheniePropertyInfo] = value; }
        }

        public string Nazvanie_OFP
        {
            get { return (string)this[Nazvanie_OFPPropertyInfo]; }
            set { this[Nazvanie_OFPPropertyInfo] = value; }
        }

        /// <summary>
        /// Points to a record of this same class, so a group can itself have a group. The cast
        /// throws if the stored entity is of another class and yields null when the stored value is
        /// null.
        /// </summary>
        public Vidi_OPF GruppaOpf
        {
            get { return (Vidi_OPF)this[GruppaOpfPropertyInfo]; }
            set { this[GruppaOpfPropertyInfo] = value; }
        }

        public string Kod
        {
            get { return (string)this[KodPropertyInfo]; }
            set { this[KodPropertyInfo] = value; }
        }
    }
}
