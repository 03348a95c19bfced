/*
 * Supports installing a detail onto an aircraft. It supplies the dialog title and the allowed
 * range of installation dates, with the lower bound taken from the latest recorded movement of the
 * detail. It also lists the free places on the target aircraft and the installation/removal act
 * documents of that aircraft. Install creates a movement history record, fills in its details, and
 * then hands it to the detail's InstallOnAircraft together with the chosen place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NLog;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Extensions;
using Dalritor.Core.Helpers;
using Dalritor.Core.Logging;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Toir.Entities.Logic.Specificator;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InstallAiki
{
	public class InstallAikiController : IInstallAikiController
	{
		#region Конструкторы

		public InstallAikiController(IEntityManager entityManager,
			ISpecificator specificator,
			IDataStructService dataStructService,
			IExpressionParsing expressionParsing,
			ITypedLogger<InstallAikiController> logger)
		{
			_entityManager = entityManager;
			_specificator = specificator;
			_dataStructService = dataStructService;
			_expressionParsing = expressionParsing;
			_logger = logger.Instance;
		}

		#endregion

		#region Свойства

		private readonly IEntityManager _entityManager;
		private readonly ISpecificator _specificator;
		private readonly IDataStructService _dataStructService;
		private readonly IExpressionParsing _expressionParsing;
		private readonly ILogger _logger;

		#endregion

		#region Методы

		public string GetTitle(BaseElementOfRealToirObjectStructure aikiToInstall)
		{
			return string.Format("Установка {0}", aikiToInstall.GetPresentationString());
		}

		public DateTime GetMinimumActionDateTime(BaseElementOfRealToirObjectStructure aikiToInstall)
		{
			// Only movements of this detail with a non-null date are loaded, so the Value in the
			// Max call below cannot hit a null.
			Expression filter = Expression.IsNotNull(Expression.EntityProperty("Data_peremescheniya")) & Expression.Equal(Expression.EntityProperty("Objekt_peremescheniya"), aikiToInstall);
			RetrieveOptions<MovementHistory> options = new RetrieveOptions<MovementHistory>(aikiToInstall.EntityType.Model)
			{
				Filter = filter
			};
			options.AddPropertyToLoad("Data_peremescheniya", null, true);
			MovementHistory[] movements = _entityManager.GetEntities(options).ToArray();
			// A detail with no movement history is logged as a warning, and the earliest date the
			// system allows is returned, so the lower bound places no limit.
			if (movements.Empty())
			{
				_logger.Warn(string.Format("У детали \"{0}\" (UID={1}) нет ни одной истории перемещения.", aikiToInstall, aikiToInstall.UID));
				return DateTimeHelper.MinimumDateTimeInDalritor;
			}
			// The latest movement date is the lower bound, so a new installation cannot be dated
			// before the detail's last recorded move.
			return movements.Max((MovementHistory e) => e.Data_peremescheniya.Value);
		}

		public DateTime GetMaximumActionDateTime()
		{
			return DateTimeHelper.MaximumDateTimeInDalritor;
		}

		public IEnumerable<PlaceForDetail> GetAvailablePlaces(BaseElementOfRealToirObjectStructure aikiToInstall, Aircraft targetAircraft)
		{
			// Places that are already occupied are dropped, and ToList runs the query once at call
			// time.
			return _specificator.GetAllPlacesForDetail(targetAircraft, aikiToInstall).Where((PlaceForDetail p) => p.OccupiedBy == null).ToList();
		}

		public void Install(BaseElementOfRealToirObjectStructure aikiToInstall,
			SimplePlaceForDetail placement,
			DateTime actionDateTime,
			string inventoryNumber,
			string cause,
			BaseDocument document,
			Klassifikator_sobitij eventCode,
			StateClassifier currentAikiState)
		{
			// The record is created and filled in before InstallOnAircraft receives it, so the
			// installation works on the complete record.
			MovementHistory record = MovementHistory.CreateInstallAikiOnAircraft(aikiToInstall, placement, actionDateTime, _entityManager);
			record.InventoryNumber = inventoryNumber;
			record.CauseOfInstallationOrRemoval = cause;
			record.InstallationOrRemovalAct = (KartochkaAktaSnyatiyaUstanovki)(object)document;
			// The cast through object succeeds only if the document is actually a
			// KartochkaAktaSnyatiyaUstanovki or null; any other document type throws
			// InvalidCastException.
			record.Kod_sobitiya = eventCode;
			record.StateClassifier = currentAikiState;
			aikiToInstall.InstallOnAircraft(record, placement, _expressionParsing);
		}

		public IEnumerable<KartochkaAktaSnyatiyaUstanovki> GetDocumentsForInstall(Aircraft aircraft)
		{
			RetrieveOptions<KartochkaAktaSnyatiyaUstanovki> options = new RetrieveOptions<KartochkaAktaSnyatiyaUstanovki>(_dataStructService.GetModel())
			{
				Filter = Expression.Equal(Expression.EntityProperty("Objekt_TOiR"), aircraft),
				LoadAllProperties = true
			};
			// Returns the acts whose Objekt_TOiR is this aircraft. Cast throws during enumeration
			// if a returned entity is not a KartochkaAktaSnyatiyaUstanovki.
			return (from ent in _entityManager.GetEntitiesEx(options).Entities
				select ent.Entity).Cast<KartochkaAktaSnyatiyaUstanovki>();
		}

		#endregion
	}
}
