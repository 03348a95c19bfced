/*
 * Kinds of catalog tree node; Entity is value 0, the unset value.
 */
namespace Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader {
    public enum CatalogTreeNodeType {
        Entity,
        Catalog,
        FictiveSubCatalog,
        Root
    }
}
