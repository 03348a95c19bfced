/*
 * Flag set of entity kinds; Both is 0x3 and All is 0xF, so Catalog | SimpleTypes gives 0x5, and
 * HasFlag(None) is true for any value.
 */
using System;
using System.Runtime.CompilerServices;

namespace Dalritor.Core.DataTree.TreeLoaders {
    [Flags]
    public enum EntityTypes {
        None = 0x0,
        Catalog = 0x1,
        Dictionary = 0x2,
        Both = Catalog | Dictionary,
        SimpleTypes = 0x4,
        CustomEntityTypes = 0x8,
        All = Catalog | Dictionary | SimpleTypes | CustomEntityTypes
    }
}
