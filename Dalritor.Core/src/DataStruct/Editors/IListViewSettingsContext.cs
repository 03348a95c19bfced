/*
 * Unit of work over DboContext that exposes list view settings as a DbSet.
 */
using System.Data.Entity;
using Dalritor.Core.DataStruct.EF;

namespace Dalritor.Core.DataStruct.Editors
{
    public interface IListViewSettingsContext : IUnitOfWork<DboContext>
    {
        DbSet<ListViewSettingsInfo> ListViewSettings { get; }
    }
}
