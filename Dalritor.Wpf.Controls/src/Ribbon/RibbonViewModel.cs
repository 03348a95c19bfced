/*
 * Backs the ribbon view: categories, menu items, quick links and header items, plus the pinned and
 * unpinned recent action lists. The recent lists are rebuilt from IRecentActionsService on its
 * change event and after local deletes or pin changes, and each RecentActionViewModel calls back
 * into this class. At most one recent action is selected across both lists, and closing the
 * application menu clears that selection. Clear and Order act on the ribbon tree, category by
 * category.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.RecentActions;

namespace Dalritor.Wpf.Controls.Ribbon
{
	public class RibbonViewModel : ViewModelBase
	{
		private readonly IRecentActionsService _recentActionsService;
		private RecentActionViewModel _currentUnpinnedAction;
		private RecentActionViewModel _currentPinnedAction;
		private bool _applicationMenuIsOpen;
        public ICommand DeleteCurrentPinnedRecentActionCommand { get; private set; }

        public ICommand DeleteCurrentUnpinnedRecentActionCommand { get; private set; }

        public ICommand DeleteAllRecentActionsCommand { get; private set; }

        public ObservableList<CategoryModel> Categories { get; set; }

		public ObservableList<RibbonBarItemViewModel> MenuItems { get; set; }

        public ObservableList<RibbonBarItemViewModel> QuickLinks { get; set; }

        public ObservableList<RibbonBarItemViewModel> HeaderItems { get; set; }

		public ObservableCollection<RecentActionViewModel> RecentPinnedActionsSource { get; set; }

        public ObservableCollection<RecentActionViewModel> RecentUnpinnedActionsSource { get; set; }

		public CategoryModel DefaultCategory { get; }

		/// <summary>
		/// Selecting an unpinned action clears the pinned selection, and CurrentPinnedAction does
		/// the reverse, so only one selection exists; setting null does not cascade.
		/// </summary>
		public RecentActionViewModel CurrentUnpinnedAction
		{
			get => _currentUnpinnedAction;
		    set
			{
				SetPropertyValue(ref _currentUnpinnedAction, value, nameof(CurrentUnpinnedAction));

				if (value != null)
					CurrentPinnedAction = null;
			}
		}

		public RecentActionViewModel CurrentPinnedAction
		{
			get => _currentPinnedAction;
		    set
			{
                SetPropertyValue(ref _currentPinnedAction, value, nameof(CurrentPinnedAction));

				if (value != null)
					CurrentUnpinnedAction = null;
			}
		}

		/// <summary>
		/// Raised by hand at the end of RefreshRecentActions, because it is computed from the
		/// collection.
		/// </summary>
		public bool AnyPinnedRecentActions => RecentPinnedActionsSource.Any();

		public bool ApplicationMenuIsOpen
		{
			get => _applicationMenuIsOpen;
		    set
			{
				SetPropertyValue(ref _applicationMenuIsOpen, value, nameof(ApplicationMenuIsOpen));

				if (!value)
				{
					CurrentUnpinnedAction = null;
					CurrentPinnedAction = null;
				}
			}
		}

		public RibbonViewModel(IRecentActionsService recentActionsService)
		{
            _recentActionsService = recentActionsService;
			// A null service is accepted; RefreshRecentActions and DeleteAllRecentActions then do
			// nothing.
			if (_recentActionsService != null)
				_recentActionsService.RecentActionsChanged += RecentActionsServiceOnRecentActionsChanged;

			// Created once and placed first in Categories.
			DefaultCategory = new CategoryModel
			{
				Name = "DefaultCategory"
			};

			Categories = new ObservableList<CategoryModel> { DefaultCategory };
			MenuItems = new ObservableList<RibbonBarItemViewModel>();
			QuickLinks = new ObservableList<RibbonBarItemViewModel>();
            HeaderItems = new ObservableList<RibbonBarItemViewModel>();

			RecentPinnedActionsSource = new ObservableCollection<RecentActionViewModel>();
			RecentUnpinnedActionsSource = new ObservableCollection<RecentActionViewModel>();

			DeleteCurrentPinnedRecentActionCommand = new ActionCommand(DeleteCurrentPinnedRecentAction);

			DeleteCurrentUnpinnedRecentActionCommand = new ActionCommand(DeleteCurrentUnpinnedRecentAction);

			DeleteAllRecentActionsCommand = new ActionCommand(DeleteAllRecentActions);
        }

		private void RecentActionsServiceOnRecentActionsChanged(object sender, RecentActionsChangedEventArgs args)
		{
			RefreshRecentActions();
		}

		/// <summary>
		/// Rebuilds both lists from scratch, each sorted newest first by ExecutedAt with fresh view
		/// models, so earlier view model instances are dropped.
		/// </summary>
		public void RefreshRecentActions()
		{
			if (_recentActionsService == null)
				return;

			RecentPinnedActionsSource.Clear();
			RecentPinnedActionsSource.AddRange(_recentActionsService.GetActions().Where(a => a.Pinned).OrderByDescending(a => a.ExecutedAt).Select(r => new RecentActionViewModel(r, this)));

			RecentUnpinnedActionsSource.Clear();
			RecentUnpinnedActionsSource.AddRange(_recentActionsService.GetActions().Where(a => !a.Pinned).OrderByDescending(a => a.ExecutedAt).Select(r => new RecentActionViewModel(r, this)));

			OnPropertyChanged(nameof(AnyPinnedRecentActions));
		}

		private void DeleteCurrentPinnedRecentAction()
		{
			if (CurrentPinnedAction == null)
				return;

			// Refreshes right away instead of waiting for the service's change event.
			_recentActionsService.DeleteAction(CurrentPinnedAction.Id);
			RefreshRecentActions();
		}

		private void DeleteCurrentUnpinnedRecentAction()
		{
			if (CurrentUnpinnedAction == null)
				return;

			_recentActionsService.DeleteAction(CurrentUnpinnedAction.Id);
			RefreshRecentActions();
		}

		private void DeleteAllRecentActions()
		{
			if (_recentActionsService == null)
				return;

			_recentActionsService.ClearActions();
			RefreshRecentActions();
		}

		/// <summary>
		/// Also removes DefaultCategory from Categories, and nothing here adds it back.
		/// </summary>
		public void Clear()
		{
            foreach (var category in Categories)
                category.Clear();

			Categories.Clear();
            MenuItems.Clear();
            QuickLinks.Clear();
            HeaderItems.Clear();
        }

		public void Clear(string owner)
		{
			foreach (var category in Categories)
				category.Clear(owner);

			// Categories stay in place and only the owner's content is removed from them, while
			// the flat item lists drop the entries whose command belongs to the owner.
			MenuItems.RemoveWhere(item => item.AppCommand.Owner == owner);
            QuickLinks.RemoveWhere(item => item.AppCommand.Owner == owner);
            HeaderItems.RemoveWhere(item => item.AppCommand.Owner == owner);
        }

		public void Order()
		{
			// Categories sort by Name; items sort by their command's place order, with a missing
			// order counted as 0, so such items sort together with those set to 0.
			Categories.Sort(category => category.Name);

			foreach (var category in Categories)
				category.Order();

			MenuItems.Sort(item => item.AppCommand.Place.Order ?? 0);
            QuickLinks.Sort(item => item.AppCommand.Place.Order ?? 0);
            HeaderItems.Sort(item => item.AppCommand.Place.Order ?? 0);
        }
	}
}
