/*
 * Looks up runtime properties of a type by name or as a sequence. The inherit flag controls
 * whether inherited ones count, and filter narrows the sequence.
 */
using Dalritor.Core.DataStruct.CustomModel;
using System;
using System.Collections.Generic;

namespace Dalritor.Core.DataStruct
{
    public interface IEntityPropertyInfoProvider
    {        
        IRuntimePropertyInfo GetProperty(string name, bool inherit);

        IEnumerable<IRuntimePropertyInfo> GetProperties(
            bool inherit = true,
            Func<IRuntimePropertyInfo, bool> filter = null);
    }
}
