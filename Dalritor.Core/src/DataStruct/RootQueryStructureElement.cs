/*
 * A type query-structure element that serves as the root and also carries a display name for the
 * root table.
 */
namespace Dalritor.Core.DataStruct
{
  public class RootQueryStructureElement : TypeQueryStructureElement
  {
    public string RootTableDisplayName { get; set; }

    public RootQueryStructureElement(EntityType type) : base(type)
    {
        
    }
  }
}
