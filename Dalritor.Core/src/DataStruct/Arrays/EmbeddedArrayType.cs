/*
 * Keeps a list of embedded entities for one property of an owning entity and reports how that list
 * differs from its starting contents. Add, AddRange and Insert call BeginEdit before changing
 * CurrentEntities. Every path that stores an entity first passes it through SetOwner, which stamps
 * the owner entity and owner property onto it. GetArrayChanges then compares CurrentEntities with
 * InitialEntities to list additions, removals and edits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Arrays
{
    /// <summary>inheritable for external code</summary>
    /// <remarks>!!this is not real internal type!!</remarks>
    public class EmbeddedArrayType : EmbeddedArrayType<IEmbeddedEntity>
    {
        public EmbeddedArrayType(IRuntimePropertyInfo ownerProperty, IEntity owner) : base(ownerProperty, owner) { }
    }

    public class EmbeddedArrayType<T> : ArrayType<T>, IEmbeddedValue
        where T : class, IEmbeddedEntity
    {
        public EmbeddedArrayType(IRuntimePropertyInfo ownerProperty, IEntity owner) : base(ownerProperty, owner) { }

        public override void Set(int index, IEntity item)
        {
            // The index must point at an existing element, so Set can replace or delete an element
            // but never append one.
            if (index < 0 || index >= this.CurrentEntities.Count)
            {
                throw new ArgumentException();
            }
            if (item != null && !(item is T))
                throw new InvalidOperationException();

            // A null item deletes the element instead of storing null, so every later element
            // shifts down one place and Count drops by one.
            if (item != null)
            {
                this.SetOwner(item as IEmbeddedEntityExpando);
                this.CurrentEntities[index] = (T)item;
            }
            else
            {
                this.CurrentEntities.RemoveAt(index);
            }
        }

        public override void Add(IEntity entity)
        {
            BeginEdit();
            // Entities that are not T are ignored silently, even though BeginEdit has already run.
            if (!(entity is T))
                return;

            this.SetOwner(entity as IEmbeddedEntityExpando);
            this.CurrentEntities.AddDistinct((T)entity);
        }

        public override void AddRange(IEnumerable<IEntity> collection)
        {
            // Entries that are not T are dropped before BeginEdit is called.
            var list = collection.OfType<T>().ToList();
            BeginEdit();

            list.ForEach(item => this.SetOwner(item as IEmbeddedEntityExpando));
            this.CurrentEntities.AddRangeDistinct(list);
        }

        public override void Insert(int index, IEntity item)
        {
            BeginEdit();

            // An item already in the list stays where it is and is not moved to the index.
            if (!this.CurrentEntities.Contains(item))
            {
                this.SetOwner(item as IEmbeddedEntityExpando);
                this.CurrentEntities.Insert(index, (T)item);
            }
        }

        private void SetOwner(IEmbeddedEntityExpando item)
        {
            item.SetOwner(this.Owner);
            item.SetOwnerProperty(OwnerProperty);
        }

        /// <summary>
        /// Example: initial [A, B] and current [B, C] with B.IsChanged true gives (C, Add), (A,
        /// Remove), (B, Edit). Adds come first, then Removes, then Edits, and a newly added entity
        /// never appears as Edit.
        /// </summary>
        public override List<Tuple<IEntity, string>> GetArrayChanges()
        {
            var addedEntities = this.CurrentEntities.Except(this.InitialEntities);
            var removedEntities = this.InitialEntities.Except(this.CurrentEntities);
            var editedEntities = this.CurrentEntities.Where(ent => !addedEntities.Contains(ent) && ent.IsChanged);

            var changes = addedEntities.Select(addedEntity => new Tuple<IEntity, string>(addedEntity, "Add")).ToList();
            changes.AddRange(removedEntities.Select(removeEntity => new Tuple<IEntity, string>(removeEntity, "Remove")));
            changes.AddRange(editedEntities.Select(editedEntity => new Tuple<IEntity, string>(editedEntity, "Edit")));
            return changes;
        }
    }
}
