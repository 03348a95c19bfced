/*
 * Supplies the value an object takes when written to the database.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public interface IValueInDbProvider
    {
        object GetValueForDb();
    }
}
