/*
 * Text span from a start Point to an end Point; ToString prints both.
 */
namespace Dalritor.Core.DataStruct.EntityFilter
{
    public struct Position
    {
        public Point Start { get; set; }

        public Point End { get; set; }

        public override string ToString()
        {
            return $"Начало:{Start}, Конец:{End}";
        }
    }
}
