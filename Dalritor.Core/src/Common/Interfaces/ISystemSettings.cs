/*
 * Reads a named system setting as a string.
 */
namespace Dalritor.Core.Common.Interfaces
{
    public interface ISystemSettings
    {
        string GetValue(string name);
    }
}
