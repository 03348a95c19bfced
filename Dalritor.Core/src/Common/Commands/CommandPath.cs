/*
 * Holds where a command sits in the menus: its page, category, order and an optional nested-menu
 * item, stored as given and never changed afterwards.
 */
namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// Место команды в меню: страница, категория, порядок и (необязательно) пункт вложенного меню
    /// </summary>
    public class CommandPath
    {
        /// <summary>
        /// Builds a path with no nested-menu item, so PathItems stays null.
        /// </summary>
        public CommandPath(CommandCategory category, CommandPage page, int? order)
            : this(null, category, page, order)
        {
        }

        public CommandPath(CommandPathItem pathItems, CommandCategory category, CommandPage page, int? order)
        {
            PathItems = pathItems;
            Category = category;
            Page = page;
            Order = order;
        }

        public CommandPathItem PathItems { get; }

        public CommandCategory Category { get; }

        public CommandPage Page { get; }

        public int? Order { get; }
    }
}
