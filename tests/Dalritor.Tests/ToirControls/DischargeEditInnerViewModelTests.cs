using System.Globalization;
using System.Threading;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Controls.ValueEditors;
using Xunit;

namespace Dalritor.Tests.ToirControls
{
    /// <summary>
    /// A decimal reading typed into the discharge editor is read in the culture it is shown in.
    /// </summary>
    public class DischargeEditInnerViewModelTests
    {
        [Fact]
        public void ADecimalTypedWithTheUiCultureSeparatorKeepsItsValue()
        {
            var culture = Thread.CurrentThread.CurrentUICulture;
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("ru-RU");
            try
            {
                var editor = new DischargeEditInnerViewModel { DecimalEditText = "12,5" };

                Assert.Equal(12.5m, ((DecimalValue)editor.DischargeValue).Value);
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }
    }
}
