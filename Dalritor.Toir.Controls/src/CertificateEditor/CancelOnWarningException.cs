/*
 * Exception type that carries only an optional message and adds no state of its own.
 */
using System;

namespace Dalritor.Toir.Controls.CertificateEditor
{
    class CancelOnWarningException : Exception
    {
        public CancelOnWarningException() { }
        public CancelOnWarningException(string message) : base(message) { }
    }
}
