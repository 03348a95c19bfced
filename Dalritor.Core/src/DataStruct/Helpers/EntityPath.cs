/*
 * An ordered list of entities that renders as their presentation strings joined by dots.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Helpers
{
    public sealed class EntityPath : List<IEntity>
    {
        #region Constructors

        public EntityPath()
        {
        }

        public EntityPath(IEnumerable<IEntity> entities)
        {
            AddRange(entities);
        }
        #endregion // Constructors

        #region Methods
        public override string ToString()
        {
            // Aggregate without a seed throws on an empty sequence, so an empty path returns an
            // empty string.
            if (Count == 0)
            {
                return String.Empty;
            }
            else
            {
                // Entities presenting "a", "b" and "c" give "a.b.c", and one entity gives its
                // string alone.
                return this.Select(entity => entity.GetPresentationString()).Aggregate((first, second) => first + '.' + second);
            }
        }
        #endregion // Methods
    }
}
