/*
 * Supplies the status bar's texts: the rebuild warning, license date, database path, user and
 * version. Each is computed from injected services on every read. It also offers a command that
 * copies system info to the clipboard, and keeps a list of expander items. Refresh subscribes
 * again to each registered expander through the weak event manager when a user is logged in, pulls
 * each expander's current info, and raises a change for all properties. Expander events reach
 * SetStatusMessage through ReceiveWeakEvent.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using NLog;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Restriction;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Core;
using Clipboard = System.Windows.Forms.Clipboard;
using TextDataFormat = System.Windows.Forms.TextDataFormat;

namespace Dalritor.Wpf.Controls.StatusBar
{
	/// <summary>
	/// As an IWeakEventListener, this view model is reachable from the expanders only through
	/// StatusBarElementChangedEventManager's weak references.
	/// </summary>
	public class DalritorStatusBarViewModel : ViewModelBase, IWeakEventListener
	{
		private readonly IStatusBarExpandableViewModel _expandableViewModel;
		private readonly IDataStructService _dataStructService;
		private readonly ICheckRestrictionsService _checkRestrictionsService;
		private readonly IDbConnectionManager _dbConnectionManager;
		private readonly IDalritorVersionService _dalritorVersionService;
		private readonly ISysUserRepository _sysUserRepository;
		private readonly ISecurityService _securityService;
		private readonly IConfigurationService _configurationService;
		private readonly IEntityManager _entityManager;
		private readonly IStatusBarExpanderProvider _statusBarExpanderProvider;

		/// <summary>
		/// Holds one item per expander, matched by reference in SetStatusMessage. Refresh clears it
		/// when no user is logged in.
		/// </summary>
		public ObservableCollection<StatusBarExpnaderViewModel> ExpanderItems { get; } = new ObservableCollection<StatusBarExpnaderViewModel>();

		public DalritorStatusBarViewModel(
			IStatusBarExpandableViewModel expandableViewModel
			, IDataStructService dataStructService
			, ICheckRestrictionsService checkRestrictionsService
			, IDbConnectionManager dbConnectionManager
			, IDalritorVersionService dalritorVersionService
			, ISysUserRepository sysUserRepository
			, ISecurityService securityService
			, IConfigurationService configurationService
			, IEntityManager entityManager
			, IStatusBarExpanderProvider statusBarExpanderProvider
			)
		{
			_expandableViewModel = expandableViewModel;
			_dataStructService = dataStructService;
			_checkRestrictionsService = checkRestrictionsService;
			_dbConnectionManager = dbConnectionManager;
			_dalritorVersionService = dalritorVersionService;
			_sysUserRepository = sysUserRepository;
			_securityService = securityService;
			_configurationService = configurationService;
			_entityManager = entityManager;
			_statusBarExpanderProvider = statusBarExpanderProvider;
			CopySystemInfoCommand = new RelayCommand(DoCopySystemInfo);
		}

		public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e)
		{
			// Only events from StatusBarElementChangedEventManager are handled; returning false
			// tells WPF the event was not handled here. The cast holds because that manager passes
			// on the DataEventArgs<StatusBarExpanderContext> it receives.
			if (managerType == typeof(StatusBarElementChangedEventManager))
			{
				OnUnreadListChanged(sender, (Dalritor.Core.Common.DataEventArgs<StatusBarExpanderContext>)e);
				return true;
			}
			return false;
		}

		#region StatusProvideStructure тект сообщения о том, что необходимо перестроить БД

		public string StatusProvideStructure => "Необходимо перестроить БД!";

		/// <summary>
		/// Read from the model on every access; bindings see a new value only after
		/// OnIsStatusProvideStructureVisibleChanged or Refresh raises the change.
		/// </summary>
		public bool IsStatusProvideStructureVisible => _dataStructService.GetModel().NeedPS;

		/// <summary>Обработка изменения флага видимости</summary>
		public void OnIsStatusProvideStructureVisibleChanged()
		{
			OnPropertyChanged("IsStatusProvideStructureVisible");
		}

		#endregion

		#region StatusLicenseMessage

		public string StatusLicenseMessage => "Лицензия до: " + 
			_checkRestrictionsService.GetLicenseRestrictionInfo().ToShortDateString();

		#endregion

		#region StatusDbPath

		public string StatusDbPath
		{
			get
			{
				if (!IsLoggedIn)
					return string.Empty;
				// With Data Source=srv and Initial Catalog=db, the text is "srv\db" before
				// FixUnderlines.
				var connectionStringBuilder = new SqlConnectionStringBuilder(_configurationService.ConnectionString);
				return WpfControlsHelper.FixUnderlines(string.Format("{0}\\{1}", connectionStringBuilder.DataSource, connectionStringBuilder.InitialCatalog));
			}
		}

		public bool IsStatusDbPathVisible => IsLoggedIn;

		#endregion

		#region StatusUser

		public string StatusUser
		{
			get
			{
				if (!IsLoggedIn)
					return string.Empty;
				// The display name is preferred. The code falls back to UserName when the name is
				// empty or only whitespace, and gives an empty string when there is no user. Both
				// built-in administrator names are replaced with the localized resource string.
				var user = SecurityHelper.GetCurrentUser(_securityService, _entityManager, _dataStructService.GetModel());
				var str = string.Empty;
				if (user != null)
					str = !string.IsNullOrEmpty(user.Name) && user.Name.Trim().Length > 0 ? user.Name : user.UserName;
				if (str == "Administrator" || str == "Администратор")
					str = Resources.Administrator;
				return WpfControlsHelper.FixUnderlines(str);
			}
		}

		public bool IsStatusUserVisible => IsLoggedIn;

		#endregion

		#region StatusVersion

		/// <summary>
		/// ToString(4) formats all four version parts, for example 1.2.3.4.
		/// </summary>
		public string StatusVersion => WpfControlsHelper.FixUnderlines(string.Format(Properties.Resources.StatusBar_VersionText, 
			_dalritorVersionService.ApplicationVersion.ToString(4)));

		public bool IsStatusVersionVisible => true;

		#endregion

		#region Скопировать информацию о системе

		public ICommand CopySystemInfoCommand { get; }

		public void DoCopySystemInfo()
		{
			var copiedText = new StringBuilder();
			// Builds three newline-ended lines: the database with its storage version, the build,
			// and the user name. It reads the live connection and the repository's user, not the
			// configured connection string.
			copiedText.AppendFormat("База: {0}\\{1} (версия {2})\n", _dbConnectionManager.Connection.DataSource,
				_dbConnectionManager.Connection.Database, _dalritorVersionService.GetStorageVersion());
			copiedText.AppendFormat("Сборка: {0}\n", _dalritorVersionService.ApplicationVersion);
			copiedText.AppendFormat("Пользователь: {0}\n", _sysUserRepository.GetCurrentUser().UserName);
			Clipboard.SetText(copiedText.ToString(), TextDataFormat.UnicodeText);
		}

		#endregion

		public void Refresh()
		{
			// Without an expandable view model, no expander is subscribed, and Refresh only raises
			// the property change.
			if (_expandableViewModel != null)
			{
				// Добавляем обработчик для сообщений кто-как подписался
				// Выполняется не только при первой загрузке, но и при переключении БД, т.к. в этих обработчиках проверка на то, что пользователь
				//  залогинен делается и данные обновляются только для подходящих пользователей.
				foreach (var exnapnderBar in _statusBarExpanderProvider.GetAllBarExpanders())
				{
					// Removing before adding keeps at most one subscription per expander, however
					// often Refresh runs.
					StatusBarElementChangedEventManager.RemoveListener(exnapnderBar, this);
					if (IsLoggedIn)
					{
						StatusBarElementChangedEventManager.AddListener(exnapnderBar, this);
						// Pulls each expander's present state now instead of waiting for its next
						// event.
						SetStatusMessage(exnapnderBar, exnapnderBar.GetElementInfo());
					}
				}
				if (!IsLoggedIn)
					ExpanderItems.Clear();
			}
			// An empty property name notifies bindings of every property, so all status texts are
			// read again.
			OnPropertyChanged(string.Empty);
		}

		private bool IsLoggedIn => _securityService.IsAuthenticated();

		private void OnUnreadListChanged(object sender, Dalritor.Core.Common.DataEventArgs<StatusBarExpanderContext> e)
		{
			SetStatusMessage(sender as IStatusBarExpander, e.Data);
		}

		private void SetStatusMessage(IStatusBarExpander expander, StatusBarExpanderContext message)
		{
			if (expander == null)
				return;
			// Only contexts with ShowNotification false create or update an item. A context with
			// ShowNotification true reaches only the expandable view model.
			if (!message.ShowNotification)
			{
				var vm = ExpanderItems.FirstOrDefault(it => it.Expander == expander);
				if (vm == null)
				{
					vm = new StatusBarExpnaderViewModel { Expander = expander, Context = message };
					ExpanderItems.Add(vm);
				}
				else
				{
					vm.Context = message;
				}
			}
			// Non-null here, because listeners are added and SetStatusMessage is called only
			// inside Refresh's check for it.
			_expandableViewModel.ShowNotification(message);
		}
	}
}
