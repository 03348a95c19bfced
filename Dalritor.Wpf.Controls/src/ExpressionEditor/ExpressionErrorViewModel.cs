/*
 * Wraps an ExpressionError for display, passing through its position and message and exposing its
 * level and source as integers.
 */
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.ExpressionEditor
{
    public class ExpressionErrorViewModel
    {
        public ExpressionErrorViewModel(ExpressionError error)
        {
            Model = error;
        }

        public ExpressionError Model { get; }

        /// <summary>
        /// Displays as "level (source)", each part taken from its enum's description.
        /// </summary>
        public string ErrorType => $"{Model.Level.GetDescription()} ({Model.Source.GetDescription()})";

        public Position Position => Model.Position;

        public string Message => Model.Message;

        public int LevelNumber => (int) Model.Level;

        public int SourceNumber => (int) Model.Source;
    }
}
