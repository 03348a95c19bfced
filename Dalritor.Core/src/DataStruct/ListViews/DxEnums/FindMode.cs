/*
 * Two find modes; an unset field holds Always, which is value 0.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum FindMode {
        Always,
        FindClick
    }
}
