/*
 * Dialog whose ShowDialog returns a bool, with HasApplied reporting whether changes were applied.
 */
namespace Dalritor.Core.Common.UI
{
    public interface IConfigurationForm 
    {
        bool ShowDialog();
        bool HasApplied { get; }
    }
}
