// Stand-in for DevExpress.XtraPrinting.ExportOptionsBase (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public abstract class ExportOptionsBase
    {
    }
}
