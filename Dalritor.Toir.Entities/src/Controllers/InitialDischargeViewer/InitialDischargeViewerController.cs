/*
 * Loads the manual counter readings selected by a caller-supplied filter, along with the owning
 * object's name and the counter's name, kind and unit data type. It then groups the readings by
 * the real object that owns them. The model maps each object to its readings and lists the objects
 * ordered by name.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.InitialDischargesViewer;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Entities.Controllers.InitialDischargeViewer
{
	public class InitialDischargeViewerController : IInitialDischargeViewerController
	{
		#region Конструкторы

		public InitialDischargeViewerController(
			IEntityManager entityManager,
			IDataStructService dataStructService)
		{
			_entityManager = entityManager;
			_dataStructService = dataStructService;
		}

		#endregion

		#region Свойства

		private readonly IEntityManager _entityManager;
		private readonly IDataStructService _dataStructService;

		#endregion

		#region Методы

		public InitialDischargesListModel GetInitialDischargesViewerModel(Expression filter, bool refreshFromDb)
		{
			RetrieveOptions<DannieRuchnie> options = new RetrieveOptions<DannieRuchnie>(_dataStructService.GetModel())
			{
				Filter = filter,
				LoadAllProperties = true,
				LoadReferencePropertyEntityTypes = true,
				RefreshFromDb = refreshFromDb
			};
			options.AddPropertyToLoad("Realjnij_AiKI.Name", null, true);
			// The returned RetrieveProperty is kept, so the counter's own nested properties can be
			// added to it below.
			RetrieveProperty pr = options.AddPropertyToLoad("Schetchik", null, true);
			var counterModel = _dataStructService.GetModel().GetEntityType("Schetchik");
			pr.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterModel, "Name"));
			pr.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterModel, "Spravochnik_schetchikov"), true);
			pr.AddPropertyToLoad(new CombinedEntityPropertyInfo(counterModel, "Spravochnik_schetchikov.Edinica_izmereniya.Tip_dannih"), true);

			IList<DannieRuchnie> discharges = _entityManager.GetEntities(options);
			InitialDischargesListModel model = new InitialDischargesListModel
			{
				InitialDischarges = new Dictionary<BaseRealToirObject, IEnumerable<DannieRuchnie>>()
			};
			// Grouping uses the loaded Realjnij_AiKI reference, so each object becomes one
			// dictionary key, and its readings are stored as an array.
			foreach (var item in discharges.GroupBy(d => d.Realjnij_AiKI))
			{
				model.InitialDischarges[item.Key] = item.ToArray();
			}
			// OrderBy is deferred, so ToirObjects enumerates the dictionary keys again each time
			// it is read.
			model.ToirObjects = model.InitialDischarges.Keys.OrderBy(k => k.Name);

			return model;
		}

		/// <summary>
		/// Gives the entity type of manual readings from the current data model, for callers that
		/// build filters or views for this viewer.
		/// </summary>
		public EntityType InitialDischargeEntityType => _dataStructService.GetModel().GetEntityType("Dannie_ruchnie");

		#endregion
	}
}
