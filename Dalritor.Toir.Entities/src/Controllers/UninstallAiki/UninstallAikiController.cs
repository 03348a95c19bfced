/*
 * Supports removing one or more objects from an aircraft into a warehouse. It loads sorted
 * warehouses for selection and builds a title. It finds the latest recorded movement date of the
 * objects, and lists the removal/installation act documents of an aircraft. Uninstall creates a
 * MovementHistory for each object and calls UninstallFromAircraft on it. Failures are collected as
 * messages rather than thrown.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Helpers;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Controllers.UninstallAiki
{
   public class UninstallAikiController : IUninstallAikiController
   {
      private readonly IEntityManager _entityManager;
      private readonly IDataStructService _dataStructService;
      private readonly IExpressionParsing _expressionParsing;

      public UninstallAikiController(IEntityManager entityManager, IDataStructService dataStructService, IExpressionParsing expressionParsing)
      {
         _entityManager = entityManager;
         _dataStructService = dataStructService;
         _expressionParsing = expressionParsing;
      }

      public IEnumerable<Warehouse> GetWarehousesModel()
      {
         // Display names are requested both for reference properties in general and for each
         // listed property, so the returned warehouses can be shown with readable values.
         var options = new RetrieveOptions<Warehouse>(_dataStructService.GetModel())
         {
            LoadReferencePropertyDisplayNames = true
         };

         options.AddPropertyToLoad("Name", loadDisplayName: true);
         options.AddPropertyToLoad("Vishestoyaschij_element_orgstrukturi", loadDisplayName: true);
         options.AddPropertyToLoad("Naznachenie", loadDisplayName: true);
         options.AddPropertyToLoad("Kod", loadDisplayName: true);
         options.AddPropertyToLoad("Nomer_sklada", loadDisplayName: true);

         var warehouses = new List<Warehouse>(_entityManager.GetEntities<Warehouse>(options));
         // The list is sorted in place by the sort rules that EntitySortUtils derives for the
         // entity type.
         EntitySortUtils.SortByProperty(warehouses, options.EntityType);

         return warehouses;

      }

      public string GetTitle(BaseElementOfRealToirObjectStructure[] aikiToUninstall)
      {
         // With one object, the title uses its string form. Otherwise it uses the count, so an
         // empty array gives "0 АиКИ".
         var aikiString = aikiToUninstall.Length == 1 ? $"АиКИ {aikiToUninstall[0]}" : $"{aikiToUninstall.Length} АиКИ";
         return $"Снятие {aikiString} с ВС";
      }

      public DateTime GetMinimumActionDateTime(BaseElementOfRealToirObjectStructure[] aikiToUninstall)
      {
         // Only movements that have a date and whose moved object is one of the given objects are
         // loaded. The method returns the latest of these dates.
         Expression whereClause = Expression.IsNotNull(Expression.EntityProperty("Data_peremescheniya")) &
                                   Expression.In(Expression.EntityProperty("Objekt_peremescheniya"), aikiToUninstall.Cast<IEntity>());

         var options = new RetrieveOptions<MovementHistory>(_dataStructService.GetModel())
         {
            Filter = whereClause
         };

         options.AddPropertyToLoad("Data_peremescheniya", loadDisplayName: true);
         
         var movements = _entityManager.GetEntities<MovementHistory>(options).ToArray();
         if (movements.Any())
            return movements.Max((e) => e.Data_peremescheniya.Value);

         // Objects with no dated movements fall back to this minimum constant.
         return DateTimeHelper.MinimumDateTimeInDalritor;
      }

      public bool Uninstall(BaseElementOfRealToirObjectStructure[] aikiToUninstall, Warehouse warehouse, DateTime actionDate, string inventoryNumber, string cause, 
         BaseDocument document, Dictionary.Klassifikator_sobitij eventCode, Dictionary.StateClassifier currentAikiState, out IEnumerable<string> errors)
      {
         var errorsList = new List<string>();
         var errorOccured = false;
         foreach (var objectToUninstall in aikiToUninstall)
         {
            // Each object is moved from the aircraft recorded in its own Ustanovlen_na_VS to the
            // chosen warehouse.
            var history = MovementHistory.CreateUninstallAikiFromAircraft(objectToUninstall, objectToUninstall.Ustanovlen_na_VS, warehouse, actionDate, _entityManager);
            // When several objects are removed, each keeps its own InventoryNumber. The
            // inventoryNumber argument applies only to a single removal.
            history.InventoryNumber = aikiToUninstall.Length > 1 ? objectToUninstall.InventoryNumber : inventoryNumber;
            history.CauseOfInstallationOrRemoval = cause;
            // This cast throws InvalidCastException for a non-null document of another
            // BaseDocument type. A null document passes as null.
            history.InstallationOrRemovalAct = (KartochkaAktaSnyatiyaUstanovki)document;
            history.Kod_sobitiya = eventCode;
            history.StateClassifier = currentAikiState;

            // A failure does not stop the loop: every object is attempted and each error is
            // appended in array order. The method returns true only if all objects succeed.
            if (!objectToUninstall.UninstallFromAircraft(history, warehouse, _expressionParsing, out var error))
            {
               errorOccured = true;
               errorsList.Add(error);
            }
         }

         errors = errorsList;
         return !errorOccured;
      }

      public IEnumerable<KartochkaAktaSnyatiyaUstanovki> GetDocumentsForUninstall(Aircraft aircraft)
      {
         var options = new RetrieveOptions<KartochkaAktaSnyatiyaUstanovki>(_dataStructService.GetModel())
         {
            Filter = Expression.Equal(Expression.EntityProperty("Objekt_TOiR"), aircraft),
            LoadAllProperties = true
         };

         // GetEntitiesEx wraps each result, so each wrapper is unwrapped with Entity and then
         // cast. The Select and Cast are deferred until the caller enumerates.
         return _entityManager.GetEntitiesEx(options).Entities.Select(ent => ent.Entity).Cast<KartochkaAktaSnyatiyaUstanovki>();
      }
   }
}
