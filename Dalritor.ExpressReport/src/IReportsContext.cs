using Dalritor.Core.DataStruct.EF;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Report templates and their groups in one unit of work with the database.
    /// </summary>
    public interface IReportsContext : IReportsReporitory, IUnitOfWork<DboContext>
    {
    }
}
