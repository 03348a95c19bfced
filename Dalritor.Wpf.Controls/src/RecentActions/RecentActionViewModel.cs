/*
 * Wraps one recent action for display in the ribbon's application menu, passing its fields through
 * and asking the owner ribbon to refresh its lists when the pinned state changes.
 */
using System;
using System.Windows.Input;
using System.Windows.Media;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.RecentActions
{
    public class RecentActionViewModel
    {
		private readonly IRecentAction _recentAction;
	    private readonly Ribbon.RibbonViewModel _owner;

		public RecentActionViewModel(IRecentAction recentAction, Ribbon.RibbonViewModel owner)
		{
		    _owner = owner;
            _recentAction = recentAction;

			ExecuteActionCommand = new RelayCommand(() =>
			{
			    // Closes the application menu before running the action, which also clears the
			    // ribbon's current selections.
			    _owner.ApplicationMenuIsOpen = false;
                _recentAction.ExecuteAction();
            });
		}

		public string Id
		{
			get { return _recentAction.Id; }
		}

		public string DisplayName
		{
			get { return _recentAction.DisplayName; }
		}

		public ImageSource Icon
		{
			get { return _recentAction.Icon; }
		}

		public DateTime ExecutedAt
		{
			get { return _recentAction.ExecutedAt; }
		}

		public bool Pinned
		{
			get { return _recentAction.Pinned; }
		    set
			{
				// Setting the same value does nothing, so no needless refresh runs.
				if (_recentAction.Pinned == value)
					return;

		        _recentAction.Pinned = value;
		        _owner.RefreshRecentActions();
		    }
		}

		public ICommand ExecuteActionCommand { get; }
	}
}
