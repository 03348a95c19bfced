/*
 * A detail that can list its own resources, which ResourceHelper.IsActual relies on.
 */
using System.Collections.Generic;

namespace Dalritor.Toir.Interfaces.Entity
{
    public interface IDetailWithMethods: IDetail
    {
        IEnumerable<IResourceWithMethods> GetResources();
    }

}
