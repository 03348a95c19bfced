/*
 * Keeps registered expanders in registration order without filtering duplicates.
 * GetAllBarExpanders returns the same list object, so later registrations show up in it.
 */
using System.Collections.Generic;

namespace Dalritor.Wpf.Controls.StatusBar
{
	public class StatusBarExpanderProvider : IStatusBarExpanderProvider
	{
		public void RegisterStatusBarExpander(IStatusBarExpander statusBarExpander)
		{
			_expanders.Add(statusBarExpander);
		}

		public IEnumerable<IStatusBarExpander> GetAllBarExpanders()
		{
			return _expanders;
		}

		private readonly List<IStatusBarExpander> _expanders = new List<IStatusBarExpander>();
	}
}
