/*
 * Groups commands into a tree for tool strip rendering. CreateTree puts each command either at the
 * top level or under a top-level group named by the first part of its path. It then collapses
 * one-command groups into that command and sorts the top level with Compare, while GetCategory
 * gives every item its category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Common.UI;

namespace Dalritor.Wpf.Controls.Controls.Commands
{
    public class CommandTreeItem
    {
        #region Constructors

        /// <summary>
        /// Commands that do not implement IUIObjectInfo get an empty category, so they sort
        /// together ahead of any non-empty category under ordinal comparison.
        /// </summary>
        private static string GetCategory(ICommand command)
        {
            var objectInfo = command as IUIObjectInfo;
            if (objectInfo != null)
                return objectInfo.Category;
            return string.Empty;
        }

        private CommandTreeItem(string caption, string category, ICommand command, ImageSource icon,
            ImageSource largeIcon, int level)
        {
            _items = new List<CommandTreeItem>();
            Caption = caption;
            Category = category;
            _command = command;
            Icon = icon;
            LargeIcon = largeIcon;
            Level = level;
        }

        #endregion

        #region Public Properties

        public string Caption { get; }
        public string Category { get; }

        public ICommand Command => _command;

        public ImageSource Icon { get; }

        public ImageSource LargeIcon { get; }

        /// <summary>
        /// 0 for top-level items and 1 for commands placed under a group; CreateTree never goes
        /// deeper.
        /// </summary>
        public int Level { get; }

        public IEnumerable<CommandTreeItem> Items => _items;

        /// <summary>
        /// Non-null only when the item has exactly one child: it takes that child's command, or
        /// descends through single-child items until one has a command.
        /// </summary>
        public ICommand SingleCommand
        {
            get
            {
                if (_items.Count != 1)
                    return null;
                return _items[0].Command ?? _items[0].SingleCommand;
            }
        }

        #endregion

        #region Private Readonly Fields

        private readonly List<CommandTreeItem> _items;

        #endregion

        #region Private Fields

        /// <summary>
        /// Not readonly because CreateTree sets it on a finished group, turning a one-command group
        /// into a command item.
        /// </summary>
        private ICommand _command;

        #endregion

        #region Static Methods

        /// <summary>
        /// Orders by category (ordinal), then items without a command first, then commands without
        /// OrderNumber first (tied by Id, ignoring case) before ordered ones by number, then null
        /// captions first, shorter captions before longer, and equal lengths ignoring case. For
        /// example, "Zip" sorts before "Apple" because 3 &lt; 5. Two command-less items in one
        /// category compare equal without their captions being checked.
        /// </summary>
        private static int Compare(CommandTreeItem a, CommandTreeItem b)
        {
            var num = string.CompareOrdinal(a.Category, b.Category);
            if (num != 0)
                return num;
            if (a.Command == null)
            {
                if (b.Command != null)
                    return -1;
                return 0;
            }

            if (b.Command == null)
                return 1;
            int orderNumber;
            if (!a.Command.OrderNumber.HasValue)
            {
                if (!b.Command.OrderNumber.HasValue)
                {
                    // Equal Ids fall through to the caption comparison below.
                    num = string.Compare(a.Command.Id, b.Command.Id, StringComparison.OrdinalIgnoreCase);
                    if (num != 0)
                        return num;
                }
                else
                    return -1;
            }
            else
            {
                if (!b.Command.OrderNumber.HasValue)
                    return 1;
                orderNumber = a.Command.OrderNumber.Value;
                num = orderNumber.CompareTo(b.Command.OrderNumber.Value);
                if (num != 0)
                    return num;
            }

            if (a.Caption == null)
            {
                if (b.Caption == null)
                    return 0;
                return -1;
            }

            if (b.Caption == null)
                return 1;
            orderNumber = a.Caption.Length;
            var lengthComparison = orderNumber.CompareTo(b.Caption.Length);
            if (lengthComparison == 0)
                return string.Compare(a.Caption, b.Caption, StringComparison.OrdinalIgnoreCase);
            return lengthComparison;
        }

        /// <summary>
        /// Only the first path part is used, so nesting is at most one group deep. A group is
        /// matched by exact caption among top-level items that have no command, and it takes its
        /// category and icons from the first command that created it. Children keep input order,
        /// and only the top-level list is sorted.
        /// </summary>
        public static IEnumerable<CommandTreeItem> CreateTree(IEnumerable<ICommand> commands)
        {
            var commandTreeItemList = new List<CommandTreeItem>();
            foreach (var command in commands)
            {
                var category = GetCategory(command);
                var currentList = commandTreeItemList;
                var processingCommandPaths = command.Path;
                var level = 0;
                if (processingCommandPaths?.PathItems != null)
                {
                    var commandTreeItem = currentList.FirstOrDefault(i =>
                        i.Caption == processingCommandPaths.PathItems.PathPart && i.Command == null);
                    if (commandTreeItem == null)
                    {
                        commandTreeItem = new CommandTreeItem(processingCommandPaths.PathItems.PathPart, category, null,
                            processingCommandPaths.PathItems.Icon, processingCommandPaths.PathItems.LargeIcon, level);
                        currentList.Add(commandTreeItem);
                    }

                    level++;
                    currentList = commandTreeItem._items;
                }

                // Leaf items carry a null caption; their visible text comes from the command when
                // the items are rendered.
                currentList.Add(new CommandTreeItem(null, category, command, command.Icon, command.LargeIcon,
                    level));
            }

            // A group with one child takes on that child's command, so it renders as a single item
            // and sorts among commands rather than ahead of them.
            foreach (var commandTreeItem in commandTreeItemList.Where(i => i.Command == null && i.SingleCommand != null)
            )
                commandTreeItem._command = commandTreeItem.SingleCommand;
            commandTreeItemList.Sort(Compare);
            return commandTreeItemList;
        }

        #endregion
    }
}
