/*
 * Builds a FlightModel for a Rejs by pairing each standard field (PoleTipovojSpravki) with the
 * single real field (PoleRealjnojSpravki) recorded for that flight. The first GetFlightModel
 * overload loads the flight's real fields and passes them to the second overload. The second
 * overload reuses a matching real field or creates a new one, and then turns each field into a
 * field model through IFieldController. If several real fields share one standard field, it throws
 * instead of picking one.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Controllers
{
   public class FlightController: IFlightController
   {
      private readonly IEntityManager _entityManager;
      private readonly IFieldController _fieldController;
      private readonly IDataStructService _dataStructService;

      public FlightController(IEntityManager entityManager, IFieldController fieldController, IDataStructService dataStructService)
      {
         this._entityManager = entityManager;
         this._fieldController = fieldController;
         this._dataStructService = dataStructService;
      }


      public FlightModel GetFlightModel(Rejs flight, IEnumerable<PoleTipovojSpravki> standartFields)
      {
         if (flight == null)
            throw new ArgumentNullException(nameof(flight));

         // The filter keeps only real fields whose Rejs equals this flight, so the matching in the
         // other overload sees only this flight's fields.
         var options = new RetrieveOptions<PoleRealjnojSpravki>(this._dataStructService.GetModel()) { Filter = Expression.Equal(Expression.EntityProperty("Rejs"), flight) };
         var realFields = this._entityManager.GetEntities<PoleRealjnojSpravki>(options);

         return GetFlightModel(flight, standartFields, realFields);
      }



      /// <summary>
      /// This overload does not filter realFields by Rejs, so direct callers must pass fields that
      /// belong to this flight. The result holds exactly one field per standard field, in the order
      /// of standartFields. Real fields that match no standard field are dropped.
      /// </summary>
      public FlightModel GetFlightModel(Rejs flight, IEnumerable<PoleTipovojSpravki> standartFields, IEnumerable<PoleRealjnojSpravki> realFields)
      {
         if (flight == null)
            throw new ArgumentNullException(nameof(flight));

         var model = new FlightModel
         {
            Flight = flight,
            StartDateTime = flight.StartDate ?? new DateTime(),
         };

         var newPolesRealjnojSpravki = new List<PoleRealjnojSpravki>();
         foreach (var standartField in standartFields)
         {
            // realFields is scanned once for each standard field, so 10 standard fields mean 10
            // passes over it.
            var matchingFields = realFields.Where(rf => rf.StandardField == standartField).ToList();
            switch (matchingFields.Count)
            {
               case 0:
                  // No real field exists yet, so a new entity is created with its standard field
                  // and flight set. The model then always has an entry for this standard field.
                  var polesRealjnojSpravki = this._entityManager.CreateEntity<PoleRealjnojSpravki>();
                  polesRealjnojSpravki.Pole_tipovoj_spravki = standartField;
                  polesRealjnojSpravki.Rejs = flight;
                  newPolesRealjnojSpravki.Add(polesRealjnojSpravki);
                  break;
               case 1:
                  newPolesRealjnojSpravki.Add(matchingFields.FirstOrDefault());
                  break;
               default:
                  // Two or more real fields for the same standard field and flight cannot be
                  // resolved. The message names both properties and their values.
                  throw new Dalritor.Core.DataStruct.Exceptions.EntityPropertyValueException
                  (
                     String.Format
                     (
                        "Сразу несколько полей реальной справки имеют следующие одинаковые свойства:" + System.Environment.NewLine +
                        "{0} = {1}," + System.Environment.NewLine + " {2} = {3}",
                        "Pole_tipovoj_spravki", standartField,
                        "Rejs", flight
                     )
                  );
            }
         }

         // Select is deferred, so GetFieldModel runs each time model.Fields is enumerated, not
         // here.
         model.Fields = newPolesRealjnojSpravki.Select(this._fieldController.GetFieldModel);
         return model;
      }
   }
}
