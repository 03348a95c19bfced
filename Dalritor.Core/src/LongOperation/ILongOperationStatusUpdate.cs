/*
 * Progress surface handed to a long operation: a numeric range and position, step and title text,
 * and an indeterminate flag.
 */
namespace Dalritor.Core.LongOperation
{
    public interface ILongOperationStatusUpdate
    {
        void SetRange(int min, int max);

        void SetProgress(int progress);

        string Step { get; set; }

        string Title { get; set; }

        bool Indeterminate { get; set; }
    }
}
