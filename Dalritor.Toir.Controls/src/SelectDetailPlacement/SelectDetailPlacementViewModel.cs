/*
 * Holds the candidate installation places for a detail and the place the user picks, along with a
 * title and an installation date for the dialog. The selection can be set as a row wrapper or as
 * the underlying place. Both paths go through the wrapper setter, which keeps HasResult equal to
 * whether anything is selected and notifies both selection properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Toir.Entities.Logic;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.SelectDetailPlacement
{
    internal class SelectDetailPlacementViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed at construction and only reported back through ShowOccupiedPlaces. The places
        /// passed in are wrapped here without filtering.
        /// </summary>
        private readonly bool _showOccupiedPlaces;

        private readonly ObservableCollection<DetailPlacementViewModel> _availablePlaces;

        private bool _hasResult;
        private DetailPlacementViewModel _selectedDetailPlacementViewModel;

        public SelectDetailPlacementViewModel(IEnumerable<PlaceForDetail> availablePlaces, bool showOccupiedPlaces)
        {
            _showOccupiedPlaces = showOccupiedPlaces;
            _availablePlaces = new ObservableCollection<DetailPlacementViewModel>(availablePlaces.Select(a => new DetailPlacementViewModel(a)));
        }

        /// <summary>возможные места для установки</summary>
        public ObservableCollection<DetailPlacementViewModel> AvailablePlaces
        {
            get { return _availablePlaces; }
        }

        /// <summary>Запрашивалось ли отображение занятых мест</summary>
        public bool ShowOccupiedPlaces
        {
            get { return _showOccupiedPlaces; }
        }

        public DetailPlacementViewModel SelectedDetailPlacementViewModel
        {
            get { return _selectedDetailPlacementViewModel; }
            set
            {
                // Leaving early on the same value avoids raising notifications when the selection
                // has not changed.
                if (_selectedDetailPlacementViewModel == value)
                    return;

                _selectedDetailPlacementViewModel = value;
                HasResult = _selectedDetailPlacementViewModel != null;
                OnPropertyChanged("SelectedDetailPlacementViewModel");
                OnPropertyChanged("SelectedDetailPlacement");
            }
        }

        public PlaceForDetail SelectedDetailPlacement
        {
            get { return SelectedDetailPlacementViewModel == null ? null : SelectedDetailPlacementViewModel.Model; }
            set
            {
                // The lookup compares each row's Model with ==. A place that is not among
                // AvailablePlaces leaves nothing selected and HasResult false.
                SelectedDetailPlacementViewModel = value == null ? null : AvailablePlaces.FirstOrDefault(m => m.Model == value);
            }
        }

        /// <summary>
        /// Title and InstallationDateTime are plain auto-properties that raise no change
        /// notification, so a value changed after binding is not announced to the view.
        /// </summary>
        public string Title { get; set; }

        public DateTime InstallationDateTime { get; set; }

        public bool HasResult
        {
            get { return _hasResult; }
            set { SetPropertyValue(ref _hasResult, value, "HasResult"); }
        }
    }
}
