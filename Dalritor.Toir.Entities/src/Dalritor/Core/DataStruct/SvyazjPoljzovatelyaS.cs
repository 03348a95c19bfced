/*
 * Links a system user to a set of aircraft. Poljzovatelj is read and written through the base
 * indexer. VS has only a getter, so callers change the IArrayType<Aircraft> it returns rather than
 * assigning a new collection.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;
using System.Linq.Expressions;

namespace Dalritor.Core.DataStruct
{
    public class SvyazjPoljzovatelyaS : BaseEntity
    {
        /// <summary>
        /// Тип сущности
        /// </summary>
        public const string Type = "Svyazj_poljzovatelya_s";

        public class PropertyName
        {
            public const string Poljzovatelj = "Poljzovatelj";
            public const string VS = "VS";
        }

        /// <summary>
        /// Keys for the indexer. Both must be assigned inside this assembly before either property
        /// is touched.
        /// </summary>
        public static IModelPropertyInfo PoljzovateljPropertyInfo { get; internal set; }

        public static IModelPropertyInfo VSPropertyInfo { get; internal set; }

        /// <summary>Пользователь</summary>
        public SysUser Poljzovatelj
        {
            get { return (SysUser)this[PoljzovateljPropertyInfo]; }

            set { this[PoljzovateljPropertyInfo] = value; }
        }



        /// <summary>ВС</summary>
        public IArrayType<Aircraft> VS
        {
            get { return (IArrayType<Aircraft>)this[VSPropertyInfo]; }
        }


        public SvyazjPoljzovatelyaS(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }
    }
}
