// Stand-in for DevExpress 17.2 WPF (DevExpress.Mvvm.v17.2): DevExpress.Mvvm.UI.ServiceBase. It draws nothing of its own;
// only the members that the parts call are here.

using DevExpress.Mvvm.UI.Interactivity;

namespace DevExpress.Mvvm.UI
{
    /// <summary>The base of the services that are attached to a view as behaviors.</summary>
    public abstract class ServiceBase : Behavior
    {
    }
}
