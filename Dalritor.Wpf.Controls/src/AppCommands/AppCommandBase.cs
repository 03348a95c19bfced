/*
 * Holds the shared state of one application command: its name, caption, tooltip texts, icons,
 * shortcut and its place on the ribbon or toolbar. IsEnabled and Execute are routed to the
 * RelayCommand that each subclass supplies. The constructor that takes a stored command
 * description fills all of this in one step, and resolves the icons, category, page and path along
 * the way. AppCommandPlace pairs a command path with a ribbon place and exposes the path's page,
 * category and order. Subclasses raise CommandChanged when their RelayCommand is replaced and
 * EnabledChanged when its availability changes.
 */
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Wpf.Controls.Core;
using CommandPath = Dalritor.Core.Common.Commands.CommandPath;

namespace Dalritor.Wpf.Controls.AppCommands
{
    public abstract class AppCommandBase : IAppCommand
    {
        /// <summary>
        /// Sets only the properties that are passed in, so the tooltips, the shortcut and the icon
        /// and label flags stay null.
        /// </summary>
        protected AppCommandBase(string owner, string name, string caption, ImageSource icon, ImageSource largeIcon, AppCommandPlace place, ToolBarItemType barType)
        {
            Owner = owner;
            Name = name;
            Caption = caption;
            Icon = icon;
            LargeIcon = largeIcon;
            Place = place;
            BarType = barType;       
        }

        protected AppCommandBase(string owner, CommandDescription commandDescription)
        {
            Owner = owner;
            Name = commandDescription.Name;
            Caption = commandDescription.DisplayName;
            TooltipHeader = commandDescription.HintHeader;
            TooltipDescription = commandDescription.HintDescription;
            TooltipImage = commandDescription.HintImage;
            TooltipInfo = commandDescription.HintInfo;
            // Icons follow a size-suffixed naming scheme: an IconName of "save" loads
            // "Image/new_dalritor/save_16.png" here and "Image/new_dalritor/save_32.png" for the
            // large icon on the next line, both from the named resource location.
            Icon = ImageResourceHelper.GetImage("Image/new_dalritor/" + commandDescription.IconName + "_16.png", "Dalritor.Common.Resource");
            LargeIcon = ImageResourceHelper.GetImage("Image/new_dalritor/" + commandDescription.IconName + "_32.png", "Dalritor.Common.Resource");
            // A description without a CommandPath gives a null path item instead of an error.
            // Category and page are dereferenced on the next lines, so the description must carry
            // both.
            CommandPathItem commandPath = commandDescription.CommandPath != null ? new CommandPathItem(commandDescription.CommandPath.Name, commandDescription.CommandPath.Caption, commandDescription.CommandPath.IconName) : null;
            CommandCategory category = CommandCategory.GetCategoryByName(commandDescription.CommandCategory.Name);
            CommandPage page = CommandPage.GetPageByName(commandDescription.CommandPage.Name);
            Place = new AppCommandPlace(new CommandPath(commandPath, category, page, commandDescription.Order), (RibbonPlace)commandDescription.Place);
            // A ButtonType of 1 is folded into 0 and any other value is cast unchanged, so 2
            // becomes (ToolBarItemType)2.
            BarType = (ToolBarItemType)((commandDescription.ButtonType == 1) ? 0 : commandDescription.ButtonType);
            Shortcut = commandDescription.Shortcut;
            ShowText = commandDescription.ShowLabel;
            UseLargeIcon = commandDescription.UseLargeIcon;
        }

        /// <summary>
        /// Leaves every property except Owner at its default, for subclasses that override the
        /// virtual getters themselves.
        /// </summary>
        protected AppCommandBase(string owner)
        {
            Owner = owner;
        }
        
        public abstract RelayCommand Command { get; }

        public virtual string Name { get; }
        public virtual string Caption { get; }
    
        public virtual string TooltipHeader { get; }
        
        public virtual string TooltipDescription { get; }
    
        public virtual string TooltipImage { get; }
    
        public virtual string TooltipInfo { get; }

        public virtual AppCommandPlace Place { get; }
        
        public virtual ToolBarItemType BarType { get; }

        public virtual ImageSource Icon { get; }

        public virtual ImageSource LargeIcon { get; }
        
        public string Shortcut { get; }
        
        public bool? UseLargeIcon { get; set; }
        
        public bool? ShowText { get; set; } 

        /// <summary>
        /// CanExecute is read on every access, so the value is current but not cached. Listeners
        /// hear of changes through OnEnabledChanged.
        /// </summary>
        public virtual bool IsEnabled => Command.CanExecute(null);

        /// <summary>
        /// Does nothing when no command is set or when it cannot run at the moment, so callers need
        /// not check IsEnabled first.
        /// </summary>
        public virtual void Execute()
        {
            if(Command != null && Command.CanExecute(null))
                Command.Execute(null);
        }

        public virtual bool ExecuteOnStartup => false;

        public string Owner { get; }

        /// <summary>
        /// A new empty array is returned on each read; subclasses that have child commands override
        /// this.
        /// </summary>
        public virtual IAppCommand[] SubCommands => new IAppCommand[0];

        public event System.Action<bool> EnabledChanged;

        public event System.Action CommandChanged;

        public virtual bool IsContextableCommand => false;

        protected void OnCommandChanged() => CommandChanged?.Invoke();
        /// <summary>
        /// Evaluates IsEnabled at the moment of raising and passes that value to the handlers.
        /// </summary>
        protected void OnEnabledChanged() => EnabledChanged?.Invoke(IsEnabled);
    }

    public class AppCommandPlace
    {
        public CommandPath Path { get; }

        public AppCommandPlace(CommandPath path, RibbonPlace ribbonPlace)
        {
            Path = path;
            Place = ribbonPlace;
        }

        /// <summary>
        /// Page, Category and Order are read through Path, so a place built with a null path throws
        /// on these getters.
        /// </summary>
        public CommandPage Page => Path.Page;

        public CommandCategory Category => Path.Category;

        public RibbonPlace Place { get; private set; }

        public int? Order => Path.Order;
    }
}
