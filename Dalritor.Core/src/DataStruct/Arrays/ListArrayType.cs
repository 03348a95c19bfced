/*
 * Defines an array over an EntityType that reads its contents straight from the entity lists it
 * holds.
 */
using System.Collections;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Arrays
{
    /// <summary>inheritable for external code</summary>
    /// <remarks>!!this is not real internal type!!</remarks>
    public class ListArrayType : ListArrayType<IEntity>, IList<IEntity>
    {
        public ListArrayType(EntityType entityType):base(entityType)
        {
        }
    }

    public class ListArrayType<T> : ArrayType<T> where T:class,IEntity
    {
        public ListArrayType(EntityType entityType) : base(entityType)
        {
        }

        protected override List<T> CurrentEntities
        {
            get
            {
                // The first read outside a load marks the array as loaded without fetching
                // anything. While an editing copy exists, it is returned instead of Entities.
                if (!IsLoaded && !Loading)
                {
                    IsLoaded = true;
                }
                return EditingEntities ?? Entities;
            }
        }
    }
}
