using System.ComponentModel;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Converters;

namespace Dalritor.Common
{
  /// <summary>
  /// Типы заливки.
  /// </summary>
  [TypeConverter(typeof(LocalEnumConverter<FillStyle>))]
  [Identification(typeof(int))]
  public enum FillStyle : int
  {
    /// <summary>
    /// Сплошная.
    /// </summary>
    [LocalizedDescription("FillStyleSolid", true)]
    Solid = 0,
    /// <summary>
    /// Вертикальная штриховка.
    /// </summary>
    [LocalizedDescription("FillStyleVerticalStroke", true)]
    VerticalStroke = 1,
    /// <summary>
    /// Горизонтальная штриховка.
    /// </summary>
    [LocalizedDescription("FillStyleHorisontalStroke", true)]
    HorisontalStroke = 2,
    /// <summary>
    /// Штриховка под углом в 45 градусов.
    /// </summary>
    [LocalizedDescription("FillStyleRight45AngleStroke", true)]
    Right45AngleStroke = 3,
    /// <summary>
    /// Штриховка под углом в 135 градусов.
    /// </summary>
    [LocalizedDescription("FillStyleLeft45AngleStroke", true)]
    Left45AngleStroke = 4,
  }
}
