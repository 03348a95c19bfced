// Stand-in for DevExpress.XtraPrinting.ExceptionEventHandler (DevExpress 17.2, not served here).
namespace DevExpress.XtraPrinting
{
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);
}
