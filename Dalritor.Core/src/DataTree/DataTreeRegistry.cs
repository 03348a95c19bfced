/*
 * Registers the data tree services with StructureMap: one shared user profile manager, the catalog
 * tree loader under the name "Primary", and the preview catalog loader resolved as its own
 * concrete type.
 */
using StructureMap;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataTree.TreeLoaders;
using Dalritor.Core.DataTree.TreeLoaders.CatalogTreeLoader;

namespace Dalritor.Core.DataTree
{
    public class DataTreeRegistry : Registry
    {
        public DataTreeRegistry()
        {
            For<IUserProfileManager>().Use<UserProfileManager>().Singleton();
            For<ICatalogTreeLoader>().Use<CatalogTreeLoader>().Named("Primary");
            For<PreviewCatalogTreeLoader>().Use<PreviewCatalogTreeLoader>();

        }
    }
}
