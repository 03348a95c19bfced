/*
 * Entity array for reports whose current entities are marked loaded on first read without any
 * fetch here, returning the edited list when one exists and otherwise the stored entities.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.ExpressReport
{
  public class ReportArrayType : ArrayType<IEntity>
  {
    public ReportArrayType(IRuntimePropertyInfo ownerProperty)
      : base(ownerProperty, null)
    {
    }

    public ReportArrayType(IRuntimePropertyInfo ownerProperty, FakeReportEntity entity)
      : base(ownerProperty, entity)
    {
    }

    protected override List<IEntity> CurrentEntities
    {
      get
      {
        // Flags the array loaded without fetching anything, unless a load is already running.
        if (!this.IsLoaded && !this.Loading)
          this.IsLoaded = true;
        return this.EditingEntities ?? this.Entities;
      }
    }
  }
}
