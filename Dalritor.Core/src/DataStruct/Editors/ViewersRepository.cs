using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// Зарегистрированные средства просмотра объектов. Средство подходит типу, когда само это сообщает (CanView).
    /// </summary>
    public class ViewersRepository : IViewersRepository
    {
        private readonly List<IRuntimeViewer> _viewers = new List<IRuntimeViewer>();

        /// <summary>
        /// A viewer of the same name is replaced.
        /// </summary>
        public void RegisterViewer(IRuntimeViewer viewer)
        {
            lock (_viewers)
            {
                _viewers.RemoveAll(it => it.Name == viewer.Name);
                _viewers.Add(viewer);
            }
        }

        public IEnumerable<IRuntimeViewer> GetViewers(EntityType entityType)
        {
            lock (_viewers)
            {
                return _viewers.Where(it => it.CanView(entityType)).ToArray();
            }
        }

        public IRuntimeViewer GetViewer(EntityType entityType, string name)
        {
            return GetViewers(entityType).FirstOrDefault(it => it.Name == name);
        }
    }
}
