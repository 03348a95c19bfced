using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// Property paths as import and export read them, over a small in-memory model: an equipment
    /// item with an optional owner.
    /// </summary>
    public class PropertyPathTests
    {
        private readonly EntityType _equipment;
        private readonly EntityType _person;

        public PropertyPathTests()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            var person = new ReferenceModelEntityType("Person");
            model.AddEntityType(person);
            person.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            var equipment = new ReferenceModelEntityType("Equipment");
            model.AddEntityType(equipment);
            equipment.AddProperty("Owner", person, model.GetMaxMemberIdAndIncrement());
            _equipment = equipment;
            _person = person;
        }

        [Fact]
        public void PathThroughAnEmptyReferenceGivesNull()
        {
            // "Owner.Name" of an item that has no owner.
            var path = new PathPropertyInfo(new[]
            {
                new IndexedEntityPropertyInfo(_equipment.GetProperty("Owner"), -1, false),
                new IndexedEntityPropertyInfo(_person.GetProperty("Name"), -1, false)
            });
            var item = new DalritorModelEntityCreator().CreateEntity(_equipment, null);

            Assert.Null(path.GetValue(item));
        }

        [Fact]
        public void UniqueValueOfARecordWithAnEmptyKeyPropertyIsNull()
        {
            // An import column "Owner" matched to existing persons by their Name; one person has
            // no name yet.
            var column = new ImportPropertyInfo(new[] { new IndexedEntityPropertyInfo(_equipment.GetProperty("Owner"), -1, false) },
                false, null, null, null, null);
            var unnamed = new DalritorModelEntityCreator().CreateEntity(_person, null);

            Assert.Null(column.GetUniqueFormulaValue(unnamed, "Name"));
        }
    }
}
