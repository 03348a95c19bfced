// Stand-in for EntityFramework.Extended (not served): BatchExtensions.Delete, written from its caller
// in the core. It deletes the rows that the query selects through the query's own context.
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Reflection;

namespace EntityFramework.Extensions
{
    public static class BatchExtensions
    {
        /// <summary>
        /// Deletes every entity the query selects and saves at once; returns the number deleted.
        /// </summary>
        public static int Delete<TEntity>(this IQueryable<TEntity> source) where TEntity : class
        {
            if (source == null)
            {
                throw new ArgumentNullException(nameof(source));
            }

            var objectQuery = ToObjectQuery(source);
            var context = objectQuery.Context;
            var entities = objectQuery.ToList();
            foreach (var entity in entities)
            {
                context.DeleteObject(entity);
            }
            context.SaveChanges();
            return entities.Count;
        }

        /// <summary>
        /// The ObjectQuery behind a DbQuery (its InternalQuery.ObjectQuery), or the query itself when
        /// it is one already.
        /// </summary>
        private static ObjectQuery<TEntity> ToObjectQuery<TEntity>(IQueryable<TEntity> source)
        {
            var objectQuery = source as ObjectQuery<TEntity>;
            if (objectQuery != null)
            {
                return objectQuery;
            }

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
            var internalQuery = source.GetType().GetProperty("InternalQuery", flags)?.GetValue(source, null);
            objectQuery = internalQuery?.GetType().GetProperty("ObjectQuery", flags)?.GetValue(internalQuery, null) as ObjectQuery<TEntity>;
            if (objectQuery == null)
            {
                throw new NotSupportedException("Delete supports only Entity Framework queries.");
            }
            return objectQuery;
        }
    }
}
