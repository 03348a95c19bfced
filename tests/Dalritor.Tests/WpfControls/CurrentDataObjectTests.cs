using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    /// <summary>
    /// The current data that the entity commands act on.
    /// </summary>
    public class CurrentDataObjectTests
    {
        [Fact]
        public void GetEntity_WithNoSelectedDocuments_ReturnsNull()
        {
            var currentData = new CurrentDataObject(new DocumentDataContext(new IEntity[0], null));

            Assert.Null(currentData.GetEntity());
        }
    }
}
