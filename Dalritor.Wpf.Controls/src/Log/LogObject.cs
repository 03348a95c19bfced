using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;

namespace Dalritor.Wpf.Controls.Log
{
    /// <summary>
    /// The object whose log records the log view shows: its id as the log stores it in the Entity
    /// property (an entity's UID, an entity type's name) and the name shown to the user.
    /// </summary>
    public class LogObject
    {
        public LogObject(string id, string displayName)
        {
            Id = id;
            DisplayName = displayName;
        }

        public LogObject(IEntity entity)
            : this(entity.GetUIDString(), entity.GetPresentationString())
        {
        }

        public LogObject(EntityType entityType)
            : this(entityType.Name, entityType.GetCaption())
        {
        }

        public string Id { get; }

        public string DisplayName { get; }
    }
}
