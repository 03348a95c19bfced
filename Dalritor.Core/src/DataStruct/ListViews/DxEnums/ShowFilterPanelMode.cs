/*
 * Filter panel visibility modes; Default is value 0, the value of an unset field.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum ShowFilterPanelMode {
        Default,
        ShowAlways,
        Never
    }
}
