/*
 * Declares an entity type whose values are typed wrappers over the base class indexer. Each
 * property pairs a static descriptor with an accessor that reads or writes through
 * this[descriptor] and casts the result. The nested constants give the same property names as
 * strings, and Type gives the entity's name. The descriptors have internal setters, so they can be
 * assigned only from within this assembly and are shared by every instance.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Planning
{
    public class Znachenie_planovoj_narabotki_dlya_neskoljkih_VS : BaseEntity
    {
        public const string Type = "Znachenie_planovoj_narabotki_dlya_neskoljkih_VS";
    
        /// <summary>
        /// Passes both arguments straight to the base constructor; no state of its own is set here.
        /// </summary>
        public Znachenie_planovoj_narabotki_dlya_neskoljkih_VS(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {}
    
        /// <summary>
        /// String keys equal to the property names below, for code that refers to a property by
        /// name rather than through the typed accessor.
        /// </summary>
        public class PropertyName
        {
            public const string Planovaya_narabotka = "Planovaya_narabotka";
            public const string Vid_schetchika = "Vid_schetchika";
            public const string Linejnaya_stanciya = "Linejnaya_stanciya";
            public const string Data_S = "Data_S";
            public const string Vozdushnie_suda = "Vozdushnie_suda";
            public const string Data_Po = "Data_Po";
            public const string Kolichestvo_VS = "Kolichestvo_VS";
            public const string grid_VS_v_stroku = "grid_VS_v_stroku";
        }
    
        /// <summary>
        /// Static, so one descriptor serves every instance; each get and set of the paired property
        /// goes through whatever is assigned here.
        /// </summary>
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Planovaya_narabotkaPropertyInfo { get; internal set; }
        public Nullable<decimal> Planovaya_narabotka
        {
            // Unboxing needs the exact stored type: a boxed decimal 12.5 gives 12.5 and null gives
            // null, but a boxed int 12 would throw InvalidCastException.
            get { return (Nullable<decimal>)this[Planovaya_narabotkaPropertyInfo]; }
            set { this[Planovaya_narabotkaPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Vid_schetchikaPropertyInfo { get; internal set; }
        public SpravochnikVidovSchetchikov Vid_schetchika
        {
            // A reference cast: a null stored value comes back as null, while an object of an
            // unrelated type throws InvalidCastException.
            get { return (SpravochnikVidovSchetchikov)this[Vid_schetchikaPropertyInfo]; }
            set { this[Vid_schetchikaPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Linejnaya_stanciyaPropertyInfo { get; internal set; }
        public BaseOrgStructureElement Linejnaya_stanciya
        {
            get { return (BaseOrgStructureElement)this[Linejnaya_stanciyaPropertyInfo]; }
            set { this[Linejnaya_stanciyaPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Data_SPropertyInfo { get; internal set; }
        public Nullable<DateTime> Data_S
        {
            get { return (Nullable<DateTime>)this[Data_SPropertyInfo]; }
            set { this[Data_SPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Vozdushnie_sudaPropertyInfo { get; internal set; }
        /// <summary>
        /// Getter only, so callers cannot replace the collection through this property and work
        /// with the returned array object instead.
        /// </summary>
        public IArrayType<BaseRealToirObject> Vozdushnie_suda { get { return (IArrayType<BaseRealToirObject>)this[Vozdushnie_sudaPropertyInfo]; } }   
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Data_PoPropertyInfo { get; internal set; }
        public Nullable<DateTime> Data_Po
        {
            get { return (Nullable<DateTime>)this[Data_PoPropertyInfo]; }
            set { this[Data_PoPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo Kolichestvo_VSPropertyInfo { get; internal set; }
        public Nullable<int> Kolichestvo_VS
        {
            // Same exact-type rule as the decimal property: a stored long or short would throw
            // rather than convert to int.
            get { return (Nullable<int>)this[Kolichestvo_VSPropertyInfo]; }
            set { this[Kolichestvo_VSPropertyInfo] = value; }
        }    
        public static Dalritor.Core.DataStruct.CustomModel.IModelPropertyInfo grid_VS_v_strokuPropertyInfo { get; internal set; }
        public string grid_VS_v_stroku
        {
            // A null stored value casts to a null string without error.
            get { return (string)this[grid_VS_v_strokuPropertyInfo]; }
            set { this[grid_VS_v_strokuPropertyInfo] = value; }
        }
    }
}
