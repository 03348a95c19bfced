/*
 * Bindable state for the progress dialog: title, step texts, determinate or indeterminate mode,
 * and the range and position of the progress. Each setter that affects the counter also raises
 * ProgressText, so the computed text refreshes.
 */
using System;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ProgressBar
{
    public class ProgressBarViewModel : ViewModelBase
    {
        private bool _indeterminate;
        private double _min;
        /// <summary>
        /// With the defaults, the range is 0 to 1, and ProgressText shows "0 / 1" until SetRange is
        /// called.
        /// </summary>
        private double _max = 1;
        private double _progress;
        private string _step;
        private string _subStep;
        private string _title;

        public bool Indeterminate
        {
            get { return _indeterminate; }
            set { SetPropertyValue(ref _indeterminate, value, "Indeterminate", "ProgressText"); }
        }

        public double Min
        {
            get { return _min; }
            set { SetPropertyValue(ref _min, value, "Min", "ProgressText"); }
        }

        public double Max
        {
            get { return _max; }
            set { SetPropertyValue(ref _max, value, "Max", "ProgressText"); }
        }

        public double Progress
        {
            get { return _progress; }
            set { SetPropertyValue(ref _progress, value, "Progress", "ProgressText"); }
        }

        public string Step
        {
            get { return _step; }
            set { SetPropertyValue(ref _step, value, "Step"); }
        }

        public string SubStep
        {
            get { return _subStep; }
            set { SetPropertyValue(ref _subStep, value, "SubStep"); }
        }

        public string Title
        {
            get { return _title; }
            set { SetPropertyValue(ref _title, value, "Title"); }
        }

        /// <summary>
        /// Shows progress relative to Min, with both values truncated to int. For example, Min 10,
        /// Max 110 and Progress 35.7 give "25 / 100". In indeterminate mode it returns null.
        /// </summary>
        public string ProgressText => !Indeterminate ? String.Format("{0} / {1}", (int)(Progress-Min), (int)(Max-Min)) : null;
    }
}
