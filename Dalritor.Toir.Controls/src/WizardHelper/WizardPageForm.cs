using System.Windows.Controls;

namespace Dalritor.Toir.Controls.WizardHelper
{
    /// <summary>
    /// Page of a wizard. The flags tell the wizard window which navigation buttons the page gets:
    /// no Back on the first page, Finish instead of Next on the last one.
    /// </summary>
    public class WizardPageForm : UserControl
    {
        public WizardPageForm(bool isFirstPage, bool isLastPage)
        {
            IsFirstPage = isFirstPage;
            IsLastPage = isLastPage;
        }

        public bool IsFirstPage { get; }

        public bool IsLastPage { get; }
    }
}
