/*
 * Backs the log viewer. The user sets filter parameters, and Search turns them into a filter
 * expression, builds a database repository over the Log entity type and publishes a grid view
 * model for it. Refresh discards the grid, clears IsParametersHidden and restores the default
 * filter values; the constructor calls it so the first display starts from those defaults. Users
 * and Groups are filled once, while SelectedUsers and SelectedGroups hold the chosen items as
 * plain objects that Search casts back to UserData and LogActionData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct;
using Dalritor.Wpf.Controls.Grid;

using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.ModelServices;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;
// ReSharper disable PossibleMultipleEnumeration

namespace Dalritor.Wpf.Controls.Log
{
	public class LogViewControlViewModel : ViewModelBase
	{
		#region Data

		/// <summary>
		/// Pairs a LogAction with its localized caption. ToString returns the caption so that list
		/// controls show it as the item text.
		/// </summary>
		public class LogActionData
		{
			public LogActionData(LogAction value)
			{
				Value = value;
				Caption = LocalEnumConverter.ToString(value);
			}

			public LogAction Value { get; }

			public string Caption { get; }

			public override string ToString()
			{
				return Caption;
			}
		}
		#endregion

		#region Fields
		private readonly IEntitiesGridFactory _entitiesGridFactory;
		private readonly IEntityRepositoryFactory _entityRepositoryFactory;
		private List<object> _selectedUsers;
		private List<object> _selectedGroups;
		private LogObject _object;
		private int _maxCount;
		private DateTime? _fromDate;
		private DateTime? _toDate;
		private string _textFilter;
		private bool _isParametersHidden;
		private EntitiesGridViewModel _entitiesGridViewModel;
		#endregion

		#region Constructors
		public LogViewControlViewModel(ISysUserRepository sysUserRepository, IEntitiesGridFactory entitiesGridFactory, IDataStructService dataStructService, IEntityRepositoryFactory entityRepositoryFactory, IListViewSettingsService listViewSettingsService)
		{
			_entitiesGridFactory = entitiesGridFactory;
			_entityRepositoryFactory = entityRepositoryFactory;
			LogEntityType = dataStructService.GetModel().GetEntityType("Log");
			LogListViewSettings = listViewSettingsService.GetDefaultSettings(LogEntityType, true, true);
			ClearTextFilterCommand = new ActionCommand(() => { TextFilter = string.Empty; });
			SearchCommand = new ActionCommand(Search);
			RefreshCommand = new ActionCommand(Refresh);
			Users = new ObservableList<UserData>(sysUserRepository.GetUsers().Select(it => new UserData(it)));
			OnPropertyChanged(nameof(Users));
			// Distinct drops enum members that share a numeric value, so each action appears only
			// once.
			Groups = new ObservableList<LogActionData>(Enum.GetValues(typeof(LogAction)).Cast<LogAction>().Distinct().Select(it => new LogActionData(it)));
			OnPropertyChanged(nameof(Groups));
			Refresh();
		}
		#endregion

		#region Public properties
		public string GridCaption { get; set; }

		public ObservableList<UserData> Users { get; }
		public List<object> SelectedUsers
		{
			get { return _selectedUsers; }
			set { SetPropertyValue(ref _selectedUsers, value, nameof(SelectedUsers)); }
		}
		public ObservableList<LogActionData> Groups { get; }
		public List<object> SelectedGroups
		{
			get { return _selectedGroups; }
			set { SetPropertyValue(ref _selectedGroups, value, nameof(SelectedGroups)); }
		}
		public LogObject Object
		{
			get { return _object; }
			// Setting Object also raises notifications for DisplayObject and ObjectVisibility,
			// because both are computed from it.
			set { SetPropertyValue(ref _object, value, nameof(Object), nameof(DisplayObject), nameof(ObjectVisibility)); }
		}
		public string DisplayObject => _object == null ? string.Empty : _object.DisplayName;
		public Visibility ObjectVisibility => _object == null ? Visibility.Collapsed : Visibility.Visible;
		public int MaxCount
		{
			get { return _maxCount; }
			set { SetPropertyValue(ref _maxCount, value, nameof(MaxCount)); }
		}
		public DateTime? FromDate
		{
			get { return _fromDate; }
			set { SetPropertyValue(ref _fromDate, value, nameof(FromDate)); }
		}
		public DateTime? ToDate
		{
			get { return _toDate; }
			set { SetPropertyValue(ref _toDate, value, nameof(ToDate)); }
		}
		public string TextFilter
		{
			get { return _textFilter; }
			set { SetPropertyValue(ref _textFilter, value, nameof(TextFilter)); }
		}
		public ICommand ClearTextFilterCommand { get; }
		public ICommand SearchCommand { get; }
		public ICommand RefreshCommand { get; }
		public bool IsParametersHidden
		{
			get { return _isParametersHidden; }
			set { SetPropertyValue(ref _isParametersHidden, value, nameof(IsParametersHidden)); }
		}

		public EntityType LogEntityType { get; }
		public ListViewSettings LogListViewSettings { get; }
		public EntitiesGridViewModel EntitiesGridViewModel
		{
			get { return _entitiesGridViewModel; }
			set { SetPropertyValue(ref _entitiesGridViewModel, value, nameof(EntitiesGridViewModel)); }
		}
		#endregion

		#region Private methods
		private void Search()
		{
			// A condition is ANDed onto Expression.Empty only when its parameter is set. After
			// Refresh, for example, the filter holds the FromDate bound and In-lists of every user
			// and every action, with no upper date bound.
			Expression filter = Expression.Empty;

			if (ToDate.HasValue)
				filter &= Expression.LessOrEqual(Expression.EntityProperty("DateTime"), ToDate.Value); // <=
			if (FromDate.HasValue)
				filter &= Expression.MoreOrEqual(Expression.EntityProperty("DateTime"), FromDate.Value); // >=
			// A null or empty selection adds no condition, so selecting nothing means all actions
			// rather than none.
			if (SelectedGroups?.Any() == true)
				filter &= Expression.In(Expression.EntityProperty("Action"), SelectedGroups.Cast<LogActionData>().Select(it => new ConstantExpression(it.Value)).ToArray());
			if (!string.IsNullOrEmpty(TextFilter))
				filter &= FilterExpressionHelper.GetTextFilter(LogListViewSettings, TextFilter);
			if (Object != null)
				filter &= Expression.Equal(Expression.EntityProperty("Entity"), Object.Id);
			// Users are matched by UID against LoggedBy, with the same rule that an empty
			// selection means all users.
			if (SelectedUsers?.Any() == true)
				filter &= Expression.In(Expression.EntityProperty("LoggedBy"), SelectedUsers.Cast<UserData>().Select(it => new ConstantExpression(it.User.UID)).ToArray());

			// The callback writes the built filter and MaxCount into the repository settings; Top
			// limits the rows fetched, which is 50 after Refresh.
			var repository = _entityRepositoryFactory.GetDbEntitiesRepository<IEntity>(LogEntityType, LogListViewSettings, s =>
			{
				s.Filter = filter;
				s.Top = MaxCount;
			});
			// The new grid view model replaces any earlier one, and IsParametersHidden is set once
			// results exist.
			EntitiesGridViewModel = _entitiesGridFactory.CreateEntitiesGridViewModel(repository, true, true, LogEntityType.GetPresentationProperty());
			IsParametersHidden = true;
		}

		private void Refresh()
		{
			// The grid is dropped and IsParametersHidden is cleared before the defaults are
			// restored.
			EntitiesGridViewModel = null;
			IsParametersHidden = false;
			// Runs the same command the view binds to, which sets TextFilter to an empty string.
			ClearTextFilterCommand.Execute(null);
			// Copies every available user and action into new lists, so all are selected by
			// default and the setters raise change notifications.
			SelectedUsers = new List<object>(Users.ToArray());
			SelectedGroups = new List<object>(Groups.ToArray());
			MaxCount = 50;
			// The default lower bound is 1 January 2000 with no upper bound, so Search adds only a
			// >= date condition.
			FromDate = new DateTime(2000, 1, 1);
			ToDate = null;
		}

		#endregion
	}
}
