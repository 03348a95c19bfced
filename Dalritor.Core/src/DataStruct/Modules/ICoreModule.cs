/*
 * Contract a module implements, beyond IModule, to add its own entity creators and custom list
 * views. It receives an IModelEntityFactory, on which it can call RegisterCreator,
 * RegisterNewCreator or RegisterNewEmbeddedCreator. It also receives an ICustomListViewsProvider,
 * on which it can call RegisterCustomListView.
 */
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityCollections;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.Viewers;
using Dalritor.Core.Module;
using Dalritor.Core.DataStruct.Editors;
using Dalritor.Core.DataStruct.Security;
using Dalritor.Core.DataStruct.ListViews.DxEnums;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.DataStruct.StandardEntities.UserProfiles;
using Dalritor.Core.DataStruct.StandardEntities.Repository;
using Dalritor.Core.DataTree.TreeLoaders;

namespace Dalritor.Core.DataStruct.Modules {
    public interface ICoreModule:IModule {
        void RegisterEntityCreators(IModelEntityFactory factory);
        void RegisterCustomListViews(ICustomListViewsProvider listViewsProvider);
    }
}
