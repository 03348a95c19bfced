/*
 * Typed shortcut that builds RetrieveOptions for the entity type the model maps to T.
 */
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
  public class RetrieveOptions<T> : RetrieveOptions where T : BaseDalritorModelEntity
  {
    public RetrieveOptions(IModel model) : base(BaseDalritorModelEntity.GetEntityType<T>(model))
    {
    }
  }
}
