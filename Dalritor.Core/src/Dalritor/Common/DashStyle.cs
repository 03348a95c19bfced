using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.Common
{
  /// <summary>
  /// Типы линий.
  /// </summary>
  [TypeConverter(typeof(LocalEnumConverter<DashStyle>))]
  [Identification(typeof(int))]
  public enum DashStyle : int
  {
    /// <summary>
    /// Пользовательский.
    /// </summary>
    [LocalizedDescription("DashStyleCustom", true)]
    Custom = 0,
    /// <summary>
    /// Штрих.
    /// </summary>
    [LocalizedDescription("DashStyleDash", true)]
    Dash = 1,
    /// <summary>
    /// Штрих-пунктир.
    /// </summary>
    [LocalizedDescription("DashStyleDashDot", true)]
    DashDot = 2,
    /// <summary>
    /// Штрих-пунктир-пунктир.
    /// </summary>
    [LocalizedDescription("DashStyleDashDotDot", true)]
    DashDotDot = 3,
    /// <summary>
    /// Пунктир.
    /// </summary>
    [LocalizedDescription("DashStyleDot", true)]
    Dot = 4,
    /// <summary>
    /// Сплошная.
    /// </summary>
    [LocalizedDescription("DashStyleSolid", true)]
    Solid = 5,
  }  
}
