/*
 * Abstracts an Entity Framework DbContext as a disposable unit of work that can switch automatic
 * change detection, report pending changes and save, plus a factory that creates contexts.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.Common;

namespace Dalritor.Core.DataStruct.EF
{
    public interface IUnitOfWork<out TEntity> : IDisposable where TEntity : DbContext
    {
        bool AutoDetectChangesEnabled { get; set; }
        bool HasChanges();
        void SaveChanges();
    }

    public interface IDbContextFactory<out TEntity> where TEntity : DbContext
    {
        TEntity Create();
    }
}
