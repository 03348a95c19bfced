/*
 * Checks that a view model with an empty selection and empty additional-tags text returns no tags.
 */
using System.Collections.Generic;
using Dalritor.Wpf.Controls.TagsSelector;
using Xunit;

namespace Dalritor.Tests.WpfControls
{
    public class TagsSelectorViewModelTests
    {
        [Fact]
        public void ClearedAdditionalTags_AndNoSelection_GiveNoTags()
        {
            var vm = new TagsSelectorViewModel { Selection = new List<object>(), AdditionalTags = string.Empty };

            Assert.Empty(vm.GetAllTags());
        }
    }
}
