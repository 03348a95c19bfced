using System.ComponentModel;
using System.Linq;
using DevExpress.Xpf.Core;

namespace Dalritor.Wpf.Controls.Helpers
{
    /// <summary>
    /// Offers the names of the DevExpress themes as the values of the controls style setting.
    /// </summary>
    public class CustomDevexpressControlsStyleTypeConverter : StringConverter
    {
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new StandardValuesCollection(Theme.Themes.Select(theme => theme.Name).ToList());
        }
    }
}
