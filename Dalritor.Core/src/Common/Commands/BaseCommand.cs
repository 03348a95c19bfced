using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;

namespace Dalritor.Core.Common.Commands
{
    /// <summary>
    /// A command with its caption, icons and place in the menus; subclasses say what it does.
    /// </summary>
    public abstract class BaseCommand : ICommand
    {
        protected BaseCommand(string id, ImageSource icon, ImageSource largeIcon, string caption,
            CommandPath path = null, string description = null, CommandRefreshEnum refresh = CommandRefreshEnum.None)
        {
            Id = id;
            Icon = icon;
            LargeIcon = largeIcon;
            Caption = caption;
            Path = path;
            Description = description;
            Refresh = refresh;
            Enabled = true;
        }

        public string Id { get; }

        public int? OrderNumber { get; set; }

        public bool Enabled { get; set; }

        public string ShortcutKeys { get; set; }

        public CommandPath Path { get; }

        public ImageSource Icon { get; }

        public ImageSource LargeIcon { get; }

        public string Caption { get; }

        public string Description { get; }

        /// <summary>
        /// What is to be refreshed, and when, after the command has run.
        /// </summary>
        public CommandRefreshEnum Refresh { get; }

        public event CommandRefreshHandler CommandRefreshEvent;

        /// <summary>
        /// Runs the command and then asks for the refresh it was created with.
        /// </summary>
        public void Execute()
        {
            ExecuteCore();
            if (Refresh != CommandRefreshEnum.None)
            {
                CommandRefreshEvent?.Invoke(this, Refresh);
            }
        }

        protected abstract void ExecuteCore();
    }
}
