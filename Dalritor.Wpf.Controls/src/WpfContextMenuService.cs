/*
 * Builds context-menu entries from application commands or from ribbon pages, categories and
 * groups, writing them into a caller-supplied bar-item collection. The public command-based
 * overloads gather commands in different ways: by enabled context flags, from a provider, or by
 * name. Each then hands a list to one private builder, which nests the commands into submenus by
 * page, category and path. The ribbon overloads instead copy enabled ribbon items as links. Every
 * overload clears the target collection first, so each call replaces the whole menu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.AppCommands;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls
{
    public class WpfContextMenuService : IWpfContextMenuService
    {
        private readonly IAppCommandService _appCommandService;
        private readonly ICurrentDataService _currentDataService;

        public WpfContextMenuService(IAppCommandService appCommandService, ICurrentDataService currentDataService)
        {
            _appCommandService = appCommandService;
            _currentDataService = currentDataService;
        }

        /// <summary>
        /// Формирование контекстного меню только на основе разрешительной системы.
        /// </summary>
        /// <param name="barItems"></param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems)
        {
            var commands = new List<IAppCommand>();
            var entity = _currentDataService.GetCurrentData()?.GetOnlyOneLoadedEntity();
            // Only enabled commands flagged as contextable are kept; no other permission check is
            // made here.
            commands.AddRange(_appCommandService.GetCommands().Where(c => c.IsContextableCommand && c.IsEnabled));
            // The sort by page order, then category order, then place order matters because the
            // builder's GroupBy keeps first-occurrence order, so menu sections appear in this
            // order.
            commands = commands.OrderBy(c => c.Place.Page.Order).ThenBy(c => c.Place.Category.Order)
                .ThenBy(c => c.Place.Order).ToList();
            CreateContextMenu(barItems, commands);
        }

        /// <summary>
        /// Формирование контекстного меню из указанных классов-источников (AppCommandProvider)
        /// </summary>
        /// <param name="barItems"></param>
        /// <param name="appCommandProvider"></param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems,
            IAppCommandProvider appCommandProvider)
        {
            // Provider commands keep the provider's own order and are not filtered by IsEnabled or
            // sorted.
            CreateContextMenu(barItems, appCommandProvider.GetCommands().ToList());
        }

        /// <summary>
        /// Формирование контекстного меню из указанного списка команд.
        /// </summary>
        /// <param name="barItems">Коллекция пунктов контекстного меню</param>
        /// <param name="commands">Список команд</param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, IEnumerable<string> commands)
        {
            // The service list is materialised once so each name lookup scans an array rather than
            // re-querying the service.
            var appServiceCommands = _appCommandService.GetCommands().ToArray();
            // Output follows the order of the given names. Unknown names are dropped, and
            // SingleOrDefault throws if two service commands share a name.
            CreateContextMenu(barItems,
                commands.Select(cmdName => appServiceCommands.SingleOrDefault(cmd => cmd.Name == cmdName))
                    .Where(cmd => cmd != null).ToList());
        }

        /// <summary>
        /// Конвертирование категории вкладок в пункт контекстного меню
        /// </summary>
        /// <param name="barItems"></param>
        /// <param name="category"></param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPageCategory category)
        {
            // Separators go between groups across all pages of the category, but not before the
            // first group.
            barItems.Clear();
            var isFirstGroup = true;
            foreach (var page in category.Pages)
            {
                foreach (var group in page.Groups)
                {
                    if (!isFirstGroup)
                        barItems.Add(new BarItemSeparator());
                    isFirstGroup = false;

                    // Items are snapshotted with ToList before iterating, and disabled items are
                    // skipped; each entry is a new link to the existing ribbon item.
                    foreach (BarItem barItem in group.Items.ToList())
                    {
                        if (barItem.IsEnabled)
                        {
                            var link = barItem.CreateLink();
                            barItems.Add(link);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Конвертирование вкладки в пункт контекстного меню
        /// </summary>
        /// <param name="barItems"></param>
        /// <param name="page"></param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPage page)
        {
            barItems.Clear();
            var isFirstGroup = true;
            foreach (var group in page.Groups)
            {
                if (!isFirstGroup)
                    barItems.Add(new BarItemSeparator());
                isFirstGroup = false;

                foreach (BarItem barItem in group.Items.ToList())
                {
                    if (barItem.IsEnabled)
                    {
                        var link = barItem.CreateLink();
                        barItems.Add(link);
                    }
                }
            }
        }

        /// <summary>
        /// Конвертирование группы вкладки в пункт контекстного меню
        /// </summary>
        /// <param name="barItems"></param>
        /// <param name="group"></param>
        public void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, RibbonPageGroup group)
        {
            // Unlike the page and category overloads, a single group adds no separators.
            barItems.Clear();
            foreach (BarItem barItem in group.Items.ToList())
            {
                if (barItem.IsEnabled)
                {
                    var link = barItem.CreateLink();
                    barItems.Add(link);
                }
            }
        }

        /// <summary>
        /// Commands are grouped by page, then by category, then optionally by one path item, and
        /// each level decides where the buttons are attached.
        /// </summary>
        private void CreateContextMenu(ICollection<IBarManagerControllerAction> barItems, List<IAppCommand> commands)
        {
            barItems.Clear();

            // This flag is shared across pages, so a page without its own submenu gets a separator
            // before its first category whenever anything precedes it.
            var isFirstGroup = true;
            /*
             Страницы 
             */
            foreach (var comCommands in commands.GroupBy(c => c.Place.Page))
            {
                BarSubItem subMenuPage = null;
                // A page becomes a submenu only when it asks for it and holds more than one
                // command; a page with one command stays flat.
                if (comCommands.Key.GroupInContextMenu && comCommands.Count() > 1)
                {
                    subMenuPage = new BarSubItem
                    {
                        Name = comCommands.Key.Name,
                        Glyph = comCommands.Key.Icon,
                        LargeGlyph = comCommands.Key.LargeIcon,
                        Content = comCommands.Key.Caption
                    };
                    barItems.Add(subMenuPage);
                    // Resetting the flag keeps a separator from appearing as the first entry
                    // inside the new page submenu.
                    isFirstGroup = true;
                }

                /*
                 Группы 
                 */
                foreach (var gComCommands in comCommands.GroupBy(g => g.Place.Category))
                {
                    // Separators go into the page submenu when one exists, otherwise at the top
                    // level. For example, a grouped page with categories X and Y yields submenu
                    // entries X items, a separator, then Y items.
                    if (!isFirstGroup)
                    {
                        if (subMenuPage == null)
                            barItems.Add(new BarItemSeparator());
                        else
                            subMenuPage.Items.Add(new BarItemSeparator());
                    }

                    isFirstGroup = false;

                    BarSubItem subMenuGroup = null;
                    // The same rule as for pages applies: a category submenu needs
                    // GroupInContextMenu and at least two commands.
                    if (gComCommands.Key.GroupInContextMenu && gComCommands.Count() > 1)
                    {
                        subMenuGroup = new BarSubItem
                        {
                            Name = gComCommands.Key.Name,
                            Glyph = gComCommands.Key.Icon,
                            LargeGlyph = gComCommands.Key.LargeIcon,
                            Content = gComCommands.Key.Caption
                        };

                        if (subMenuPage == null)
                            barItems.Add(subMenuGroup);
                        else
                            subMenuPage.Items.Add(subMenuGroup);
                    }

                    foreach (var command in gComCommands)
                    {
                        var pathItem = command.Place.Path.PathItems;
                        // The innermost existing container is used: the category submenu, else the
                        // page submenu, else the top level when this is null.
                        var rootForCommand = subMenuGroup ?? subMenuPage;
                        if (command.Place.Path.PathItems != null)
                        {
                            // An existing submenu with the path item's name is reused, but only
                            // among the root's direct children, so commands sharing a path item
                            // collect under one submenu.
                            var subMenu = rootForCommand == null
                                ? barItems.Where(b => b is BarSubItem).Cast<BarSubItem>()
                                    .FirstOrDefault(i => i.Name == pathItem.Name)
                                : rootForCommand.Items.Where(b => b is BarSubItem).Cast<BarSubItem>()
                                    .FirstOrDefault(i => i.Name == pathItem.Name);
                            if (subMenu == null)
                            {
                                subMenu = new BarSubItem
                                {
                                    Name = pathItem.Name,
                                    Glyph = pathItem.Icon,
                                    LargeGlyph = pathItem.LargeIcon,
                                    Content = pathItem.PathPart
                                };
                                if (rootForCommand == null)
                                    barItems.Add(subMenu);
                                else
                                    rootForCommand.Items.Add(subMenu);
                            }

                            rootForCommand = subMenu;
                        }

                        // Top-level buttons carry the command name; buttons placed in a submenu
                        // are built the same way except for Name.
                        if (rootForCommand == null)
                            barItems.Add(new BarButtonItem
                            {
                                Name = command.Name,
                                Command = command.Command,
                                Glyph = command.Icon,
                                Content = command.Caption,
                                Description = command.TooltipDescription,
                                SuperTip = GetSuperTip(command),
                                ShowKeyGesture = true,
                                KeyGesture = string.IsNullOrWhiteSpace(command.Shortcut)
                                    ? null
                                    : (KeyGesture) new KeyGestureConverter().ConvertFrom(command.Shortcut)
                            });
                        else
                            rootForCommand.Items.Add(new BarButtonItem
                            {
                                Command = command.Command,
                                Glyph = command.Icon,
                                Content = command.Caption,
                                Description = command.TooltipDescription,
                                SuperTip = GetSuperTip(command),
                                ShowKeyGesture = true,
                                KeyGesture = string.IsNullOrWhiteSpace(command.Shortcut)
                                    ? null
                                    : (KeyGesture) new KeyGestureConverter().ConvertFrom(command.Shortcut)
                            });
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when both header and description are empty, so a command with only a
        /// shortcut, image or info text gets no super tip.
        /// </summary>
        public SuperTip GetSuperTip(IAppCommand appCommand)
        {
            var isEmpty = string.IsNullOrEmpty(appCommand.TooltipHeader) &&
                          string.IsNullOrEmpty(appCommand.TooltipDescription);

            if (!isEmpty)
            {
                var superTip = new SuperTip();

                // The header also shows the shortcut in brackets, so a header of "Save" with the
                // shortcut "Ctrl+S" reads "Save (Ctrl+S)".
                if (!string.IsNullOrEmpty(appCommand.TooltipHeader) || appCommand.Shortcut != null)
                    superTip.Items.Add(new SuperTipHeaderItem
                    {
                        Content = appCommand.TooltipHeader + (appCommand.Shortcut != null ? " (" + appCommand.Shortcut + ")" : "")
                    });

                // The tooltip image is loaded from the resource assembly by its relative path, and
                // it is shown beside the description.
                if (!string.IsNullOrEmpty(appCommand.TooltipDescription) ||
                    !string.IsNullOrEmpty(appCommand.TooltipImage))
                    superTip.Items.Add(new SuperTipItem
                    {
                        Content = appCommand.TooltipDescription,
                        Glyph = string.IsNullOrEmpty(appCommand.TooltipImage)
                            ? null
                            : ImageResourceHelper.GetImage(appCommand.TooltipImage, "Dalritor.Common.Resource")
                    });

                // The info text itself is not displayed; it only adds a separator and a fixed F1
                // help line with an icon.
                if (!string.IsNullOrEmpty(appCommand.TooltipInfo))
                {
                    superTip.Items.Add(new SuperTipItemSeparator());
                    superTip.Items.Add(new SuperTipHeaderItem
                    {
                        Content = "Для получения дополнительных сведений нажмите клавишу F1.",
                        Glyph = ImageResourceHelper.GetImage("Image/new_dalritor/window_help_16.png", "Dalritor.Common.Resource")
                    });
                }

                return superTip;
            }

            return null;
        }
    }
}
