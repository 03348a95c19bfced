/*
 * Holds a module's fixed name and title; ToString returns the title, so showing the object as text
 * displays the title, not the name.
 */
namespace Dalritor.Core.Module
{
    /// <summary>
    /// Описание модуля: имя (идентификатор) и заголовок
    /// </summary>
    public class ModuleInfo : IModuleInfo
    {
        public ModuleInfo(string name, string title)
        {
            Name = name;
            Title = title;
        }

        public string Name { get; }

        public string Title { get; }

        public override string ToString()
        {
            return Title;
        }
    }
}
