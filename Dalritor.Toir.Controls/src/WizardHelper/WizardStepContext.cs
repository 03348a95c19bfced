using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.WizardHelper
{
    /// <summary>
    /// One step of a wizard: its page and the page's view model. A step whose view model depends on
    /// the choices made on earlier steps gets a getter instead, which builds the view model from
    /// the wizard's context each time the step is entered.
    /// </summary>
    public class WizardStepContext
    {
        /// <summary>
        /// Builds the view model of a step from the wizard's context.
        /// </summary>
        public delegate void ViewModelGetter(object context, out ViewModelBase viewModel);

        private readonly ViewModelGetter _viewModelGetter;

        public WizardStepContext(WizardPageForm page, ViewModelBase viewModel, ViewModelGetter viewModelGetter)
        {
            Page = page;
            ViewModel = viewModel;
            _viewModelGetter = viewModelGetter;
        }

        public WizardPageForm Page { get; }

        public ViewModelBase ViewModel { get; private set; }

        /// <summary>
        /// The view model for entering the step: rebuilt through the getter when the step has one,
        /// otherwise the one given at construction.
        /// </summary>
        public ViewModelBase GetViewModel(object context)
        {
            if (_viewModelGetter != null)
            {
                _viewModelGetter(context, out var viewModel);
                ViewModel = viewModel;
            }

            return ViewModel;
        }
    }
}
