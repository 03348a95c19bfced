/*
 * A model property that tracks revertible changes, can be cloned and disposed, and returns its
 * model.
 */
using System;
using System.ComponentModel;

namespace Dalritor.Core.DataStruct.CustomModel
{
    public interface IModelPropertyInfo : IEntityPropertyInfo, IRevertibleChangeTracking, ICloneable, IDisposable
    {
        IModel GetModel();
    }
}
