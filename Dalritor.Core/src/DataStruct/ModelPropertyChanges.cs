/*
 * Identifies one changed property and its declaring type.
 */
namespace Dalritor.Core.DataStruct
{
    public class ModelPropertyChanges
    {
        public string Name { get; set; }
        public int Id { get; set; }
        public int TypeId { get; set; }
    }
}
