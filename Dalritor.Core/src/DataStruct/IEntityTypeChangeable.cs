/*
 * Change-tracked entity type that raises Changed, on top of IRevertibleChangeTracking.
 */
using Dalritor.Core.DataStruct.Events;
using System;
using System.ComponentModel;

namespace Dalritor.Core.DataStruct
{
    public interface IEntityTypeChangeable : IRevertibleChangeTracking
    {
        event EventHandler<EntityTypeChangedEventArgs> Changed;
    }
}
