using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.Editors
{
    /// <summary>
    /// Зарегистрированные редакторы объектов. Редактор подходит типу, когда сам это сообщает (CanEdit).
    /// </summary>
    public class EditorsRepository : IEditorsRepository
    {
        private readonly List<IRuntimeEditor> _editors = new List<IRuntimeEditor>();

        /// <summary>
        /// An editor of the same name is replaced.
        /// </summary>
        public void RegisterEditor(IRuntimeEditor editor)
        {
            lock (_editors)
            {
                _editors.RemoveAll(it => it.Name == editor.Name);
                _editors.Add(editor);
            }
        }

        public IEnumerable<IRuntimeEditor> GetEditors(EntityType entityType)
        {
            lock (_editors)
            {
                return _editors.Where(it => it.CanEdit(entityType)).ToArray();
            }
        }

        public IRuntimeEditor GetEditor(EntityType entityType, string name)
        {
            return GetEditors(entityType).FirstOrDefault(it => it.Name == name);
        }
    }
}
