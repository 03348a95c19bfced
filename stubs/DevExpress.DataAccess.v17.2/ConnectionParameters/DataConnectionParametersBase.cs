// Stand-in for DevExpress.DataAccess.ConnectionParameters.DataConnectionParametersBase (DevExpress 17.2, not served here).
namespace DevExpress.DataAccess.ConnectionParameters
{
    public abstract class DataConnectionParametersBase
    {
    }
}
