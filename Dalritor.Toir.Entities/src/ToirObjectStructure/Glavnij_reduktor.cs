/*
 * Declares the entity class for the "Glavnij_reduktor" type, which adds nothing to what it
 * inherits from BazovoeOsnovnoeIzdelieVS.
 */
namespace Dalritor.Toir.Entities.ToirObjectStructure
{
    using System;

    using Dalritor.Core.DataStruct;

    [AutoBindingToCode]
    public class Glavnij_reduktor : BazovoeOsnovnoeIzdelieVS
    {
        /// <summary>
        /// Hides the inherited Type constant, so Glavnij_reduktor.Type yields this type's own
        /// identifier.
        /// </summary>
        public new const string Type = "Glavnij_reduktor";
        
        public Glavnij_reduktor(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }
        
        public new class PropertyName : BazovoeOsnovnoeIzdelieVS.PropertyName
        { }
    }
}
