using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Xunit;

namespace Dalritor.Tests.Core
{
    /// <summary>
    /// The sort order string of an entity type ("Field-Direction;Field..."), as GetSortRules reads it
    /// for lists and for the order saved on a type.
    /// </summary>
    public class EntitySortRulesTests
    {
        [Fact]
        public void FieldWithoutDirectionKeepsTheRulesThatFollowIt()
        {
            var model = new Model(null, null, null);
            var text = new ValueEntityType(model, "String", typeof(string));
            model.AddEntityType(text);
            var equipment = new ReferenceModelEntityType("Equipment");
            model.AddEntityType(equipment);
            equipment.AddProperty("Code", text, model.GetMaxMemberIdAndIncrement());
            equipment.AddProperty("Name", text, model.GetMaxMemberIdAndIncrement());

            var rules = EntitySortUtils.GetSortRules(equipment, "Code;Name-Desc").ToList();

            Assert.Equal(new[] { "Code", "Name" }, rules.Select(rule => rule.Key.Path));
            Assert.Equal(SortDirection.Ascending, rules[0].Value);
            Assert.Equal(SortDirection.Descending, rules[1].Value);
        }
    }
}
