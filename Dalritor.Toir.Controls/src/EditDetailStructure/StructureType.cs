/*
 * Names three structure layouts: tree, folders and flat.
 */
namespace Dalritor.Toir.Controls.EditDetailStructure
{
    internal enum StructureType
    {
        Tree,
        Folders,
        Flat
    }
}
