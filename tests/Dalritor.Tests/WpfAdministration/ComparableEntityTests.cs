/*
 * Builds import rows from mocked entities whose UID and GetUIDOrPredefinedUID both return the same
 * identifier. Each row gets an empty array of import properties, so no key property exists. The
 * test then expects equality and hash codes to depend on the uid alone.
 */
using System;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Wpf.Controls.ImportExport.Import;
using Moq;
using Xunit;

namespace Dalritor.Tests.WpfAdministration
{
    /// <summary>
    /// Duplicate matching of imported rows when no property is marked as a key.
    /// </summary>
    public class ComparableEntityTests
    {
        private static ComparableEntity Row(Guid uid)
        {
            var id = new UniqueIdentifierGuid(uid);
            var entity = new Mock<IEntity>();
            entity.Setup(e => e.UID).Returns(id);
            entity.Setup(e => e.GetUIDOrPredefinedUID()).Returns(id);
            // The empty property array means no property can act as a matching key.
            return new ComparableEntity(entity.Object, new ImportPropertyInfo[0]);
        }

        [Fact]
        public void WithoutKeysOnlyASharedUidMakesADuplicate()
        {
            var uid = Guid.NewGuid();
            var first = Row(uid);

            Assert.False(first.Equals(Row(Guid.NewGuid())));
            Assert.True(first.Equals(Row(uid)));
            // Rows that are equal must also share a hash code, or hash-based duplicate lookups
            // would miss them.
            Assert.Equal(first.GetHashCode(), Row(uid).GetHashCode());
        }
    }
}
