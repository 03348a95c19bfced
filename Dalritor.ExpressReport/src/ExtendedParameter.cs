/*
 * A DevExpress report parameter with an extra Key, hidden from the property grid and saved with
 * the report layout.
 */
using DevExpress.Utils.Serializing;
using DevExpress.XtraReports.Parameters;
using System.ComponentModel;

namespace Dalritor.ExpressReport
{
    public class ExtendedParameter : Parameter
	{
		[Browsable(false)]
		[XtraSerializableProperty]
		public string Key { get; set; }
	}
}
