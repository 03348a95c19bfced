using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.Common
{
  /// <summary>
  /// Типы границ элемента.
  /// </summary>
  [TypeConverter(typeof(LocalEnumConverter<BorderStyle>))]
  [Identification(typeof(int))]
  public enum BorderStyle : int
  {
    /// <summary>
    /// Сплошной.
    /// </summary>
    [LocalizedDescription("BorderStyleSolid", true)]
    Solid = 0,
    /// <summary>
    /// Штрих.
    /// </summary>
    [LocalizedDescription("BorderStyleStroke", true)]
    Stroke = 1,
  }  
}
