/*
 * A wizard page view model that lets the user move objects between an included list and two
 * excluded lists, one for Aircraft and one for BazovoeOsnovnoeIzdelieVS. It keeps the shared
 * Parameters2Model in step with those lists. The constructor fills the lists from the model,
 * splitting the excluded objects by type. Each list's CollectionChanged handler then rewrites the
 * model's matching collection, so the move commands only edit the lists and the model follows. The
 * Selected* collections drive whether the single-item move commands can run. AircraftsAreVisible
 * picks which excluded list the rightward moves draw from, and CanMoveForward is re-announced
 * after every move.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Controls.InteractivePlans.SchedulerWizardPage;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InteractivePlans.BaseRealToirObjectsSelect {
  
  internal class BaseRealToirObjectsSelect2ViewModel : SchedulerWizardPageViewModel {
    /// <summary>
    /// Holds the current selection in the included list; every change to it re-evaluates
    /// MoveLeftCommand.
    /// </summary>
    public ObservableCollection<BaseRealToirObjectViewModel<BaseRealToirObject>> SelectedIncludedBaseRealToirObjects { get; } 
      = new ObservableCollection<BaseRealToirObjectViewModel<BaseRealToirObject>>();
    /// <summary>
    /// These two selections both feed MoveRightCommand's CanExecute through one shared handler.
    /// </summary>
    public ObservableCollection<BaseRealToirObjectViewModel<Aircraft>> SelectedExcludedAircrafts { get; } 
      = new ObservableCollection<BaseRealToirObjectViewModel<Aircraft>>();
    public ObservableCollection<BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>> SelectedExcludedAgregates { get; } 
      = new ObservableCollection<BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>>();

    /// <summary>
    /// The lists below are the working copy, and this model is rewritten from them whenever a list
    /// changes.
    /// </summary>
    private readonly Parameters2Model                                  _parametersModel;
    private readonly ObservableList<BaseRealToirObjectViewModel<BaseRealToirObject>>            _includedBaseRealToirObjects;
    private readonly ObservableList<BaseRealToirObjectViewModel<Aircraft>> _excludedAircrafts;
    private readonly ObservableList<BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>>    _excludedAgregates;
    private readonly RelayCommand _moveRightCommand;
    private readonly RelayCommand _moveLeftCommand;
    private readonly RelayCommand _moveAllRightCommand;
    private readonly RelayCommand _moveAllLeftCommand;
    /// <summary>
    /// Starts true, so rightward moves take from the aircraft list until the view switches it.
    /// </summary>
    private          bool         _aircraftsAreVisible = true;

    public BaseRealToirObjectsSelect2ViewModel(Parameters2Model parametersModel) {
      if (parametersModel == null) {
        throw new ArgumentNullException(nameof(parametersModel));
      }
      _parametersModel = parametersModel;
      _includedBaseRealToirObjects = 
        new ObservableList<BaseRealToirObjectViewModel<BaseRealToirObject>>(
          parametersModel.IncludedToirObjects.Select(a => new BaseRealToirObjectViewModel<BaseRealToirObject>(a))
      );
      // Only excluded objects of type Aircraft or BazovoeOsnovnoeIzdelieVS get a wrapper here;
      // excluded objects of any other type stay in the model but appear in neither list.
      _excludedAircrafts = 
        new ObservableList<BaseRealToirObjectViewModel<Aircraft>>(
          parametersModel
          .ExcludedToirObjects
          .OfType<Aircraft>()
          .Select(a => new BaseRealToirObjectViewModel<Aircraft>(a))
      );
      _excludedAgregates = 
        new ObservableList<BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>>(
          parametersModel
          .ExcludedToirObjects
          .OfType<BazovoeOsnovnoeIzdelieVS>()
          .Select(a => new BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>(a))
        );
      // The handlers are attached only after the lists are filled, so building them does not write
      // back into the model.
      _includedBaseRealToirObjects.CollectionChanged +=             IncludedBaseRealToirObjects_CollectionChanged;
      _excludedAircrafts.CollectionChanged           +=             ExcludedAircrafts_OnCollectionChanged;
      _excludedAgregates.CollectionChanged           +=             ExcludedAgregates_OnCollectionChanged;
      SelectedIncludedBaseRealToirObjects.CollectionChanged +=  SelectedIncludedBaseRealToirObjectsCollectionChanged;
      SelectedExcludedAircrafts.CollectionChanged           +=  SelectedExcluded_CollectionChanged;
      SelectedExcludedAgregates.CollectionChanged           +=  SelectedExcluded_CollectionChanged;

      _moveRightCommand    = new RelayCommand(DoMoveRight, CanMoveRight);
      _moveLeftCommand     = new RelayCommand(DoMoveLeft, CanMoveLeft);
      _moveAllRightCommand = new RelayCommand(DoMoveAllRight);
      _moveAllLeftCommand  = new RelayCommand(DoMoveAllLeft);
    }

    public ICommand MoveRightCommand   => _moveRightCommand;
    public ICommand MoveLeftCommand    => _moveLeftCommand;
    public ICommand MoveAllRightCommand => _moveAllRightCommand;
    public ICommand MoveAllLeftCommand  => _moveAllLeftCommand;

    /// <summary>
    /// Rebuilds the model's included collection from scratch on every change, so its order always
    /// matches the list's order.
    /// </summary>
    private void IncludedBaseRealToirObjects_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      _parametersModel.IncludedToirObjects.Clear();
      foreach (var toirObject in _includedBaseRealToirObjects) {
        _parametersModel.IncludedToirObjects.Add(toirObject.Item);
      }
    }

    /// <summary>
    /// Removes only Aircraft entries and re-adds the current list, leaving other types alone.
    /// Example: the model holds [A1, B1] and the list becomes [A1, A2]; RemoveAll leaves [B1], and
    /// the loop gives [B1, A1, A2].
    /// </summary>
    private void ExcludedAircrafts_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
      _parametersModel.ExcludedToirObjects.RemoveAll(to => to is Aircraft);
      foreach (var toirObject in _excludedAircrafts) {
        _parametersModel.ExcludedToirObjects.Add(toirObject.Item);
      }
    }
    /// <summary>
    /// Same rebuild as for aircraft, restricted to BazovoeOsnovnoeIzdelieVS entries.
    /// </summary>
    private void ExcludedAgregates_OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs) {
      _parametersModel.ExcludedToirObjects.RemoveAll(to => to is BazovoeOsnovnoeIzdelieVS);
      foreach (var toirObject in _excludedAgregates) {
        _parametersModel.ExcludedToirObjects.Add(toirObject.Item);
      }
    }

    /// <summary>
    /// Moves every included object left, whatever AircraftsAreVisible says. New typed wrappers are
    /// built because the excluded lists hold wrappers of their specific type.
    /// </summary>
    private void DoMoveAllLeft() {var includedAircrafts = _includedBaseRealToirObjects.Where(o => o.Item is Aircraft)
                                                                                     .Select(o => new BaseRealToirObjectViewModel<Aircraft>((Aircraft)o.Item))
                                                                                     .ToArray();
      var includedAgregates = _includedBaseRealToirObjects.Where(o => o.Item is BazovoeOsnovnoeIzdelieVS)
                                                          .Select(o => new BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>((BazovoeOsnovnoeIzdelieVS)o.Item))
                                                          .ToArray();
      // The Any checks skip AddRange when a type has no entries.
      if (includedAircrafts.Any()) {
        _excludedAircrafts.AddRange(includedAircrafts);
      }
      if (includedAgregates.Any()) {
        _excludedAgregates.AddRange(includedAgregates);
      }
      // Clearing makes the included handler empty the model's included collection.
      _includedBaseRealToirObjects.Clear();
      // CanMoveForward is computed from the list count, so its change has to be raised by hand.
      OnPropertyChanged(nameof(CanMoveForward));
    }

    /// <summary>
    /// Only the excluded list that is currently visible is moved. DownCast turns each wrapper into
    /// the included list's BaseRealToirObject wrapper type.
    /// </summary>
    private void DoMoveAllRight() {
      if (AircraftsAreVisible) {
        if (_excludedAircrafts.Any()) {
          _includedBaseRealToirObjects.AddRange(_excludedAircrafts.Select(a => a.DownCast()));
          // The list is cleared only after its items were added to the included list, so nothing
          // is lost between the two steps.
          _excludedAircrafts.Clear();
        }
      } else{
        if(_excludedAgregates.Any()) {
          _includedBaseRealToirObjects.AddRange(_excludedAgregates.Select(a => a.DownCast()));
          _excludedAgregates.Clear();
        }
      }
      OnPropertyChanged(nameof(CanMoveForward));
    }

    /// <summary>
    /// Checks only the selection of the visible list, and null entries do not count as a selection.
    /// </summary>
    public bool CanMoveRight() {
      if (AircraftsAreVisible && SelectedExcludedAircrafts.Any(item => item != null)) {
        return true;
      }
      if (!AircraftsAreVisible && SelectedExcludedAgregates.Any(item => item != null)) {
        return true;
      }
      return false;
    }

    public bool CanMoveLeft() {
      return SelectedIncludedBaseRealToirObjects.Any(item => item != null);
    }

    /// <summary>
    /// Tells bound controls to query CanMoveLeft again after the selection changes.
    /// </summary>
    private void SelectedIncludedBaseRealToirObjectsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      _moveLeftCommand.OnCanExecuteChanged();
    }

    private void SelectedExcluded_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e) {
      _moveRightCommand.OnCanExecuteChanged();
    }

    /// <summary>
    /// Moves the selected items of the visible excluded list into the included list.
    /// </summary>
    private void DoMoveRight() {
      if (AircraftsAreVisible) {
        if (SelectedExcludedAircrafts.Any()) {
          // The selection is copied before any list is changed, so the later steps work on a fixed
          // set.
          var targetAircrafts = SelectedExcludedAircrafts.ToList();
          _includedBaseRealToirObjects.AddRange(targetAircrafts.Select(a => a.DownCast()));
          // The removals are bracketed by BeginUpdate and EndUpdate on the excluded list.
          _excludedAircrafts.BeginUpdate();
          foreach (var toirObject in SelectedExcludedAircrafts.ToList()) {
            _excludedAircrafts.Remove(toirObject);
          }
          _excludedAircrafts.EndUpdate();
        }
      } else {
        if (SelectedExcludedAgregates.Any()) {
          var targetAgregates = SelectedExcludedAgregates.ToList();
          _includedBaseRealToirObjects.AddRange(targetAgregates.Select(a => a.DownCast()));
          _excludedAgregates.BeginUpdate();
          foreach (var toirObject in targetAgregates) {
            _excludedAgregates.Remove(toirObject);
          }
          _excludedAgregates.EndUpdate();
        }
      }

      OnPropertyChanged(nameof(CanMoveForward));
    }

    /// <summary>
    /// Returns at once on an empty selection; otherwise it splits the selected objects by type into
    /// the two excluded lists.
    /// </summary>
    private void DoMoveLeft() {
      if (SelectedIncludedBaseRealToirObjects.Empty()) {
        return;
      }
      // Snapshot of the selection, used both to build the new wrappers and to remove the original
      // wrappers from the included list.
      var selecteds = SelectedIncludedBaseRealToirObjects.ToList();
      var aircrafts = selecteds.Where(o => o.Item is Aircraft)
                               .Select(o => new BaseRealToirObjectViewModel<Aircraft>((Aircraft)o.Item))
                               .ToArray();
      var agregates = selecteds.Where(o => o.Item is BazovoeOsnovnoeIzdelieVS)
                               .Select(o => new BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>((BazovoeOsnovnoeIzdelieVS)o.Item))
                               .ToArray();
      if (aircrafts.Any()) {
        _excludedAircrafts.AddRange(aircrafts);
      }
      if (agregates.Any()) {
        _excludedAgregates.AddRange(agregates);
      }
      // Removal goes by the original wrapper instances taken from the included list, not by the
      // new wrappers added to the excluded lists.
      _includedBaseRealToirObjects.BeginUpdate();
      foreach (var toirObject in selecteds) {
        _includedBaseRealToirObjects.Remove(toirObject);
      }
      _includedBaseRealToirObjects.EndUpdate();
      OnPropertyChanged(nameof(CanMoveForward));
    }

    /// <summary>
    /// Read-only views of the working lists; changes go only through the move commands.
    /// </summary>
    public IEnumerable<BaseRealToirObjectViewModel<BaseRealToirObject>> IncludedBaseRealToirObjects  => _includedBaseRealToirObjects;
    public IEnumerable<BaseRealToirObjectViewModel<Aircraft>>           ExcludedAircrafts  => _excludedAircrafts;
    public IEnumerable<BaseRealToirObjectViewModel<BazovoeOsnovnoeIzdelieVS>>  ExcludedAgregates  => _excludedAgregates;

    public override string Title => "Объекты";

    /// <summary>
    /// The wizard can advance only while at least one object is included.
    /// </summary>
    public override bool CanMoveForward => _includedBaseRealToirObjects.Count > 0;

    /// <summary>
    /// Selects which excluded list MoveRight and MoveAllRight act on; SetPropertyValue is given the
    /// property's name.
    /// </summary>
    public bool AircraftsAreVisible {
      get => _aircraftsAreVisible;
      set => SetPropertyValue(ref _aircraftsAreVisible, value, nameof(AircraftsAreVisible));
    }
  }
}
