using Dalritor.Core.DataStruct.EF;

namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Generated report files in one unit of work with the database.
    /// </summary>
    public interface IReportFileContext : IReportFileRepository, IUnitOfWork<DboContext>
    {
    }
}
