// Stand-in for DevExpress.Data.DataControllerBase (DevExpress 17.2, not served here).
namespace DevExpress.Data
{
    public abstract class DataControllerBase
    {
    }
}
