/*
 * Registry of runtime viewers, queried for all viewers of an entity type or for one by name.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IViewersRepository
    {
        void RegisterViewer(IRuntimeViewer editor);
        IEnumerable<IRuntimeViewer> GetViewers(EntityType entityType);
        IRuntimeViewer GetViewer(EntityType entityType, string name);
    }
}
