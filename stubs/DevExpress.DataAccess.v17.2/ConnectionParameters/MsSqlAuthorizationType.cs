// Stand-in for DevExpress.DataAccess.ConnectionParameters.MsSqlAuthorizationType (DevExpress 17.2, not served here).
namespace DevExpress.DataAccess.ConnectionParameters
{
    public enum MsSqlAuthorizationType
    {
        Windows,
        SqlServer
    }
}
