using System;
using Dalritor.Core.LongOperation;

namespace Dalritor.Core.Common.ConsoleCommand
{
    /// <summary>
    /// Shows the state of a long operation run by a console command on the console.
    /// </summary>
    public class ConsoleLongOperationStatusUpdate : ILongOperationStatusUpdate
    {
        private int _min;
        private int _max;
        private string _step;
        private string _title;

        public void SetRange(int min, int max)
        {
            _min = min;
            _max = max;
        }

        /// <summary>
        /// Writes the progress as a percentage of the range; nothing without a range or in indeterminate mode.
        /// </summary>
        public void SetProgress(int progress)
        {
            if (Indeterminate || _max <= _min)
                return;

            Console.WriteLine("{0}%", (progress - _min) * 100 / (_max - _min));
        }

        public string Step
        {
            get { return _step; }
            set
            {
                _step = value;
                Console.WriteLine(value);
            }
        }

        public string Title
        {
            get { return _title; }
            set
            {
                _title = value;
                Console.WriteLine(value);
            }
        }

        public bool Indeterminate { get; set; }
    }
}
