namespace Dalritor.ExpressReport
{
    /// <summary>
    /// Source of report template contexts; the caller disposes each one.
    /// </summary>
    public interface IReportsContextFactory
    {
        IReportsContext CreateContext();
    }
}
