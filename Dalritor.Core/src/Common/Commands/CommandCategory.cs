using System.Collections.Generic;
using System.Windows.Media;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Категория (группа) команд на странице ленты. Категории регистрируются из базы данных при запуске.
    /// </summary>
    public class CommandCategory
    {
        private static readonly Dictionary<string, CommandCategory> Categories = new Dictionary<string, CommandCategory>();

        private CommandCategory(string name, string caption, int? order, string iconName, bool groupInContextMenu)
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
        /// Группировать команды категории в контекстном меню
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
        /// Registers the category, replacing one of the same name.
        /// </summary>
        public static CommandCategory RegisterCommandCategory(string name, string caption, int? order, string iconName, bool groupInContextMenu)
        {
            var category = new CommandCategory(name, caption, order, iconName, groupInContextMenu);
            lock (Categories)
            {
                Categories[name] = category;
            }
            return category;
        }

        /// <summary>
        /// A name that was not registered gives a category of that name with the name as caption.
        /// </summary>
        public static CommandCategory GetCategoryByName(string name)
        {
            lock (Categories)
            {
                CommandCategory category;
                return Categories.TryGetValue(name, out category) ? category : new CommandCategory(name, name, null, null, false);
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
