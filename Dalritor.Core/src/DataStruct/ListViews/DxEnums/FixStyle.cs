/*
 * Column fixing choices; an unset field holds None, which is value 0.
 */
namespace Dalritor.Core.DataStruct.ListViews.DxEnums {
    public enum FixStyle {
        None,
        Left,
        Right
    }
}
