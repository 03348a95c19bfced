/*
 * Lets a control add its help keywords to a dictionary keyed by Windows Forms Control.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Dalritor.Wpf.Controls.Controls.UI
{
	public interface IHelpControl
    {
		void FillControlKeywords(Dictionary<Control, string> keywords);
	}
}
