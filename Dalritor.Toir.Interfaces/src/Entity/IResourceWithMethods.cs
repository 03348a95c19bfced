/*
 * A resource whose Detail and StandardDetail are redeclared with the method-bearing types, hiding
 * the IResource members.
 */
using Dalritor.Core.Common;

namespace Dalritor.Toir.Interfaces.Entity
{
    public interface IResourceWithMethods: IResource, IUniqueIdentifiable
    {
        new IStandardDetailWithMethods StandardDetail { get; }

        new IDetailWithMethods Detail { get; }
    }
}
