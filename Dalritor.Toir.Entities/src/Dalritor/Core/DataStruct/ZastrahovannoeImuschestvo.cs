/*
 * Insured property is a document part with no fields of its own. It inherits all six
 * ChastjDokumentaIzdeliya properties and their shared PropertyInfo keys, and only hides Type with
 * its own entity type name.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using System;

namespace Dalritor.Core.DataStruct
{
    public class ZastrahovannoeImuschestvo : ChastjDokumentaIzdeliya
    {
        public new const string Type = "Zastrahovannoe_imuschestvo";

        public new class PropertyName : ChastjDokumentaIzdeliya.PropertyName
        {
        }
          

        #region Constructor

        public ZastrahovannoeImuschestvo(EntityType entityType, IEntityManager entityManager)
            : base(entityType, entityManager)
        { }

        #endregion Constructor

        #region Construct

        #endregion Construct 

    }
}
