// Stand-in for ICSharpCode.AvalonEdit.Rendering.BackgroundGeometryBuilder (AvalonEdit, not served here):
// builds the outline of stretches of text from the rectangles they cover on the text view, one
// figure per CloseFigure. The stand-in text view lays out no lines, so a stretch covers no
// rectangle and the geometry stays empty (null).
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit.Rendering
{
    public class BackgroundGeometryBuilder
    {
        private readonly List<List<Rect>> _figures = new List<List<Rect>>();
        private List<Rect> _currentFigure = new List<Rect>();

        /// <summary>The radius of the corners of each rectangle.</summary>
        public double CornerRadius { get; set; }

        /// <summary>The rectangles that a stretch of text covers on the view: none, as the stand-in view lays out no lines.</summary>
        public static IEnumerable<Rect> GetRectsForSegment(TextView textView, ISegment segment, bool extendToFullWidthAtLineEnd = false)
        {
            return Enumerable.Empty<Rect>();
        }

        public void AddSegment(TextView textView, ISegment segment)
        {
            _currentFigure.AddRange(GetRectsForSegment(textView, segment));
        }

        /// <summary>Ends the current figure; what is added next starts a new one.</summary>
        public void CloseFigure()
        {
            if (_currentFigure.Count == 0)
                return;
            _figures.Add(_currentFigure);
            _currentFigure = new List<Rect>();
        }

        /// <summary>The rectangles of every figure with rounded corners, or null when there are none.</summary>
        public Geometry CreateGeometry()
        {
            CloseFigure();
            if (_figures.Count == 0)
                return null;
            var group = new GeometryGroup();
            foreach (Rect rect in _figures.SelectMany(figure => figure))
                group.Children.Add(new RectangleGeometry(rect, CornerRadius, CornerRadius));
            return group;
        }
    }
}
