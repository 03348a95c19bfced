/*
 * Extends the base document card with one more descriptor-keyed reference, Korrespondent_pisjma,
 * read and written through the same base indexer. Its PropertyName hides the base one, so
 * inherited names stay under BazovayaKartochkaDokumenta.PropertyName.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Sed.Entities.Documents;
using System;

namespace Dalritor.Sed.Entities.Documents
{
    public class BazovoePisjmo: BazovayaKartochkaDokumenta
    {
        public const string Type = "Bazovoe_pisjmo";

        public class PropertyName
        {
        
            public const string Korrespondent_pisjma = "Korrespondent_pisjma";
        }
        public BazovoePisjmo(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        {
        }

        public static IModelPropertyInfo Korrespondent_pisjmaPropertyInfo { get; internal set; } //Корреспондент письма
        public IEntity Korrespondent_pisjma
        {
            get { return (IEntity)this[Korrespondent_pisjmaPropertyInfo]; }
            set { this[Korrespondent_pisjmaPropertyInfo] = value; }
        } //Корреспондент письма
    }
}
