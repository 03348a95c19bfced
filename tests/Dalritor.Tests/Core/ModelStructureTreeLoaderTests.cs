/*
 * Checks that the model structure tree, opened at its dictionary node, lists only the user
 * dictionary types. A loader over an in-memory model of four types is asked for that node's
 * children, and the expected result leaves out both system-only roots and Pump, which derives from
 * Object rather than from RootDictionary.
 */
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataTree.TreeLoaders;
using Xunit;

namespace Dalritor.Tests.Core
{
    public class ModelStructureTreeLoaderTests
    {
        [Fact]
        public void DictionaryNodeListsTheDictionaryTypes()
        {
            // Object and RootDictionary are system roots; Color is a dictionary, Pump a catalog type.
            var model = new Model(null, null, null);
            var root = new ReferenceModelEntityType("Object");
            var rootDictionary = new ReferenceModelEntityType("RootDictionary") { BaseEntityType = root };
            var color = new ReferenceModelEntityType("Color") { BaseEntityType = rootDictionary };
            model.AddEntityType(root);
            model.AddEntityType(rootDictionary);
            model.AddEntityType(color);
            model.AddEntityType(new ReferenceModelEntityType("Pump") { BaseEntityType = root });
            // Only Object and RootDictionary are marked system-only; Color stays unmarked, which
            // is why exactly one child is expected.
            SystemOnlyMetaProperty.SetIsSystemOnly(root, true);
            SystemOnlyMetaProperty.SetIsSystemOnly(rootDictionary, true);
            var loader = new ModelStructureTreeLoader(EntityTypes.Dictionary, false, null, new ModelOnlyDataStructService(model));

            var children = loader.GetChildren(new CustomTreeNode(null, new ModelStructureNode(EntityTypes.Dictionary)));

            Assert.Equal(new object[] { color }, children.ToArray());
        }
    }
}
