using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Meta;

namespace Dalritor.Core.DataStruct.Activities.Validation
{
  public class ValidationContext
  {
    /// <summary>
    /// Defaults to Medium importance and an empty ScanOnlyProperties list, which means scan all
    /// properties.
    /// </summary>
    public ValidationContext()
    {
      Importance = ValidationRuleImportance.Medium;
      ScanOnlyProperties = Enumerable.Empty<IRuntimePropertyInfo>();
    }

    public ValidationContext(bool deepScan = false, string ownerPropertyCaption = null)
      : this()
    {
      DeepScan = deepScan;
      // A null caption is stored as an empty string, so callers can test it with IsNullOrEmpty.
      OwnerPropertyCaption = ownerPropertyCaption ?? string.Empty;
    }

    /// <summary>
    ///   Сканировать все вложенные объекты
    /// </summary>
    public bool DeepScan { get; set; }
    /// <summary>
    ///   Сканировать вычисляемые свойства без метода отображения
    /// </summary>
    public bool ScanInvisibleCalculatingProperties { get; set; }
    /// <summary>
    ///   Результат использовать для отображения
    /// </summary>
    public ValidationRuleImportance Importance { get; set; }
    /// <summary>
    ///   Сканировать системные свойства
    /// </summary>
    public bool ScanSystemProperties { get; set; }
    /// <summary>
    ///   Названия свойств, сформированные рекурсивными сканированиями
    /// </summary>
    public string OwnerPropertyCaption { get; set; }
    /// <summary>
    ///   Сканировать только переденные свойства (если не нуля или пустое)
    /// </summary>
    public IEnumerable<IRuntimePropertyInfo> ScanOnlyProperties { get; set; }
  }
}
