/*
 * A custom list view has a name and says, per EntityType, whether it applies; the provider
 * registers views and finds them by type, as a list, or by name.
 */
using System.Collections.Generic;


namespace Dalritor.Core.DataStruct.Viewers {
    public interface ICustomListViewInfo {
        string Name { get;}
        bool CanApplyToEntityType(EntityType type);
    }

    public interface ICustomListViewsProvider {
        List<ICustomListViewInfo> GetCustomListViewForType(EntityType type);
        ICustomListViewInfo GetCustomListViewEntityTypes(string name);
        void RegisterCustomListView(ICustomListViewInfo viewInfo);
        
    }
}
