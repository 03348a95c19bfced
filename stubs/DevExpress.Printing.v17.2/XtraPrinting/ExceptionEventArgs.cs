// Stand-in for DevExpress.XtraPrinting.ExceptionEventArgs (DevExpress 17.2, not served here).
using System;

namespace DevExpress.XtraPrinting
{
    public class ExceptionEventArgs : EventArgs
    {
        public ExceptionEventArgs(Exception exception)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public bool Handled { get; set; }
    }
}
