/*
 * Builds the row view models for a validation result list from the given results, together with
 * the deepest group chain length and optional header text.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.Wpf.Controls.Validation
{
    public class ValidationResultViewModel
    {
        public ValidationResultViewModel(IEnumerable<ValidationModelResult> validations, IUIApplicationService uiService)
        {
            UIService = uiService;
            ItemsSource = new ObservableCollection<ValidationResultItemViewModel>(validations.Select(v => new ValidationResultItemViewModel(v)));
            // Max over an empty sequence of ints throws InvalidOperationException, so at least one
            // validation is required; chains of 1 and 3 groups give 3.
            MaxGroupsLength = ItemsSource.Max(vr => vr.Groups.Length);
        }

        public ObservableCollection<ValidationResultItemViewModel> ItemsSource { get; }

        public string Text { get; set; }

        public bool ShowText => !Text.IsNullOrEmpty();
        public int MaxGroupsLength { get; }

        public IUIApplicationService UIService { get; }
    }
}
