// Stand-in for DevExpress.XtraPrinting.PrintingSystemCommand (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public enum PrintingSystemCommand
    {
        None,
        ExportXlsx,
        SendXlsx
    }
}
