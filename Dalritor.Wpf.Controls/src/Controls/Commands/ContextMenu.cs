/*
 * A context menu strip that hands command management to a ToolStripController, which rebuilds the
 * menu's items whenever its command set changes and calls back UpdateItem for each item it
 * creates.
 */
#region Using
using System.Collections.Generic;
using System.Windows.Forms;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Wpf.Controls.Controls.Controllers;
#endregion

namespace Dalritor.Wpf.Controls.Controls.Commands
{
	public class ContextMenu : ContextMenuStrip, ICommandController, ICommandCollection
	{
		private ToolStripController _controller;

		/// <summary>
		/// Setting Sender replaces the controller with one holding an empty collection, which
		/// refreshes and clears the menu, so set it before adding commands.
		/// </summary>
		public object Sender { get { return _controller.Sender; } set { _controller = new ToolStripController(this, value) { Commands = new CommandCollection() }; } }

		public ContextMenu()
		{
			_controller = new ToolStripController(this, this) { Commands = new CommandCollection() };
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

		/// <summary>
		/// Runs after the controller has set each item to image-only, so entries at every level
		/// show both image and text.
		/// </summary>
		public void UpdateItem(object item, int level)
		{
			var toolStripItem = item as ToolStripItem;
			if (toolStripItem != null) toolStripItem.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
		}
	}
}
