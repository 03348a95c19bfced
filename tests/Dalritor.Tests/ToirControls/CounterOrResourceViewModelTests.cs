/*
 * Wires one row of the counters and resources editor to an item whose BeforeFirstRepair limit is a
 * Moq mock. This lets the test change the limit's Action after the row already exists. The row's
 * text is expected to follow the mock on each read, which shows that BeforeFirstRepairString is
 * worked out from the limit whenever it is asked for.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Toir.Algorithms.Value;
using Dalritor.Toir.Controls.CountersAndResources;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Moq;
using Xunit;

namespace Dalritor.Tests.ToirControls
{
    /// <summary>
    /// A row of the counters and resources editor shows each limit as its value, and a cancelled
    /// limit as cancelled even when it still carries a value.
    /// </summary>
    public class CounterOrResourceViewModelTests
    {
        [Fact]
        public void ALimitIsShownByItsValueAndACancelledLimitAsCancelledDespiteItsValue()
        {
            var limit = new Mock<IResource>();
            limit.Setup(r => r.Action).Returns(ResourceAction.Apply);
            limit.Setup(r => r.Value).Returns(new DecimalValue(1500m));
            // The null is cast so that the call binds to the constructor taking a
            // ProlongResourceViewModel.
            var owner = new EditCountersAndResourcesViewModel((ProlongResourceViewModel)null, null, Mock.Of<IUIApplicationService>(),
                Mock.Of<IDataStructService>(), Mock.Of<IEntityManager>(), Mock.Of<IEntityCommandFactory>(),
                Mock.Of<IEntityRepositoryFactory>(), Mock.Of<IUIEntityManager>());
            // The counter is a bare mock; only the BeforeFirstRepair limit takes part in the text
            // checked here.
            var item = new CounterAndResourceItem(Mock.Of<ICounter>(), (BaseStandardToirObject)null) { BeforeFirstRepair = limit.Object };
            var row = new CounterOrResourceViewModel(item, owner, null, null, null, null);

            // The expected text is taken from a fresh DecimalValue rather than written as a
            // literal, so it follows DecimalValue's own formatting for 1500.
            Assert.Equal(new DecimalValue(1500m).StringPresentation, row.BeforeFirstRepairString);

            // A second Setup replaces what the same mock returns, so the row already built now
            // sees a cancelled limit while Value still returns 1500.
            limit.Setup(r => r.Action).Returns(ResourceAction.Cancel);
            Assert.Equal("Отменён", row.BeforeFirstRepairString);
        }
    }
}
