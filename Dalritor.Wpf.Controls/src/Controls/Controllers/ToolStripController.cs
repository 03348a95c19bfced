/*
 * Turns an ICommandCollection into items of a WinForms ToolStrip and runs commands when those
 * items are clicked. Every change to the collection goes through Refresh, which discards all items
 * and rebuilds them from CommandTreeItem.CreateTree unless a BeginUpdate/EndUpdate block defers
 * it. AddCommand(CommandTreeItem, ...) creates buttons or menu items recursively and records them
 * per command, and the host control may restyle each one through UpdateItem. Clicks go through
 * tool_Click, which disables the top-level items while a command runs.
 */
#region Using

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls.Commands;

#endregion

namespace Dalritor.Wpf.Controls.Controls.Controllers
{
    public class ToolStripController : ICommandController, ICommandCollection
    {
        #region Constructors

        /// <summary>
        /// Commands starts null, so the strip stays empty until Commands is assigned.
        /// </summary>
        public ToolStripController(ToolStrip control, object sender)
        {
            _sender = sender;
            _control = control;
            _commandToToolDictionary = new Dictionary<ICommand, List<ToolStripItem>>();
        }

        #endregion

        #region Public Events

        internal event Action ToolClick;

        #endregion

        #region Public Properties

        public object Sender => _sender;

        private bool IsContextMenu => _control is ContextMenuStrip;

        /// <summary>
        /// Assigning rebuilds the items right away unless an update block is open.
        /// </summary>
        public ICommandCollection Commands
        {
            get => _commands;
            set
            {
                _commands = value;
                Refresh();
            }
        }

        #endregion

        #region Public Methods

        public void AddCommand(ICommand command)
        {
            _commands.AddCommand(command);
            Refresh();
        }

        public void RemoveCommand(ICommand command)
        {
            _commands.RemoveCommand(command);
            Refresh();
        }

        public void ClearCommands()
        {
            _commands.ClearCommands();
            Refresh();
        }

        public ICommand GetCommand(string commandId)
        {
            return _commands.GetCommand(commandId);
        }

        public ICommand[] GetCommands()
        {
            return _commands.GetCommands();
        }

        public void AddRange(IEnumerable<ICommand> commands)
        {
            _commands.AddRange(commands);
            Refresh();
        }

        /// <summary>
        /// Calls nest, and only the EndUpdate that brings the counter back to zero rebuilds. For
        /// example, two BeginUpdate calls followed by AddRange and one EndUpdate leave the items
        /// unchanged until the second EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            _updateIndex++;
        }

        /// <summary>
        /// The counter never goes below zero, and an EndUpdate without a matching BeginUpdate still
        /// rebuilds.
        /// </summary>
        public void EndUpdate()
        {
            if (_updateIndex > 0)
                _updateIndex--;
            if (_updateIndex == 0)
                Refresh();
        }

        #endregion

        #region Private Readonly Fields

        /// <summary>
        /// One command can map to several items; the map is used to detach click handlers before a
        /// rebuild.
        /// </summary>
        private readonly Dictionary<ICommand, List<ToolStripItem>> _commandToToolDictionary;

        private readonly ToolStrip _control;

        private readonly object _sender;

        #endregion

        #region Private Fields

        private ICommandCollection _commands;
        /// <summary>
        /// Button of the latest mouse-down on any item, read by tool_Click to ignore right-button
        /// clicks.
        /// </summary>
        private MouseButtons _toolItemPressedMouseButton;

        private int _updateIndex;

        #endregion

        #region Private Methods

        /// <summary>
        /// Lets the host control, when it implements ICommandController, adjust each item's
        /// display; with a plain ToolStrip it does nothing.
        /// </summary>
        public void UpdateItem(object item, int level)
        {
            var commandController = _control as ICommandController;
            commandController?.UpdateItem(item, level);
        }

        private void Refresh()
        {
            if (_updateIndex > 0)
                return;

            foreach (var element in _commandToToolDictionary)
            foreach (var toolStripItem in element.Value)
                toolStripItem.Click -= tool_Click;

            _control.Items.Clear();
            _commandToToolDictionary.Clear();
            if (_commands == null)
                return;

            var commandTreeItems = CommandTreeItem.CreateTree(_commands.GetCommands());
            // A separator goes in only where the category changes between top-level items; since
            // Compare sorts by category first, each category forms one run.
            string previousCategory = null;
            foreach (var commandTreeItem in commandTreeItems)
            {
                if (previousCategory != null && previousCategory != commandTreeItem.Category)
                    _control.Items.Add(new ToolStripSeparator());
                previousCategory = commandTreeItem.Category;
                AddCommand(commandTreeItem, _control.Items);
            }
        }

        private void AddCommand(CommandTreeItem commandItem, ToolStripItemCollection items)
        {
            // A group collapsed by CreateTree has Command set, so it becomes a single item for
            // that command, labeled with the command's description rather than the group caption.
            var command = commandItem.Command ?? commandItem.SingleCommand;
            if (command != null)
            {
                var checkedState = UIObjectInfo.GetCheckedState(command);
                ToolStripItem toolStripItem;
                // Context menus and nested items get menu items with a shortcut display string;
                // top-level toolbar entries get buttons whose tooltip appends the converted
                // shortcut after " - ".
                if (IsContextMenu || commandItem.Level > 0)
                {
                    toolStripItem = new CustomToolStripMenuItem(command)
                    {
                        Checked = checkedState,
                        ShortcutKeyDisplayString = !string.IsNullOrEmpty(command.ShortcutKeys)
                            ? Utility.KeyConverter.ConvertToString(command.ShortcutKeys)
                            : string.Empty
                    };
                }
                else
                {
                    var description = command.Description;
                    if (!string.IsNullOrEmpty(command.ShortcutKeys))
                        description = string.Format("{0} - {1}", command.Description,
                            Utility.KeyConverter.ConvertToString(command.ShortcutKeys));
                    toolStripItem = new CustomToolStripButton(command) {ToolTipText = description, Checked = checkedState};
                }

                toolStripItem.Name = command.Id;
                toolStripItem.Enabled = command.Enabled;
                toolStripItem.Tag = command;
                toolStripItem.Text = command.Description;
                // An Icon that is some other ImageSource type throws InvalidCastException at this
                // cast.
                toolStripItem.Image = ((System.Windows.Media.Imaging.BitmapSource) command.Icon).BitmapSourceToBitmap();
                toolStripItem.ImageTransparentColor = Color.Magenta;
                // Image-only is the default; the UpdateItem call below lets the host control
                // override it.
                toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
                toolStripItem.Click += tool_Click;
                toolStripItem.MouseDown += ToolItemMouseDown;

                items.Add(toolStripItem);
                if (!_commandToToolDictionary.ContainsKey(command))
                    _commandToToolDictionary.Add(command, new List<ToolStripItem>());
                _commandToToolDictionary[command].Add(toolStripItem);
                UpdateItem(toolStripItem, commandItem.Level);
            }
            else
            {
                // Groups without children produce nothing, and the group icon is used only when it
                // is a BitmapSource.
                if (!commandItem.Items.Any())
                    return;
                ToolStripDropDownItem toolStripDropDownItem;
                if (IsContextMenu || commandItem.Level > 0)
                {
                    toolStripDropDownItem = new ToolStripMenuItem();
                }
                else
                {
                    toolStripDropDownItem = new ToolStripDropDownButton();
                }
                toolStripDropDownItem.Text = commandItem.Caption;
                if (commandItem.Icon is System.Windows.Media.Imaging.BitmapSource)
                {
                    toolStripDropDownItem.Image = (commandItem.Icon as System.Windows.Media.Imaging.BitmapSource).BitmapSourceToBitmap();
                    toolStripDropDownItem.ImageTransparentColor = Color.Magenta;
                }
                items.Add(toolStripDropDownItem);
                UpdateItem(toolStripDropDownItem, commandItem.Level);
                foreach (var childItem in commandItem.Items)
                    AddCommand(childItem, toolStripDropDownItem.DropDownItems);
            }
        }

        void ToolItemMouseDown(object sender, MouseEventArgs e)
        {
            _toolItemPressedMouseButton = e.Button;
        }

        /// <summary>
        /// Ignores clicks whose last recorded mouse-down was the right button. Otherwise it
        /// snapshots the Enabled state of the top-level items and raises ToolClick. It then
        /// disables them while the command executes and restores them in finally, even if Execute
        /// throws.
        /// </summary>
        private void tool_Click(object sender, EventArgs e)
        {
            if (_toolItemPressedMouseButton == MouseButtons.Right)
                return;

            var command = ((ToolStripItem) sender).Tag as ICommand;
            var toolItemsEnableState = new Dictionary<ToolStripItem, bool>();
            if (command != null)
                toolItemsEnableState = SaveToolItemsEnableState();
            ToolClick?.Invoke();
            if (command != null)
                try
                {
                    LockToolItems();
                    command.Execute();
                }
                finally
                {
                    RestoreToolItemsEnableState(toolItemsEnableState);
                }
        }

        /// <summary>
        /// Only top-level items are captured; items inside drop-downs keep their own state.
        /// </summary>
        private Dictionary<ToolStripItem, bool> SaveToolItemsEnableState()
        {
            return _control.Items.Cast<ToolStripItem>().ToDictionary(i => i, i => i.Enabled);
        }

        private void LockToolItems()
        {
            foreach (var o in _control.Items)
                ((ToolStripItem) o).Enabled = false;
        }

        /// <summary>
        /// An item ends up enabled if it was enabled before or was enabled during execution; only
        /// items disabled both before and after stay disabled.
        /// </summary>
        private void RestoreToolItemsEnableState(Dictionary<ToolStripItem, bool> previouseItemsState)
        {
            foreach (var itemEnableState in previouseItemsState)
                itemEnableState.Key.Enabled = itemEnableState.Value || itemEnableState.Key.Enabled;
        }

        #endregion
    }
}
