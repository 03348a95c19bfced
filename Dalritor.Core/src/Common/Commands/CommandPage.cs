using System.Collections.Generic;
using System.Windows.Media;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Страница ленты команд. Страницы регистрируются из базы данных при запуске.
    /// </summary>
    public class CommandPage
    {
        private static readonly Dictionary<string, CommandPage> Pages = new Dictionary<string, CommandPage>();

        private CommandPage(string name, string caption, int? order, string iconName, bool groupInContextMenu)
        {
            Name = name;
            Caption = caption;
            Order = order;
            IconName = iconName;
            GroupInContextMenu = groupInContextMenu;
        }

        public string Name { get; }

        public string Caption { get; }

        public int? Order { get; }

        public string IconName { get; }

        /// <summary>
        /// Группировать команды страницы в контекстном меню
        /// </summary>
        public bool GroupInContextMenu { get; }

        public ImageSource Icon
        {
            get { return CommandImages.GetIcon(IconName, false); }
        }

        public ImageSource LargeIcon
        {
            get { return CommandImages.GetIcon(IconName, true); }
        }

        /// <summary>
        /// Registers the page, replacing one of the same name.
        /// </summary>
        public static CommandPage RegisterCommandPage(string name, string caption, int? order, string iconName, bool groupInContextMenu)
        {
            var page = new CommandPage(name, caption, order, iconName, groupInContextMenu);
            lock (Pages)
            {
                Pages[name] = page;
            }
            return page;
        }

        /// <summary>
        /// A name that was not registered gives a page of that name with the name as caption.
        /// </summary>
        public static CommandPage GetPageByName(string name)
        {
            lock (Pages)
            {
                CommandPage page;
                return Pages.TryGetValue(name, out page) ? page : new CommandPage(name, name, null, null, false);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
