/*
 * Wraps a single DboContext and exposes its notification queue and entity notification queue sets,
 * together with the unit-of-work members. Create, Add and Remove only change what EF tracks.
 * Nothing reaches the database until SaveChanges is called.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Notifications
{
    /// <summary>
    /// The notification queue over EF. Elements are read oldest first (by Id), at most top of them
    /// when top is given. Disposing the context disposes the DbContext it was given.
    /// </summary>
    public class NotificationQueueElementContext : INotificationQueueElementContext
    {
        /// <summary>
        /// Owned by this object and released in Dispose.
        /// </summary>
        private readonly DboContext _context;

        public NotificationQueueElementContext(DboContext context)
        {
            _context = context;
        }

        public NotificationQueueElement CreateNewNotificationQueueElement()
        {
            // DbSet.Create gives a new instance that is not attached, so it must be passed to
            // AddNotificationQueueElement to be saved.
            return _context.NotificationQueue.Create();
        }

        public void AddNotificationQueueElement(NotificationQueueElement rule)
        {
            _context.NotificationQueue.Add(rule);
        }

        public void RemoveNotificationQueueElements(IEnumerable<NotificationQueueElement> rule)
        {
            // The elements are only marked as deleted; the rows are removed at SaveChanges.
            _context.NotificationQueue.RemoveRange(rule);
        }

        public IEnumerable<NotificationQueueElement> GetNotificationQueueElements(int? top)
        {
            // Include loads each element's BodyFile in the same query. Ordering before Take makes
            // top pick the lowest Ids: with Ids 5 to 50 and top 10, the result is 5 to 14.
            return Take(_context.NotificationQueue.Include(it => it.BodyFile).Where(it => it.Kind == NotificationKind.Common).OrderBy(it => it.Id), top);
        }

        public IEnumerable<NotificationQueueElement> GetReportNotificationQueueElements(int? top)
        {
            return Take(_context.NotificationQueue.Include(it => it.BodyFile).Where(it => it.Kind == NotificationKind.Report).OrderBy(it => it.Id), top);
        }

        public EntityNotificationQueueElement CreateNewEntityNotificationQueueElement()
        {
            return _context.EntityNotificationQueue.Create();
        }

        public void AddEntityNotificationQueueElement(EntityNotificationQueueElement rule)
        {
            _context.EntityNotificationQueue.Add(rule);
        }

        public void RemoveEntityNotificationQueueElements(IEnumerable<EntityNotificationQueueElement> rule)
        {
            _context.EntityNotificationQueue.RemoveRange(rule);
        }

        public IEnumerable<EntityNotificationQueueElement> GetEntityNotificationQueueElements(int? top)
        {
            // There is no kind filter and no Include here, so related entities are not loaded by
            // this query.
            return Take(_context.EntityNotificationQueue.OrderBy(it => it.Id), top);
        }

        private static List<T> Take<T>(IQueryable<T> query, int? top)
        {
            // ToList runs the query now, while the context is alive. A null top returns every row,
            // and a top of 0 returns an empty list.
            return (top.HasValue ? query.Take(top.Value) : query).ToList();
        }

        public void Dispose()
        {
            _context.Dispose();
        }

        public bool AutoDetectChangesEnabled
        {
            get { return _context.Configuration.AutoDetectChangesEnabled; }
            // When this is off, EF stops scanning tracked entities on calls such as Add, which
            // makes large batches faster.
            set { _context.Configuration.AutoDetectChangesEnabled = value; }
        }

        public bool HasChanges()
        {
            return _context.ChangeTracker.HasChanges();
        }

        public void SaveChanges()
        {
            // Writes all pending additions and removals in one call.
            _context.SaveChanges();
        }
    }
}
