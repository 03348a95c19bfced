/*
 * Disposable designer form contract: open a report, show it modally, and return the report as a
 * string.
 */
using System;
using System.Windows.Forms;

namespace Dalritor.ExpressReport.Gui
{
    public interface IExpressReportDesignerForm : IDisposable
    {
        void OpenReport(ExpressReport report);

        string GetReport();

        DialogResult ShowDialog();
    }
}
