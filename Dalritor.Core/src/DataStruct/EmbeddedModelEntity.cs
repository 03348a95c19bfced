/*
 * Entity stored inside another entity. It keeps its owner and owning property, both set through
 * the explicit IEmbeddedEntityExpando methods, and defers editing, loading and state queries to
 * the owner. GetOwner walks up the chain of embedded owners, so nested embedded entities report
 * the state of the topmost non-embedded entity.
 */
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.Collections;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Core.DataStruct
{
    public class EmbeddedModelEntity : BaseDalritorModelEntity, IEmbeddedEntity, IEmbeddedEntityExpando
    {
        protected internal EmbeddedModelEntity(EntityType entityType, IEntityManager entityManager) : base(entityType, entityManager)
        {
        }

        public IEntity Owner { get; protected internal set; }

        public IRuntimePropertyInfo OwnerProperty { get; private set; }

        /// <summary>
        /// Skips the base method: the edit begins only on the owner, and nothing happens when there
        /// is no owner.
        /// </summary>
        public override void BeginEdit()
        {
            this.Owner?.BeginEdit();
        }

        protected internal override bool IsLoading()
        {
            // The owner's loading state applies only when both an owner entity and an owning
            // property are set.
            if (this.Owner is ModelEntityManager.ModelEntity owner && this.OwnerProperty != null)
                return owner.IsLoading();

            return base.IsLoading();
        }

        private void SetOwner(IEntity owner)
        {
            this.Owner = owner;
        }

        private void SetOwnerProperty(IRuntimePropertyInfo property)
        {
            this.OwnerProperty = property;
        }

        void IEmbeddedEntityExpando.SetOwner(IEntity owner)
        {
            this.SetOwner(owner);
        }

        void IEmbeddedEntityExpando.SetOwnerProperty(IRuntimePropertyInfo property)
        {
            this.SetOwnerProperty(property);
        }

        protected override IEntity GetOwner()
        {
            var owner = (IEmbeddedEntity)this;
            // Example: for C owned by B owned by top entity A, the loop moves from C to B, stops
            // because A is not embedded, and returns A; if C has no owner it returns null.
            while (owner.Owner is IEmbeddedEntity)
                owner = (IEmbeddedEntity)owner.Owner;
            return owner.Owner;
        }

        /// <summary>
        /// Without an owner the entity counts as fully loaded.
        /// </summary>
        public override bool IsFullLoaded => GetOwner()?.IsFullLoaded ?? true;

        /// <summary>
        /// With an owner it is new when the owner is new, or when it sits in an array property and
        /// is new itself; without an owner its own state decides.
        /// </summary>
        public override bool IsNew => (GetOwner()?.IsNew ?? base.IsNew) || (OwnerProperty?.IsArrayTypeProperty() == true && base.IsNew);

        internal void ClearInitialValues()
        {
            // Swaps in a fresh UnchangedPropertyValuesDictionary, discarding the values
            // ValuesDictionary previously held.
            ValuesDictionary = new UnchangedPropertyValuesDictionary();
        }
    }
}
