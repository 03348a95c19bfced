/*
 * Holds only the name of a changed meta property.
 */
namespace Dalritor.Core.DataStruct
{
    public class MetaPropertyChanges
    {
        public string Name { get; set; }
    }
}
