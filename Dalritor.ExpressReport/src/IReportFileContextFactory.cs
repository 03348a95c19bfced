/*
 * Hands out new report file contexts.
 */
namespace Dalritor.ExpressReport
{
    public interface IReportFileContextFactory
    {
        IReportFileContext CreateContext();
    }
}
