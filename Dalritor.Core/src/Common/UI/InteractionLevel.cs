/*
 * Grades user interaction as none, limited or full; IGlobalSettings.Reload defaults to Full.
 */
namespace Dalritor.Core.Common.UI
{
    public enum InteractionLevel
    {
        No,
        Limited,
        Full
    }
}
