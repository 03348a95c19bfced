using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.ListViewSettingsEditor
{
	/// <summary>
	/// View model of the list view designer whose change notifications are held back for a short
	/// interval: a burst of edits of one setting (typing, spinning) reaches the designer grid as one
	/// notification per property, raised once the interval has passed without a new change.
	/// </summary>
	public abstract class DesignViewModelBase : ViewModelBase
	{
		private readonly List<string> _pendingPropertyNames = new List<string>();
		private readonly DispatcherTimer _timer;

		/// <summary>
		/// With an interval of zero or less every change is raised at once.
		/// </summary>
		protected DesignViewModelBase(int intervalMs)
		{
			if (intervalMs > 0)
			{
				_timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(intervalMs) };
				_timer.Tick += TimerOnTick;
			}
		}

		protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			if (_timer == null)
			{
				base.OnPropertyChanged(propertyName);
				return;
			}

			if (!_pendingPropertyNames.Contains(propertyName))
			{
				_pendingPropertyNames.Add(propertyName);
			}
			_timer.Stop();
			_timer.Start();
		}

		private void TimerOnTick(object sender, EventArgs e)
		{
			_timer.Stop();
			var propertyNames = _pendingPropertyNames.ToArray();
			_pendingPropertyNames.Clear();
			foreach (var propertyName in propertyNames)
			{
				base.OnPropertyChanged(propertyName);
			}
		}
	}
}
