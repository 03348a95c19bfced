/*
 * Holds an ordered chain of entities, innermost at index 0 and outermost at the end. The chain is
 * built either from a copied list or by putting one inner entity in front of an existing chain.
 * For example, putting A in front of a chain (B, C) gives (A, B, C): First is A, Container is C
 * and ArrayContainer(1) is B.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter
{
    public class EntityContext
    {
        private readonly IEntity[] _entities;

        public EntityContext(params IEntity[] entities)
        {
            _entities = new List<IEntity>(entities).ToArray();
        }
        /// <summary>
        /// Контструткор для цепочки внешних сущностей
        /// </summary>
        /// <param name="innerEntity">Первая внутренняя сущность, обычно before</param>
        /// <param name="entities">внешняя сущность</param>
        public EntityContext(IEntity innerEntity, EntityContext entities)
        {
            var arr = new List<IEntity>();
            arr.Add(innerEntity);
            if (entities != null)
            {
                arr.AddRange(entities._entities);
            }

            _entities = arr.ToArray();
        }
        /// <summary>
        /// Вернет внешнюю сущность
        /// </summary>
        public IEntity Container
        {
            get
            {
                // An empty chain returns null here and from First instead of throwing.
                if (_entities.Length == 0)
                {
                    return null;
                }
                return _entities[_entities.Length - 1];
            }
        }
        /// <summary>
        /// Вернет внутреннюю сущность
        /// </summary>
        public IEntity First
        {
            get
            {
                if (_entities.Length == 0)
                {
                    return null;
                }
                return _entities[0];
            }
        }
        
        public IEntity ArrayContainer(int level)
        {
            // Valid levels run from 0 to count minus one, so an empty chain rejects every level
            // with ArgumentException.
            if ((level < 0) || (level >= _entities.Length))
            {
                throw new ArgumentException("level");
            }
            return _entities[level];
        }
    }
}
