/*
 * Checks with Moq that CommonRules.CheckDecimalPrecision rejects a decimal with too many integer
 * digits: the call returns false and sets IsError on the broken rules.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Moq;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class CommonRulesTests
    {
        [Fact]
        public void DecimalWithTooManyIntegerDigitsFailsThePrecisionCheck()
        {
            // Precision 12 and scale 2 (the defaults) leave 10 integer digits: 12345678901.5 has 11.
            var decimalType = new Mock<EntityType>();
            decimalType.Setup(t => t.SystemType).Returns(typeof(decimal));
            var entity = new Mock<IEntity>().Object;
            var property = new Mock<IRuntimePropertyInfo>();
            property.Setup(p => p.PropertyType).Returns(decimalType.Object);
            // The setup answers only for this same entity object. A loose Moq mock returns null
            // for GetValue on any other argument.
            property.Setup(p => p.GetValue(entity)).Returns(12345678901.5m);
            var brokenRules = new BrokenRuleArgs();

            var result = CommonRules.CheckDecimalPrecision(entity, property.Object, brokenRules, new ValidationContext());

            Assert.False(result);
            Assert.True(brokenRules.IsError);
        }
    }
}
