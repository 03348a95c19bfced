/*
 * Thin unit-of-work wrapper over a DboContext that exposes only the list-view settings set. It
 * owns the context, so disposing the wrapper disposes the context.
 */
using System.Data.Entity;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    public class ListViewSettingsContext : IListViewSettingsContext
    {
        private readonly DboContext _context;

        public ListViewSettingsContext(DboContext context)
        {
            _context = context;
        }

        /// <summary>
        /// Adds and queries go straight to the underlying set; nothing is stored until SaveChanges.
        /// </summary>
        public DbSet<ListViewSettingsInfo> ListViewSettings
        {
            get { return _context.ListViewSettings; }
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        /// <summary>
        /// Forwards Entity Framework's automatic change-detection switch.
        /// </summary>
        public bool AutoDetectChangesEnabled
        {
            get { return _context.Configuration.AutoDetectChangesEnabled; }
            set { _context.Configuration.AutoDetectChangesEnabled = value; }
        }

        public bool HasChanges()
        {
            return _context.ChangeTracker.HasChanges();
        }

        public void SaveChanges()
        {
            _context.SaveChanges();
        }
    }
}
