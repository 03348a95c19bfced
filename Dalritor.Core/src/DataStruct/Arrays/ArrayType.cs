using System.Collections;
using System.Collections.Generic;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Arrays
{
    /// <summary>inheritable for external code</summary>
    /// <remarks>!!this is not real internal type!!</remarks>
    public class ArrayType : ArrayType<IEntity>, IList<IEntity>
    {
        public ArrayType(IRuntimePropertyInfo ownerProperty, IEntity owner) : base(ownerProperty, owner) { }
    }
}
