// Stand-in for DevExpress.Data.IDisplayNameProvider (DevExpress 17.2, not served here):
// a data source that gives display names for itself and for its fields.
namespace DevExpress.Data
{
    public interface IDisplayNameProvider
    {
        string GetDataSourceDisplayName();

        string GetFieldDisplayName(string[] fieldAccessors);
    }
}
