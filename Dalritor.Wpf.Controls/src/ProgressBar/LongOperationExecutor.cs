/*
 * Runs a long operation while a modal progress dialog is shown, and returns a task that completes
 * once the dialog has been closed. The operation gets a Callback, which passes title, step, range
 * and progress updates into a ProgressBarViewModel on the UI dispatcher. A continuation on the
 * caller's synchronization context closes the form and then passes on the operation's result.
 * _closeFormSync orders that close against the check made before the dialog is shown, so an
 * operation that has already finished never opens the dialog.
 */
using Dalritor.Core.LongOperation;
using Dalritor.Wpf.Controls.Controls;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace Dalritor.Wpf.Controls.ProgressBar
{
    class LongOperationExecutor : ILongOperationExecutor
    {
        private readonly IUIApplicationService _uiApplicationService;

        /// <summary>
        /// Guards CanClose so that setting it and closing the form cannot interleave with the
        /// decision to show the dialog.
        /// </summary>
        private readonly object _closeFormSync = new object();
        public LongOperationExecutor(IUIApplicationService uiApplicationService)
        {
            _uiApplicationService = uiApplicationService;
        }

        public Task<TResult> ExecuteTaskAsync<TResult>(Func<ILongOperationStatusUpdate, TResult> backgroundOperation)
        {
            // Wraps the synchronous delegate in a task started with Task.Factory.StartNew, then
            // hands it to the async overload, which shows and closes the dialog.
            return ExecuteTaskAsync(
                update => Task.Factory.StartNew(() => backgroundOperation(update))
            );
        }

        public Task<TResult> ExecuteTaskAsync<TResult>(Func<ILongOperationStatusUpdate, Task<TResult>> asyncBackgroundOperation)
        {
            if (asyncBackgroundOperation == null)
            {
                throw new ArgumentNullException("asyncBackgroundOperation");
            }


            var viewModel = new ProgressBarViewModel();
            var view = new ProgressBarForm {DataContext = viewModel};

            // Application.Current.Dispatcher is the thread that owns the view model, so updates
            // from any thread are applied there.
            var callback = new Callback(Application.Current.Dispatcher, viewModel);
            // The continuation is scheduled with TaskScheduler.FromCurrentSynchronizationContext,
            // which needs a synchronization context on the calling thread. Call this method from
            // the UI thread so that closing the form happens there.
            var task = asyncBackgroundOperation(callback)
                .ContinueWith(
                    result =>
                    {
                        lock (_closeFormSync)
                        {
                            // CanClose is set before Close, because the form's Closing handler
                            // cancels any close while CanClose is false.
                            view.CanClose = true;
                            view.Close();
                        }
                        // Reading Result passes the value on, and if the operation faulted it
                        // rethrows the failure wrapped in an AggregateException.
                        return result.Result;
                    },
                    TaskScheduler.FromCurrentSynchronizationContext()
                );

            lock (_closeFormSync)
            {
                // If the continuation has already run, CanClose is true and the dialog is skipped.
                // Otherwise the returned task completes only after the dialog has been closed.
                if (!view.CanClose)
                {
                    _uiApplicationService.ShowWpfDialog(view);
                }
            }
            return task;
        }

        /// <summary>
        /// Implements the status-update interface for the running operation. Calls made on the
        /// dispatcher thread write to the view model at once. Calls from any other thread are
        /// queued with BeginInvoke, in order, and the caller does not wait for them.
        /// </summary>
        internal  class Callback : ILongOperationStatusUpdate
        {
            private readonly Dispatcher _dispatcher;
            private readonly ProgressBarViewModel _viewModel;

            public Callback(Dispatcher dispatcher, ProgressBarViewModel viewModel)
            {
                if (dispatcher == null)
                {
                    throw new ArgumentNullException("dispatcher");
                }
                if (viewModel == null)
                {
                    throw new ArgumentNullException("viewModel");
                }

                _dispatcher = dispatcher;
                _viewModel = viewModel;
            }

            /// <summary>
            /// The getter reads the view model directly, so just after a set from a background
            /// thread it can still return the old value.
            /// </summary>
            public bool Indeterminate
            {
                get { return _viewModel.Indeterminate; }
                set
                {
                    if (_dispatcher.CheckAccess())
                    {
                        SetProgressStyleSync(value);
                    }
                    else
                    {
                        _dispatcher.BeginInvoke((Action) (() => SetProgressStyleSync(value)));
                    }
                }
            }

            public void SetRange(int min, int max)
            {
                if (_dispatcher.CheckAccess())
                {
                    SetRangeSync(min, max);
                }
                else
                {
                    _dispatcher.BeginInvoke((Action) (() => SetRangeSync(min, max)));
                }
            }

            public void SetProgress(int progress)
            {
                if (_dispatcher.CheckAccess())
                {
                    SetProgressSync(progress);
                }
                else
                {
                    _dispatcher.BeginInvoke((Action) (() => SetProgressSync(progress)));
                }
            }

            public string Step
            {
                get { return _viewModel.Step; }
                set
                {
                    if (_dispatcher.CheckAccess())
                    {
                        SetStepSync(value);
                    }
                    else
                    {
                        _dispatcher.BeginInvoke((Action) (() => SetStepSync(value)));
                    }
                }
            }

            public string Title
            {
                get { return _viewModel.Title; }
                set
                {
                    if (_dispatcher.CheckAccess())
                    {
                        SetTitleSync(value);
                    }
                    else
                    {
                        _dispatcher.BeginInvoke((Action) (() => SetTitleSync(value)));
                    }
                }
            }

            private void SetProgressStyleSync(bool indeterminate)
            {
                _viewModel.Indeterminate = indeterminate;
            }

            /// <summary>
            /// Sets Min before Max, and both changes raise ProgressText in between.
            /// </summary>
            public void SetRangeSync(int min, int max)
            {
                _viewModel.Min = min;
                _viewModel.Max = max;
            }

            public void SetProgressSync(int progress)
            {
                _viewModel.Progress = progress;
            }

            public void SetStepSync(string message)
            {
                _viewModel.Step = message;
            }

            public void SetTitleSync(string title)
            {
                _viewModel.Title = title;
            }
        }
    }
}
