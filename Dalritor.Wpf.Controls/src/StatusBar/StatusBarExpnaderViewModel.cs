/*
 * Pairs an expander with its latest context for display. SetStatusMessage creates one per expander
 * and replaces Context on later events.
 */
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.StatusBar
{
	public class StatusBarExpnaderViewModel : ViewModelBase
	{
		public IStatusBarExpander Expander
		{
			get => _expander;
			set => SetPropertyValue(ref _expander, value, "Expander");
		}

		private IStatusBarExpander _expander;

		public StatusBarExpanderContext Context
		{
			get => _context;
			set => SetPropertyValue(ref _context, value, "Context");
		}

		private StatusBarExpanderContext _context;
	}
}
