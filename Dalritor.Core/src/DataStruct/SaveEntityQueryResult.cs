using System.Collections.Generic;
using Dalritor.Core.DataStruct.Activities;
using Dalritor.Core.QueryBuilder.Data;

namespace Dalritor.Core.DataStruct
{
  /// <summary>
  /// Result of building save queries: the primary SQL statements, plus collection entities that are
  /// handled after their parent.
  /// </summary>
  public class SaveEntityQueryResult
  {
    public List<SqlQueryBase> PrimaryQueries { get; set; }
    /// <summary>
    /// Сущности коллекций, хранящихся в БД для обработки после обработки родительской
    /// </summary>
    public Dictionary<IEntity, EntityManagerActivityType> ArrayEntities { get; set; }

    /// <summary>
    /// Both collections start empty, never null.
    /// </summary>
    public SaveEntityQueryResult()
    {
      this.PrimaryQueries = new List<SqlQueryBase>();
      this.ArrayEntities = new Dictionary<IEntity, EntityManagerActivityType>();
    }
  }
}
