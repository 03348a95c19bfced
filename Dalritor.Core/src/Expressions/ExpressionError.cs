/*
 * Carries one immutable diagnostic from expression processing: where it came from, its position,
 * its text and its severity, which is Error unless the caller passes another level.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.Expressions
{
    public class ExpressionError
    {
        public ExpressionError(ExpressionErrorSource source, string message, Position position,
            ValidationResultLevel level = ValidationResultLevel.Error)
        {
            Source = source;
            Message = message;
            Level = level;
            Position = position;
        }
        public ExpressionErrorSource Source { get; }
        public Position Position { get; }
        public string Message { get; }
        public ValidationResultLevel Level { get; }

        public override string ToString()
        {
            // GetDescription on the source value supplies the leading label, and the position's
            // own string form follows it before the message.
            return $"{Source.GetDescription()} {Position} - {Message}";
        }
    }
}
