using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using Antlr4.Runtime;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Rendering;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Expression = Dalritor.Core.DataStruct.EntityFilter.Expression;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    /// <summary>
    /// Keeps the expression editor's document and its view model's text in step, parses the text
    /// on each change, hands the errors to the view model and marks them (and the tokens, for their
    /// tooltips) in the text.
    /// </summary>
    public class TextMarkerService : IBackgroundRenderer, IVisualLineTransformer
    {
        private readonly TextDocument _document;
        private readonly IExpressionParsing _expressionParsing;
        private readonly IExpressionValidator _expressionValidator;
        private readonly IDalritorLexerFactory _dalritorLexerFactory;
        private readonly DalritorExpressionEditorViewModel _viewModel;
        private readonly List<TextMarker> _markers = new List<TextMarker>();
        private TextView _textView;
        private bool _updating;

        public TextMarkerService(TextDocument document, IExpressionParsing expressionParsing,
            IExpressionValidator expressionValidator, IDalritorLexerFactory dalritorLexerFactory,
            DalritorExpressionEditorViewModel viewModel)
        {
            _document = document;
            _expressionParsing = expressionParsing;
            _expressionValidator = expressionValidator;
            _dalritorLexerFactory = dalritorLexerFactory;
            _viewModel = viewModel;
            _document.TextChanged += (sender, args) => OnDocumentChanged();
            _viewModel.PropertyChanged += ViewModelOnPropertyChanged;
        }

        public IEnumerable<ITextMarker> Markers => _markers;

        /// <summary>
        /// The markers whose span holds the offset, ends included.
        /// </summary>
        public IEnumerable<ITextMarker> GetMarkersAtOffset(int offset)
        {
            return _markers.Where(marker => marker.StartOffset <= offset && offset <= marker.EndOffset).ToList();
        }

        /// <summary>
        /// The expression of the current text, read in the view model's context and result type;
        /// null while no context is set.
        /// </summary>
        public Expression GetExpression()
        {
            if (_viewModel.Context == null)
            {
                return null;
            }
            return _expressionParsing.Parse(_document.Text, _viewModel.Context, _viewModel.ResultType, _expressionValidator, out _);
        }

        private void ViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != nameof(DalritorExpressionEditorViewModel.ExpressionString) || _updating)
            {
                return;
            }
            var text = _viewModel.ExpressionString ?? string.Empty;
            if (text != _document.Text)
            {
                _document.Text = text;
            }
        }

        private void OnDocumentChanged()
        {
            _updating = true;
            try
            {
                _viewModel.ExpressionString = _document.Text;
            }
            finally
            {
                _updating = false;
            }
            Update();
        }

        /// <summary>
        /// Parses the text and rebuilds the markers: one per token (carrying the token for its
        /// tooltip) and one squiggly line per error.
        /// </summary>
        public void Update()
        {
            _markers.Clear();
            var text = _document.Text;
            var lexer = _dalritorLexerFactory.Create(text);
            for (var token = lexer.NextToken(); token.Type != TokenConstants.Eof; token = lexer.NextToken())
            {
                if (token.Channel == TokenConstants.DefaultChannel && token.StopIndex >= token.StartIndex)
                {
                    _markers.Add(new TextMarker(token.StartIndex, token.StopIndex - token.StartIndex + 1, TextMarkerTypes.None, token));
                }
            }

            var errors = new List<ExpressionError>();
            if (_viewModel.Context != null)
            {
                _expressionParsing.Parse(text, _viewModel.Context, _viewModel.ResultType, errors, _expressionValidator);
            }
            foreach (var error in errors)
            {
                var start = GetOffset(error.Position.Start);
                var end = GetOffset(error.Position.End);
                // An error at one point still gets one character to underline, where there is one.
                var length = end > start ? end - start : (start < _document.TextLength ? 1 : 0);
                _markers.Add(new TextMarker(start, length, TextMarkerTypes.SquigglyUnderline, error.Message));
            }
            _viewModel.SetErrors(errors);
            _textView?.InvalidateLayer(Layer);
        }

        private int GetOffset(Point point)
        {
            if (_document.TextLength == 0 || point.Line < 1)
            {
                return 0;
            }
            return _document.GetOffset(point.Line, point.Char);
        }

        #region IBackgroundRenderer

        public KnownLayer Layer => KnownLayer.Selection;

        /// <summary>
        /// Draws a wavy line under each error.
        /// </summary>
        public void Draw(TextView textView, DrawingContext drawingContext)
        {
            _textView = textView;
            foreach (var marker in _markers.Where(m => (m.MarkerTypes & TextMarkerTypes.SquigglyUnderline) != 0 && m.Length > 0))
            {
                var pen = new Pen(new SolidColorBrush(marker.MarkerColor), 1);
                pen.Freeze();
                foreach (var rect in BackgroundGeometryBuilder.GetRectsForSegment(textView, marker))
                {
                    var start = rect.BottomLeft;
                    var count = System.Math.Max((int)((rect.Right - start.X) / 2.5), 4);
                    var geometry = new StreamGeometry();
                    using (var context = geometry.Open())
                    {
                        context.BeginFigure(start, false, false);
                        for (var i = 0; i < count; i++)
                        {
                            context.LineTo(new System.Windows.Point(start.X + (i + 1) * 2.5, start.Y - (i % 2 == 0 ? 2.5 : 0)), true, false);
                        }
                    }
                    geometry.Freeze();
                    drawingContext.DrawGeometry(Brushes.Transparent, pen, geometry);
                }
            }
        }

        #endregion

        #region IVisualLineTransformer

        /// <summary>
        /// The markers change no colors of the text; errors are only underlined by Draw.
        /// </summary>
        public void Transform(ITextRunConstructionContext context, IList<VisualLineElement> elements)
        {
        }

        #endregion
    }
}
