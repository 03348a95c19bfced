/*
 * Restores a schedule trigger on the Aircraft type from stored Type/Value parameter pairs, then
 * checks its cron expression and validation. The validator reads a small in-memory model, holding
 * Boolean, Int32 and Aircraft, through a mocked data-structure service. The test first checks that
 * the cron expression is readable through both the property and GetParameters, and that validation
 * passes. It then clears the property and expects exactly one error.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.Expressions;
using Dalritor.Core.Logging;
using Dalritor.Notifications.Triggers;
using Moq;
using Xunit;

namespace Dalritor.Tests.Notifications
{
    public class ScheduleTriggerTests
    {
        [Fact]
        public void TakesItsCronExpressionFromTheStoredParametersAndReportsAMissingOne()
        {
            var model = new Model(null, null, null);
            // Each value type is registered under its CLR type name, here Boolean and Int32.
            foreach (var type in new[] { typeof(bool), typeof(int) })
                model.AddEntityType(new ValueEntityType(model, type.Name, type));
            var aircraft = new ReferenceModelEntityType("Aircraft");
            model.AddEntityType(aircraft);
            var dataStructService = new Mock<IDataStructService>();
            dataStructService.Setup(service => service.GetModel()).Returns(model);
            var validator = new ExpressionValidator(null, null, dataStructService.Object);
            var trigger = new ScheduleTrigger(aircraft, new ExpressionParsing(new TypedLogger<ExpressionParsing>(), new DalritorLexerFactory(), new DalritorExpressionParser()));

            // The CronExpression entry ends up on the property of the same name, and the Name
            // entry reappears below as the trigger's label in the error's group chain.
            trigger.RestoreParameters(new List<TriggerParameter>
            {
                new TriggerParameter { Type = "Name", Value = "Morning check" },
                new TriggerParameter { Type = "Condition", Value = "1 = 1" },
                new TriggerParameter { Type = "CronExpression", Value = "0 0 6 ? * MON-FRI" }
            });

            Assert.Equal("0 0 6 ? * MON-FRI", trigger.CronExpression);
            Assert.Equal("0 0 6 ? * MON-FRI", trigger.GetParameters()["CronExpression"]);
            Assert.Empty(trigger.Validate(validator));

            // Only the cron expression is cleared while the name and condition stay set, so the
            // single error below belongs to the missing schedule.
            trigger.CronExpression = null;
            var error = Assert.Single(trigger.Validate(validator));
            Assert.Equal(ValidationResultLevel.Error, error.Level);
            Assert.Equal("У триггера обязательно должно быть задана частота срабатывания", error.Message);
            // The chain nests the error under the triggers section, then the owning type by its
            // display name, then this trigger by the value of its Name parameter.
            Assert.Equal(new[] { "Триггеры", $"Тип '{aircraft.DisplayName}'", "Триггер: Morning check" }, error.ValidationGroupChain.ToArray());
        }
    }
}
