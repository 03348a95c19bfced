using System.ComponentModel;
using Dalritor.Core.Common.Attributes;

namespace Dalritor.Common
{
  /// <summary>
  /// Дни недели.
  /// </summary>
  [Identification(typeof(int))]
  public enum DaysOfWeek : int
  {
    /// <summary>
    /// Нет.
    /// </summary>
    [LocalizedDescription("None", true)]
    [Browsable(false)]
    None = 7,
    /// <summary>
    /// Понедельник.
    /// </summary>
    [LocalizedDescription("Monday", true)]
    Monday = 1,
    /// <summary>
    /// Вторник.
    /// </summary>
    [LocalizedDescription("Tuesday", true)]
    Tuesday = 2,
    /// <summary>
    /// Среда.
    /// </summary>
    [LocalizedDescription("Wednesday", true)]
    Wednesday = 3,
    /// <summary>
    /// Четверг.
    /// </summary>
    [LocalizedDescription("Thursday", true)]
    Thursday = 4,
    /// <summary>
    /// Пятница.
    /// </summary>
    [LocalizedDescription("Friday", true)]
    Friday = 5,
    /// <summary>
    /// Суббота.
    /// </summary>
    [LocalizedDescription("Saturday", true)]
    Saturday = 6,
    /// <summary>
    /// Воскресенье.
    /// </summary>
    [LocalizedDescription("Sunday", true)]
    Sunday = 0,
  }
}
