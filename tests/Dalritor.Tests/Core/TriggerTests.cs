/*
 * Checks that TriggersService reads a stored change trigger and that the trigger it builds runs
 * its action. The constructor builds a small model with value types and an Equipment type. It puts
 * one trigger's rows into an in-memory ITriggersContext keyed by trigger and action UID, and wires
 * TriggersService to a factory that returns that context. The trigger and action factories share
 * one ExpressionParsing. The test asks for the triggers of Equipment, checks what the stored
 * parameters became, and runs the trigger's actions through an ExpressionEvaluator over two
 * entities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityTypeTriggers;
using Dalritor.Core.DataStruct.EntityTypeTriggers.ActionResult;
using SetPropertyAction = Dalritor.Core.DataStruct.EntityTypeTriggers.Actions.SetPropertyAction;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// A change trigger as the program keeps it: rows of TriggerDefinitions, TriggerParameters,
    /// TriggerActions and TriggerActionParameters, read by TriggersService and built by the
    /// trigger and action factories over a small in-memory model.
    /// </summary>
    public class TriggerTests
    {
        /// <summary>
        /// Set up by the constructor, which xUnit runs for each test on a new instance of the
        /// class.
        /// </summary>
        private readonly Model _model;
        private readonly EntityType _equipment;
        private readonly TriggersService _triggersService;
        private readonly ExpressionEvaluator _evaluator;

        public TriggerTests()
        {
            _model = new Model(null, null, null);
            // Each value type is named by its CLR type name (Int32, Decimal, String, Boolean), and
            // the property types below look them up by that name.
            foreach (var type in new[] { typeof(int), typeof(decimal), typeof(string), typeof(bool) })
                _model.AddEntityType(new ValueEntityType(_model, type.Name, type));
            var equipment = new ReferenceModelEntityType("Equipment");
            _model.AddEntityType(equipment);
            // Each AddProperty takes the next member id from the model's counter.
            equipment.AddProperty("Price", _model.GetEntityType(typeof(decimal).Name), _model.GetMaxMemberIdAndIncrement());
            equipment.AddProperty("Status", _model.GetEntityType(typeof(string).Name), _model.GetMaxMemberIdAndIncrement());
            _equipment = equipment;

            // One instance serves the model to the evaluator, the validator and the trigger
            // service.
            var dataStructService = new ModelOnlyDataStructService(_model);
            // The same parsing object goes to the evaluator and to both factories.
            var parsing = new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser());

            // A change of Price to more than 10 sets Status to "Дорого".
            var triggerUid = Guid.NewGuid();
            // The UIDs are new on each run, and the dictionaries below are keyed by them, which
            // links the trigger to its parameters and actions and each action to its parameters.
            var actionUid = Guid.NewGuid();
            var context = new StoredTriggers();
            // The trigger is stored against Equipment by type name, with Type "Change".
            context.Triggers.Add(new TriggerDefinition { UID = triggerUid, EntityTypeName = "Equipment", Type = "Change" });
            // Condition is kept as the expression text, and Property names the watched property;
            // both are asserted below.
            context.Parameters[triggerUid] = new List<TriggerParameter>
            {
                new TriggerParameter { TriggerUID = triggerUid, Type = "Name", Value = "Цена выросла" },
                new TriggerParameter { TriggerUID = triggerUid, Type = "Condition", Value = "Price > 10" },
                new TriggerParameter { TriggerUID = triggerUid, Type = "Property", Value = "Price" },
            };
            // A single action of type SetProperty.
            context.Actions[triggerUid] = new List<TriggerAction> { new TriggerAction { UID = actionUid, TriggerUID = triggerUid, Type = "SetProperty" } };
            // Value is an expression, so the string is quoted; running it stores the text without
            // the quotes.
            context.ActionParameters[actionUid] = new List<TriggerActionParameter>
            {
                new TriggerActionParameter { TriggerActionUID = actionUid, Type = "Name", Value = "Пометить" },
                new TriggerActionParameter { TriggerActionUID = actionUid, Type = "Property", Value = "Status" },
                new TriggerActionParameter { TriggerActionUID = actionUid, Type = "Value", Value = "\"Дорого\"" },
            };
            // The evaluator and its validator get the model service, and the remaining arguments
            // are null.
            _evaluator = new ExpressionEvaluator(dataStructService, null, null, parsing, null, new ExpressionValidator(null, null, dataStructService), null);
            // The factory returns the same context each time, so the service reads the rows set up
            // above.
            _triggersService = new TriggersService(new StoredTriggersFactory(context), dataStructService,
                new TriggerActionFactory(parsing, null, null, null, null), new TriggerFactory(parsing), null);
        }

        [Fact]
        public void AStoredChangeTriggerFiresOnItsPropertyWithItsSetPropertyAction()
        {
            // Exactly one trigger is stored for Equipment, and it must come back as an on-change
            // trigger.
            var trigger = Assert.IsAssignableFrom<IOnChangeTrigger>(Assert.Single(_triggersService.GetTriggersForType(_equipment)));

            // The editor runs a change trigger only for the property it watches.
            Assert.True(trigger.TriggerShouldFire(_equipment.GetProperty("Price")));
            // Status is not watched, even though the action writes to it.
            Assert.False(trigger.TriggerShouldFire(_equipment.GetProperty("Status")));
            Assert.Equal("Price > 10", trigger.Condition);

            // The one action is built as the SetPropertyAction aliased in the usings, and its
            // Value keeps the quotes as stored.
            var action = Assert.IsType<SetPropertyAction>(Assert.Single(trigger.Actions));
            Assert.Equal("Status", action.Property.Name);
            Assert.Equal("\"Дорого\"", action.Value);

            // As the editor form runs it on a change: the action runs where the condition holds.
            var cheap = new DalritorModelEntityCreator().CreateEntity(_equipment, null);
            cheap["Price"] = 5m;
            var dear = new DalritorModelEntityCreator().CreateEntity(_equipment, null);
            dear["Price"] = 20m;
            // Both entities are passed in a single call through IOnRuntimeTrigger, with null as
            // the last argument.
            var results = ((IOnRuntimeTrigger)trigger).RunTriggerActions(_equipment, new List<IEntity> { cheap, dear }, _evaluator, null);

            // One property change result comes back, for the entity where Price > 10 held.
            Assert.Equal("Status", Assert.Single(results.OfType<IPropertyChangeActionResult>()).PropertyName);
            Assert.Equal("Дорого", dear["Status"]);
            Assert.Null(cheap["Status"]);
        }

        /// <summary>
        /// The stored rows, as the database would give them after the newest-row and tag filters.
        /// </summary>
        private class StoredTriggers : ITriggersContext
        {
            /// <summary>
            /// Rows by table; Parameters, Actions and ActionParameters are keyed by the UID of the
            /// trigger or action that owns them.
            /// </summary>
            public readonly List<TriggerDefinition> Triggers = new List<TriggerDefinition>();
            public readonly Dictionary<Guid, List<TriggerParameter>> Parameters = new Dictionary<Guid, List<TriggerParameter>>();
            public readonly Dictionary<Guid, List<TriggerAction>> Actions = new Dictionary<Guid, List<TriggerAction>>();
            public readonly Dictionary<Guid, List<TriggerActionParameter>> ActionParameters = new Dictionary<Guid, List<TriggerActionParameter>>();

            /// <summary>
            /// Groups the triggers by entity type name.
            /// </summary>
            public IDictionary<string, List<TriggerDefinition>> GetTriggers() => Triggers.GroupBy(it => it.EntityTypeName).ToDictionary(it => it.Key, it => it.ToList());
            public IDictionary<Guid, List<TriggerParameter>> GetParameters() => Parameters;
            public IDictionary<Guid, List<TriggerAction>> GetActions() => Actions;
            public IDictionary<Guid, List<TriggerActionParameter>> GetActionParameters() => ActionParameters;
            /// <summary>
            /// Filters the triggers by entity type name.
            /// </summary>
            public IEnumerable<TriggerDefinition> LoadTriggersForEntityType(string entityTypeName) => Triggers.Where(it => it.EntityTypeName == entityTypeName);
            /// <summary>
            /// Each call that adds or removes rows throws NotSupportedException; only loading is
            /// served.
            /// </summary>
            public void AddTrigger(TriggerDefinition trigger) => throw new NotSupportedException();
            public void RemoveTrigger(TriggerDefinition trigger, DateTime date, string currentUserName) => throw new NotSupportedException();
            public void AddAction(TriggerAction triggerAction) => throw new NotSupportedException();
            public void RemoveAction(TriggerAction trigger, DateTime date, string currentUserName) => throw new NotSupportedException();
            /// <summary>
            /// These are indexer lookups, so a UID with no rows throws KeyNotFoundException instead
            /// of giving an empty list.
            /// </summary>
            public IEnumerable<TriggerParameter> LoadTriggresParametersForTrigger(Guid triggerUID) => Parameters[triggerUID];
            public void AddParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string currentUserName, IEnumerable<string> tags) => throw new NotSupportedException();
            public void RemoveTriggerParameter(TriggerParameter deletetedTriggerParameter, DateTime date, string userName, IEnumerable<string> tags) => throw new NotSupportedException();
            public IEnumerable<TriggerAction> LoadActionsForTrigger(Guid triggerUID) => Actions[triggerUID];
            public IEnumerable<TriggerActionParameter> LoadActionParametersForAction(Guid actionUID) => ActionParameters[actionUID];
            public void RemoveActionParameter(TriggerActionParameter deletetedActionParameter, DateTime date, string userName, IEnumerable<string> tags) => throw new NotSupportedException();
            public void AddActionParameter(Guid triggerUID, string parameterKey, string parameterValue, DateTime date, string userName, IEnumerable<string> tags) => throw new NotSupportedException();
            public bool AutoDetectChangesEnabled { get; set; }
            /// <summary>
            /// No pending changes and an empty save, so nothing is ever persisted.
            /// </summary>
            public bool HasChanges() => false;
            public void SaveChanges()
            {
            }

            public void Dispose()
            {
            }
        }

        /// <summary>
        /// Every CreateContext call returns the one prepared context.
        /// </summary>
        private class StoredTriggersFactory : ITriggersContextFactory
        {
            private readonly StoredTriggers _context;

            public StoredTriggersFactory(StoredTriggers context)
            {
                _context = context;
            }

            public ITriggersContext CreateContext() => _context;
        }
    }
}
