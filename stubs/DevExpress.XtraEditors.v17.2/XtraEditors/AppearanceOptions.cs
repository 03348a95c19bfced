// Stand-in for the DevExpress 17.2 WinForms AppearanceOptions (not served here): which look settings are in force.
namespace DevExpress.XtraEditors
{
    public class AppearanceOptions
    {
        public bool UseBackColor { get; set; }
    }
}
