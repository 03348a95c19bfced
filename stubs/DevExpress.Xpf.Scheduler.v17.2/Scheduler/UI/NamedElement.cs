// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Scheduler.v17.2): DevExpress.Xpf.Scheduler.UI.NamedElement. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Scheduler.UI
{
    /// <summary>An item with an id and a caption, as a resource list shows it.</summary>
    public class NamedElement
    {
        public NamedElement(object id, string caption)
        {
            Id = id;
            Caption = caption;
        }

        public object Id { get; }

        public string Caption { get; }

        public override string ToString()
        {
            return Caption;
        }
    }
}
