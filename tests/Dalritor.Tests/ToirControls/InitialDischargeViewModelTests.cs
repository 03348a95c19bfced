/*
 * Builds a small in-memory model with types for units, counter kinds, counters, manual discharges
 * and aircraft. On it the test links a decimal unit to a kind and the kind to a counter. An editor
 * view model over the first aircraft owns one row for that counter, and the row holds separate
 * initial and actual discharges for each of two ancestors. The test types an SNE value while the
 * first ancestor is selected, selects the second, then flushes. It expects the first ancestor's
 * initial discharge to carry the value and to be among the entities returned for saving.
 */
using System;
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Controls.InitialDischargeEditor;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Controllers.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.Models.InitialDetailDischargeEditor;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Controls;
using Moq;
using Xunit;

namespace Dalritor.Tests.ToirControls
{
    /// <summary>
    /// A row of the initial readings editor writes back what was typed for an ancestor even after
    /// another ancestor has been selected.
    /// </summary>
    public class InitialDischargeViewModelTests
    {
        [Fact]
        public void ReadingsTypedForAnAncestorAreSavedAfterSwitchingToAnother()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, "String", typeof(string)));
            model.AddEntityType(new ValueEntityType(model, "Decimal", typeof(decimal)));
            // The properties come in name and type-name pairs. Each property takes a fresh member
            // id from the model.
            ReferenceModelEntityType AddType(string name, params string[] properties)
            {
                var type = new ReferenceModelEntityType(name);
                model.AddEntityType(type);
                for (var i = 0; i < properties.Length; i += 2)
                    type.AddProperty(properties[i], model.GetEntityType(properties[i + 1]), model.GetMaxMemberIdAndIncrement());
                return type;
            }
            // The types are registered in dependency order, because each property type is looked
            // up by name and must already be in the model.
            var unitType = AddType(EdinicaIzmereniyaResursov.Type, "Tip_dannih", "String");
            var kindType = AddType(SpravochnikVidovSchetchikov.Type, "Edinica_izmereniya", EdinicaIzmereniyaResursov.Type);
            var counterType = AddType(Schetchik.Type, "Spravochnik_schetchikov", SpravochnikVidovSchetchikov.Type);
            var dischargeType = AddType(DannieRuchnie.Type, "Narabotka_SNE", "Decimal", "Narabotka_PPR", "Decimal", "Schetchik", Schetchik.Type);
            var aircraftType = AddType(Aircraft.Type);
            var unit = (EdinicaIzmereniyaResursov)new EntityCreator<EdinicaIzmereniyaResursov>(model).CreateEntity(unitType, null);
            // The unit's data type is decimal, the same kind of value the test types into the row
            // later.
            unit.Tip_dannih = EdinicaIzmereniyaResursov.TypeNames.DECIMAL;
            var kind = (SpravochnikVidovSchetchikov)new EntityCreator<SpravochnikVidovSchetchikov>(model).CreateEntity(kindType, null);
            kind.Edinica_izmereniya = unit;
            var counter = (Schetchik)new EntityCreator<Schetchik>(model).CreateEntity(counterType, null);
            counter.Spravochnik_schetchikov = kind;
            var dischargeCreator = new EntityCreator<DannieRuchnie>(model);
            // Every call makes a new discharge with both readings at zero, so a reading of 100 can
            // only have been written by the row.
            DannieRuchnie Discharge()
            {
                var discharge = (DannieRuchnie)dischargeCreator.CreateEntity(dischargeType, null);
                discharge.Schetchik = counter;
                discharge.Narabotka_SNE = 0;
                discharge.Narabotka_PPR = 0;
                return discharge;
            }
            var first = new Aircraft(aircraftType, null);
            var second = new Aircraft(aircraftType, null);
            // For any aircraft and date the controller returns a model with empty arrays and
            // dictionaries, so constructing the owner loads no readings.
            var controller = Mock.Of<IInitialDetailDischargeEditorController>(c => c.CreateModel(It.IsAny<Aircraft>(), It.IsAny<DateTime>()) == new InitialDetailDischargeEditorModel
            {
                Ancestors = new BaseRealToirObject[0],
                DetailCounters = new Schetchik[0],
                InitialDetailDischarges = new DannieRuchnie[0],
                ActualDetailDischarges = new DannieRuchnie[0],
                InitialAncestorsDischarges = new Dictionary<BaseRealToirObject, DannieRuchnie[]>(),
                ActualAncestorsDischarges = new Dictionary<BaseRealToirObject, DannieRuchnie[]>()
            });
            // The owner starts with calculation mode allowed and on and with the first ancestor
            // selected. That is the state in which the row is built and the value is typed.
            var owner = new InitialDischargeEditorViewModel(first, null, Mock.Of<IUIApplicationService>(), Mock.Of<ISecurityService>(), Mock.Of<IGuiAircraftCommands>(),
                controller, null, null, Mock.Of<IUIEntityManager>(), null, null, new DateTime(2024, 1, 1))
            {
                IsCalculationModeAllowed = true,
                IsCalculationMode = true,
                SelectedAncestor = first
            };
            // This discharge is kept in a variable so the test can check afterwards that it
            // received the typed value and is returned for saving.
            var firstInitial = Discharge();
            var row = new InitialDischargeViewModel(owner, counter, new HashSet<BaseRealToirObject> { first, second }, Discharge(),
                new Dictionary<BaseRealToirObject, DannieRuchnie> { [first] = firstInitial, [second] = Discharge() }, Discharge(),
                new Dictionary<BaseRealToirObject, DannieRuchnie> { [first] = Discharge(), [second] = Discharge() });

            row.InitialAncestorSneDischarge = new DecimalValue(100m);
            // The selection changes before the flush, so the value has to stay tied to the
            // ancestor that was selected when it was typed.
            owner.SelectedAncestor = second;
            // The flush writes the pending values into the discharge entities and returns the
            // entities to be saved.
            var toSave = row.FlushChangesAndGetEntitiesToSave();

            Assert.Contains(firstInitial, toSave);
            Assert.Equal(100m, firstInitial.Narabotka_SNE);
        }
    }
}
