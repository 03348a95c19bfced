/*
 * StructureMap registry that binds UIObjectInfoProvider and ICustomListViewsProvider to their
 * model-based implementations, each as a single shared instance.
 */
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct.Viewers;
using StructureMap;

namespace Dalritor.Core.DataStruct
{
    public class DataStructRegistry : Registry
    {
        #region Constructors
        public DataStructRegistry()
        {
            For<UIObjectInfoProvider>().Use<ModelUIObjectInfoProvider>().Singleton();
            For<ICustomListViewsProvider>().Use<CustomListViewsProvider>().Singleton();
        }
        #endregion
    }
}
