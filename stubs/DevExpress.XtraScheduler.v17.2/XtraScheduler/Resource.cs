// Stand-in for DevExpress.XtraScheduler.Resource (DevExpress 17.2, not served here):
// a resource (person, department...) that appointments are planned for.
namespace DevExpress.XtraScheduler
{
    public class Resource
    {
        public Resource(object id, string caption)
        {
            Id = id;
            Caption = caption;
            Visible = true;
        }

        public object Id { get; }

        public string Caption { get; set; }

        public bool Visible { get; set; }
    }
}
