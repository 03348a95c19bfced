/*
 * Identifies one entity type reported as changed.
 */
namespace Dalritor.Core.DataStruct
{
    public class ModelTypeChanges
    {
        public string Name { get; set; }
        public int Id { get; set; }
    }
}
