/*
 * Holds the services a DalritorStatusBarViewModel needs, so callers supply only the expandable
 * view model. Every call builds a new view model from the same service instances. All status bars
 * made this way therefore share one expander provider and its registered expanders.
 */
using Dalritor.Core;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.Restriction;
using Dalritor.Core.Security;

namespace Dalritor.Wpf.Controls.StatusBar
{
	public class StatusBarFactory : IStatusBarFactory
	{
		public StatusBarFactory(IDataStructService dataStructService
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
			_dataStructService = dataStructService;
			_checkRestrictionsService = checkRestrictionsService;
			_dbConnectionManager = dbConnectionManager;
			_dalritorVersionService = dalritorVersionService;
			_sysUserRepository = sysUserRepository;
			_securityService = securityService;
			_configurationService = configurationService;
			_entityManager = entityManager;
			_statusBarExpanderProvider = statusBarExpanderProvider;
		}

		/// <summary>
		/// With the default null, the view model's Refresh subscribes to no expander and only
		/// raises property changes.
		/// </summary>
		public DalritorStatusBarViewModel GetDalritorStatusBarViewModel(IStatusBarExpandableViewModel expandableViewModel = null)
		{
			return new DalritorStatusBarViewModel(expandableViewModel
				, _dataStructService
				, _checkRestrictionsService
				, _dbConnectionManager
				, _dalritorVersionService
				, _sysUserRepository
				, _securityService
				, _configurationService
				, _entityManager
				, _statusBarExpanderProvider
				);
		}

		/// <summary>
		/// Captured once in the constructor and passed to every view model this factory creates.
		/// </summary>
		private readonly IDataStructService _dataStructService;
		private readonly ICheckRestrictionsService _checkRestrictionsService;
		private readonly IDbConnectionManager _dbConnectionManager;
		private readonly IDalritorVersionService _dalritorVersionService;
		private readonly ISysUserRepository _sysUserRepository;
		private readonly ISecurityService _securityService;
		private readonly IConfigurationService _configurationService;
		private readonly IEntityManager _entityManager;
		private readonly IStatusBarExpanderProvider _statusBarExpanderProvider;
	}
}
