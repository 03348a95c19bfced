/*
 * Checks how property paths and import columns read values through references and arrays of an
 * in-memory model. The constructor builds String and array value types, a Person type with a Name,
 * and an Equipment type with an Owner reference to Person and a Users array whose elements are
 * Person. Each test then walks a path over a newly created equipment or person and expects null,
 * not a created element or an exception.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Core.DataStruct.Helpers;
using Moq;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// Property paths as import and export read them, over a small in-memory model: an equipment
    /// item with an optional owner.
    /// </summary>
    public class PropertyPathTests
    {
        /// <summary>
        /// Kept so that each test can look up, by name, the properties that its path steps wrap.
        /// </summary>
        private readonly EntityType _equipment;
        private readonly EntityType _person;

        public PropertyPathTests()
        {
            var model = new Model(null, null, null);
            model.AddEntityType(new ValueEntityType(model, typeof(string).Name, typeof(string)));
            model.AddEntityType(new ValueEntityType(model, ValueEntityType.ARRAY_TYPE, typeof(IArrayType<>)));
            var person = new ReferenceModelEntityType("Person");
            model.AddEntityType(person);
            person.AddProperty("Name", model.GetEntityType(typeof(string).Name), model.GetMaxMemberIdAndIncrement());
            var equipment = new ReferenceModelEntityType("Equipment");
            model.AddEntityType(equipment);
            equipment.AddProperty("Owner", person, model.GetMaxMemberIdAndIncrement());
            // The element type is named as the string "Person", matching the type added above, so
            // Users holds persons.
            equipment.AddProperty("Users", model.GetEntityType(ValueEntityType.ARRAY_TYPE), model.GetMaxMemberIdAndIncrement()).SetArrayElementType("Person");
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
            // The item is created with no manager and nothing assigned, so its Owner is empty when
            // the first path step reads it.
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

            // Asks for the unnamed person's Name as the unique value; with that key property
            // empty, the expected answer is null, not an empty string.
            Assert.Null(column.GetUniqueFormulaValue(unnamed, "Name"));
        }

        [Fact]
        public void ReadingAPathWithoutAddingLeavesTheArrayAsItIs()
        {
            // "Users (1).Name" of an item with no users yet, read as a plain read.
            var path = new PathPropertyInfo(new[]
            {
                new IndexedEntityPropertyInfo(_equipment.GetProperty("Users"), 0, true),
                new IndexedEntityPropertyInfo(_person.GetProperty("Name"), -1, true)
            });
            // The mocked manager returns real entities when asked to create one, so a read that
            // added an element would succeed and would show up in the array's count.
            var manager = new Mock<IEntityManager>();
            manager.Setup(m => m.CreateEntity(It.IsAny<EntityType>(), null)).Returns((EntityType type, Action<IEntity> init) => new DalritorModelEntityCreator().CreateEntity(type, manager.Object));
            var item = new DalritorModelEntityCreator().CreateEntity(_equipment, manager.Object);
            // Users is attached empty before the read, so index 0 in the path's first step points
            // past its end.
            var users = new ArrayType(_equipment.GetProperty("Users"), item);
            item[_equipment.GetProperty("Users")] = users;

            // With false passed, the read is expected to give null and to leave Users with zero
            // elements.
            Assert.Null(path.GetValue(item, false));
            Assert.Equal(0, users.Count);
        }
    }
}
