/*
 * A tool strip that hands command management to a ToolStripController and executes commands on
 * keyboard shortcuts raised by its Sender. The controller builds the items and calls UpdateItem
 * for each one, letting the toolbar choose how much of it shows. Replacing Sender replaces the
 * controller and the commands it held.
 */
#region Using
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Wpf.Controls.Controls.Controllers;
using Dalritor.Wpf.Controls.Controls.Interfaces;
using KeyEventHandler = System.Windows.Forms.KeyEventHandler;

#endregion

namespace Dalritor.Wpf.Controls.Controls.Commands
{
    public class ToolBar : ToolStrip, ICommandController, ICommandCollection
    {
        /// <summary>
        /// Handlers attach to the current controller, so subscribe after setting Sender; a later
        /// Sender assignment creates a controller without them.
        /// </summary>
        public event Action ToolClick
        {
            add { _controller.ToolClick += value; }
            remove { _controller.ToolClick -= value; }
        }

        private ToolStripController _controller;

        public object Sender
        {
            get { return _controller.Sender; }
            set
            {
                _controller = new ToolStripController(this, value) { Commands = new CommandCollection() };
                // Shortcut handling is wired only when the new Sender implements
                // IShortcutKeyProvider.
                var shortcutKeyProvider = value as IShortcutKeyProvider;
                if (shortcutKeyProvider != null)
                    shortcutKeyProvider.ShortcutKeyDown += ShortcutKeyHandler;
            }
        }

        public ToolBar()
        {
            _controller = new ToolStripController(this, this) { Commands = new CommandCollection() };
        }

        void ShortcutKeyHandler(object sender, KeyEventArgs e)
        {
            var command = GetCommand(e.KeyData);
            if (command != null)
                command.Execute();
        }

        /// <summary>
        /// Returns the first enabled command whose parsed ShortcutKeys equal the pressed key data;
        /// commands without shortcuts parse to Keys.None.
        /// </summary>
        ICommand GetCommand(Keys shortcutKey)
        {
            return _controller.Commands.GetCommands().FirstOrDefault(command => ParseKeys(command.ShortcutKeys) == shortcutKey && command.Enabled);
        }

        /// <summary>
        /// Splits on '|' and ORs the trimmed Keys names, so "Control | S" gives Keys.Control |
        /// Keys.S, the KeyData of Ctrl+S. A part that is not a Keys name makes Enum.Parse throw.
        /// </summary>
        Keys ParseKeys(string value)
        {
            if (string.IsNullOrEmpty(value)) return Keys.None;
            var keyRanges = value.Split('|');
            var result = Keys.None;
            foreach (var keyPart in keyRanges)
                result = result | (Keys)Enum.Parse(typeof(Keys), keyPart.Trim());
            return result;
        }

        public void AddCommand(ICommand command)
        {
            _controller.AddCommand(command);
        }

        public void RemoveCommand(ICommand command)
        {
            _controller.RemoveCommand(command);
        }

        public void ClearCommands()
        {
            _controller.ClearCommands();
        }

        public ICommand GetCommand(string commandId)
        {
            return _controller.GetCommand(commandId);
        }

        public ICommand[] GetCommands()
        {
            return _controller.GetCommands();
        }

        public void AddRange(IEnumerable<ICommand> commands)
        {
            _controller.AddRange(commands);
        }

        public void BeginUpdate()
        {
            _controller.BeginUpdate();
        }

        public void EndUpdate()
        {
            _controller.EndUpdate();
        }

        public void UpdateItem(object item, int level)
        {
            // Skips items once the toolbar is disposed; top-level buttons show only the image,
            // while items inside drop-downs also show text.
            if (IsDisposed) return;
            var toolStripItem = item as ToolStripItem;
            if (toolStripItem != null)
            {
                if (level == 0)
                    toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.Image;
                else
                    toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            }
        }
    }
}
