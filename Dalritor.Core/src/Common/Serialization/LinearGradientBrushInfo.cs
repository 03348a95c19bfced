/*
 * Turns a WPF LinearGradientBrush into plain settable values and back. The brush constructor
 * copies the start and end points, mapping mode, spread method and every stop, storing each stop
 * color as an int through ColorHelper. Deserialize builds a new brush from these values. The
 * parameterless constructor starts with an empty stop array for a serializer to fill.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using Dalritor.Core.Helpers;

namespace Dalritor.Core.Common.Serialization
{
    /// <summary>
    /// Сохраняемое (XML) описание линейной градиентной кисти
    /// </summary>
    [Serializable]
    public class LinearGradientBrushInfo
    {
        public LinearGradientBrushInfo()
        {
            GradientStops = new GradientStopInfo[0];
        }

        public LinearGradientBrushInfo(LinearGradientBrush brush)
        {
            // Points are split into separate X and Y numbers, so each is a simple property.
            StartX = brush.StartPoint.X;
            StartY = brush.StartPoint.Y;
            EndX = brush.EndPoint.X;
            EndY = brush.EndPoint.Y;
            MappingMode = brush.MappingMode;
            SpreadMethod = brush.SpreadMethod;
            GradientStops = brush.GradientStops.Select(stop => new GradientStopInfo { Color = ColorHelper.ConvertToInt32(stop.Color), Offset = stop.Offset }).ToArray();
        }

        public double StartX { get; set; }

        public double StartY { get; set; }

        public double EndX { get; set; }

        public double EndY { get; set; }

        public BrushMappingMode MappingMode { get; set; }

        public GradientSpreadMethod SpreadMethod { get; set; }

        public GradientStopInfo[] GradientStops { get; set; }

        /// <summary>
        /// Восстанавливает кисть
        /// </summary>
        public LinearGradientBrush Deserialize()
        {
            // A null stop array is treated as empty, which gives a brush with no stops. Colors go
            // back through ColorHelper's reverse conversion.
            var stops = new GradientStopCollection((GradientStops ?? new GradientStopInfo[0]).Select(stop => new GradientStop(ColorHelper.ConvertFromInt32(stop.Color), stop.Offset)));
            return new LinearGradientBrush(stops, new Point(StartX, StartY), new Point(EndX, EndY))
            {
                MappingMode = MappingMode,
                SpreadMethod = SpreadMethod
            };
        }
    }
}
