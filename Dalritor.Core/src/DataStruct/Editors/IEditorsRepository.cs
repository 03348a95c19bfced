/*
 * Registry of runtime editors, queried for all editors of an entity type or for one by name.
 */
using System.Collections.Generic;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IEditorsRepository
    {
        void RegisterEditor(IRuntimeEditor editor);
        IEnumerable<IRuntimeEditor> GetEditors(EntityType entityType);
        IRuntimeEditor GetEditor(EntityType entityType, string name);
    }
}
