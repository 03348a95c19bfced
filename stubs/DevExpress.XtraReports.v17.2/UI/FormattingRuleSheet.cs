// Stand-in for DevExpress.XtraReports.UI.FormattingRuleSheet (DevExpress 17.2, not served here).
using System.Collections.ObjectModel;

namespace DevExpress.XtraReports.UI
{
    public class FormattingRuleSheet : Collection<FormattingRule>
    {
    }
}
