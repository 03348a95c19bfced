/*
 * Loads every command description from the database once, eagerly loading its category, page and
 * path, and keeps the list in memory for later lookups by name. The same single read also
 * registers each command page and command category found in the database through their static
 * registration methods. GetCommandDescription fills the cache through GetAllCommandDescriptions,
 * so whichever method is called first performs the one database read.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using DevExpress.Mvvm.Native;
using Dalritor.Core.Common.Commands;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Wpf.Controls.Commands
{
    public class CommandsConfigurationService : ICommandsConfigurationService
    {
        private readonly IDbContextFactory<DboContext> _dbContextFactory;
        private IEnumerable<CommandDescription> _cache;

        public CommandsConfigurationService(IDbContextFactory<DboContext> dbContextFactory)
        {
            _dbContextFactory = dbContextFactory;
        }

        public CommandDescription GetCommandDescription(string name)
        {
            if (_cache == null)
            {
                _cache = GetAllCommandDescriptions();
            }
            // Returns null when no description has exactly this name, since the comparison is
            // case-sensitive.
            return _cache.FirstOrDefault(cd => cd.Name == name);
        }

        public IEnumerable<CommandDescription> GetAllCommandDescriptions()
        {
            if (_cache == null)
            {
                using (var db = _dbContextFactory.Create())
                {
                    // Change tracking is switched off because the entities are only read here.
                    db.Configuration.AutoDetectChangesEnabled = false;
                    _cache = db.CommandDescriptionSet.Include(cd => cd.CommandCategory)
                        .Include(cd => cd.CommandPage)
                        .Include(cd => cd.CommandPath).ToList();
                    db.CommandPageSet.ForEach(cp => CommandPage.RegisterCommandPage(cp.Name, cp.Caption, cp.Order, cp.IconName, cp.GroupInContextMenu));
                    db.CommandCategorySet.ForEach(cp => CommandCategory.RegisterCommandCategory(cp.Name, cp.Caption, cp.Order, cp.IconName, cp.GroupInContextMenu));
                }
            }
            return _cache;
        }
    }
}
