using System;

namespace Dalritor.Core.Common.Serialization
{
    /// <summary>
    /// Точка градиента: цвет (ARGB) и смещение
    /// </summary>
    [Serializable]
    public class GradientStopInfo
    {
        public int Color { get; set; }

        public double Offset { get; set; }
    }
}
