/*
 * Wizard page view model for moving org-structure elements between an included list and two
 * excluded lists, one for linear stations and one for warehouses. The three observable lists are
 * built from ParametersModel at construction, and every move then updates both the view-model
 * lists and ParametersModel.OrgStructureElements and ExcludedOrgStructureElements, keeping them in
 * step. Selection collections filled from outside drive the availability of the single-item move
 * commands. LinearStationsAreVisible decides which excluded list the rightward moves draw from.
 * Each move raises CanMoveForward, which allows advancing only while something is included.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Extensions;
using Dalritor.Toir.Controls.InteractivePlans.SchedulerWizardPage;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Models.InteractivePlans;
using Dalritor.Toir.Entities.OrgStructure;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.InteractivePlans.LineStationsSelect
{
	class LineStationsSelect2ViewModel : SchedulerWizardPageViewModel
	{
		/// <summary>
		/// Typed by the base element so stations and warehouses can sit in one included list.
		/// </summary>
		private readonly ObservableList<OrgStructureElementViewModel<BaseOrgStructureElement>> _includedOrgStructureElements;
		private readonly ObservableList<OrgStructureElementViewModel<LinearStation>> _excludedLineStations;
		private readonly ObservableList<OrgStructureElementViewModel<Warehouse>> _excludedWarehouses;
		private readonly RelayCommand _moveRightCommand;
		private readonly RelayCommand _moveLeftCommand;
		private readonly RelayCommand _moveAllRightCommand;
		private readonly RelayCommand _moveAllLeftCommand;
		/// <summary>
		/// Starts true, so rightward moves first target the station list.
		/// </summary>
		private bool _linearStationsAreVisible = true;

		/// <summary>
		/// Selection collections are public and filled from outside; the constructor subscribes to
		/// their changes to requery command availability.
		/// </summary>
		readonly ObservableCollection<OrgStructureElementViewModel<BaseOrgStructureElement>> _selectedIncludedOrgStructureElements =
			new ObservableCollection<OrgStructureElementViewModel<BaseOrgStructureElement>>();
		public ObservableCollection<OrgStructureElementViewModel<BaseOrgStructureElement>> SelectedIncludedOrgStructureElements
		{
			get { return _selectedIncludedOrgStructureElements; }
		}

		readonly ObservableCollection<OrgStructureElementViewModel<LinearStation>> _selectedExcludedLineStations =
			new ObservableCollection<OrgStructureElementViewModel<LinearStation>>();
		public ObservableCollection<OrgStructureElementViewModel<Entities.OrgStructure.LinearStation>> SelectedExcludedLineStations
		{
			get { return _selectedExcludedLineStations; }
		}

		readonly ObservableCollection<OrgStructureElementViewModel<Warehouse>> _selectedExcludedWarehouses =
			new ObservableCollection<OrgStructureElementViewModel<Warehouse>>();
		public ObservableCollection<OrgStructureElementViewModel<Entities.Warehouse>> SelectedExcludedWarehouses
		{
			get { return _selectedExcludedWarehouses; }
		}

		public LineStationsSelect2ViewModel(Parameters2Model parametersModel)
		{
			if (parametersModel == null)
			{
				throw new ArgumentNullException("parametersModel");
			}

			ParametersModel = parametersModel;
			// Excluded model elements that are neither LinearStation nor Warehouse get no view
			// model in either excluded list.
			_includedOrgStructureElements = new ObservableList<OrgStructureElementViewModel<BaseOrgStructureElement>>(
					ParametersModel.OrgStructureElements.Select(a => new OrgStructureElementViewModel<BaseOrgStructureElement>(a))
				);
			_excludedLineStations = new ObservableList<OrgStructureElementViewModel<LinearStation>>(ParametersModel.ExcludedOrgStructureElements.OfType<LinearStation>().Select(a => new OrgStructureElementViewModel<LinearStation>(a)));
			_excludedWarehouses = new ObservableList<OrgStructureElementViewModel<Warehouse>>(ParametersModel.ExcludedOrgStructureElements.OfType<Warehouse>().Select(a => new OrgStructureElementViewModel<Warehouse>(a)));

			_selectedIncludedOrgStructureElements.CollectionChanged += SelectedIncludedCollectionChanged;
			_selectedExcludedLineStations.CollectionChanged += SelectedExcludedCollectionChanged;
			_selectedExcludedWarehouses.CollectionChanged += SelectedExcludedCollectionChanged;

			_moveRightCommand = new RelayCommand(DoMoveRight, CanMoveRight);
			_moveLeftCommand = new RelayCommand(DoMoveLeft, CanMoveLeft);
			// No can-execute predicate is given for the bulk moves; their bodies handle empty
			// lists.
			_moveAllRightCommand = new RelayCommand(DoMoveAllRight, null);
			_moveAllLeftCommand = new RelayCommand(DoMoveAllLeft, null);
		}
		public ICommand MoveRightCommand
		{
			get { return _moveRightCommand; }
		}
		public ICommand MoveLeftCommand
		{
			get { return _moveLeftCommand; }
		}
		public ICommand MoveAllRightCommand
		{
			get { return _moveAllRightCommand; }
		}
		public ICommand MoveAllLeftCommand
		{
			get { return _moveAllLeftCommand; }
		}

		private void DoMoveAllLeft()
		{
			// New typed wrappers are created rather than reusing the included ones, because the
			// excluded lists are typed by LinearStation or Warehouse. Both kinds move here
			// regardless of LinearStationsAreVisible.
			var movingLs = _includedOrgStructureElements.Where(o => o.Item is LinearStation).Select(o => new OrgStructureElementViewModel<LinearStation>((LinearStation)o.Item)).ToArray();
			var movingWh = _includedOrgStructureElements.Where(o => o.Item is Warehouse).Select(o => new OrgStructureElementViewModel<Warehouse>((Warehouse)o.Item)).ToArray();
			if (movingLs.Any())
			{
				_excludedLineStations.AddRange(movingLs);
			}
			if (movingWh.Any())
			{
				_excludedWarehouses.AddRange(movingWh);
			}
			// Enumerates the included list, so it must run before the Clear below. Every included
			// item goes to the model, including any of another type that has no excluded view
			// model.
			ParametersModel.ExcludedOrgStructureElements.AddRange(_includedOrgStructureElements.Select(vm => vm.Item));
			_includedOrgStructureElements.Clear();
			ParametersModel.OrgStructureElements.Clear();
			OnPropertyChanged("CanMoveForward");
		}

		/// <summary>
		/// Moves only the kind of element whose list is currently visible; the other excluded list
		/// stays untouched.
		/// </summary>
		private void DoMoveAllRight()
		{
			if (LinearStationsAreVisible)
			{
				if (_excludedLineStations.Any())
				{
					// Select is lazy and is read from _excludedLineStations, which is why Clear
					// comes last in this block.
					_includedOrgStructureElements.AddRange(_excludedLineStations.Select(l => l.DownCast()));
					ParametersModel.OrgStructureElements.AddRange(_excludedLineStations.Select(l => l.Item));
					// Removes every LinearStation from the model's excluded collection by type,
					// not by matching the view list.
					ParametersModel.ExcludedOrgStructureElements.RemoveAll(org => org is LinearStation);
					_excludedLineStations.Clear();
				}
			}
			else
			{
				if (_excludedWarehouses.Any())
				{
					_includedOrgStructureElements.AddRange(_excludedWarehouses.Select(w => w.DownCast()));
					ParametersModel.OrgStructureElements.AddRange(_excludedWarehouses.Select(w => w.Item));
					ParametersModel.ExcludedOrgStructureElements.RemoveAll(org => org is Warehouse);
					_excludedWarehouses.Clear();
				}
			}
			OnPropertyChanged("CanMoveForward");
		}

		private bool CanMoveRight()
		{
			// Example: stations visible with one selected station gives true; stations visible
			// with only warehouses selected gives false, since the warehouse selection is checked
			// only when stations are hidden. Null entries in a selection do not count.
			var leftStationSelected = LinearStationsAreVisible && SelectedExcludedLineStations.Any(item => item != null);
			if (!leftStationSelected)
			{
				if (!LinearStationsAreVisible)
					return SelectedExcludedWarehouses.Any(item => item != null);
				return false;
			}

			return true;
		}

		private bool CanMoveLeft()
		{
			return SelectedIncludedOrgStructureElements.Any(item => item != null);
		}

		private void SelectedIncludedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Only the selection of included items affects MoveLeftCommand.
			_moveLeftCommand.OnCanExecuteChanged(null);
		}

		private void SelectedExcludedCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			// Shared by both excluded selections, since either can enable MoveRightCommand.
			_moveRightCommand.OnCanExecuteChanged(null);
		}

		private void DoMoveRight()
		{
			if (LinearStationsAreVisible)
			{
				if (SelectedExcludedLineStations.Any())
				{
					// Snapshots the selection before the lists it refers to are changed below.
					var selectedExcludedItems = SelectedExcludedLineStations.ToList();
					_includedOrgStructureElements.AddRange(selectedExcludedItems.Select(l => l.DownCast()));
					// Adds to the included side first, then removes each moved item from the
					// excluded view list and the model one by one.
					ParametersModel.OrgStructureElements.AddRange(selectedExcludedItems.Select(l => l.Item));
					// Per-item removals are bracketed by one BeginUpdate/EndUpdate pair on the
					// list.
					_excludedLineStations.BeginUpdate();
					foreach (var ls in selectedExcludedItems)
					{
						_excludedLineStations.Remove(ls);
						ParametersModel.ExcludedOrgStructureElements.Remove(ls.Item);
					}
					_excludedLineStations.EndUpdate();
				}
			}
			else
			{
				if (SelectedExcludedWarehouses.Any())
				{
					var selectedExcludedItems = SelectedExcludedWarehouses.ToList();
					_includedOrgStructureElements.AddRange(selectedExcludedItems.Select(w => w.DownCast()));
					ParametersModel.OrgStructureElements.AddRange(selectedExcludedItems.Select(w => w.Item));
					_excludedWarehouses.BeginUpdate();
					foreach (var warehouse in selectedExcludedItems)
					{
						_excludedWarehouses.Remove(warehouse);
						ParametersModel.ExcludedOrgStructureElements.Remove(warehouse.Item);
					}
					_excludedWarehouses.EndUpdate();
				}
			}
			OnPropertyChanged("CanMoveForward");
		}

		private void DoMoveLeft()
		{
			// With nothing selected the method leaves both sides unchanged and raises no
			// CanMoveForward change.
			if (SelectedIncludedOrgStructureElements.Empty())
			{
				return;
			}

			var selectedIncludedItems = SelectedIncludedOrgStructureElements.ToList();
			// Splits the mixed selection by runtime type into typed wrappers for the two excluded
			// lists; an item of another type goes only to the model below.
			var movingLinearStations = selectedIncludedItems.Where(o => o.Item is LinearStation).Select(o => new OrgStructureElementViewModel<LinearStation>((LinearStation)o.Item)).ToArray();
			var movingWarehouses = selectedIncludedItems.Where(o => o.Item is Warehouse).Select(o => new OrgStructureElementViewModel<Warehouse>((Warehouse)o.Item)).ToArray();
			if (movingLinearStations.Any())
			{
				_excludedLineStations.AddRange(movingLinearStations);
			}
			if (movingWarehouses.Any())
			{
				_excludedWarehouses.AddRange(movingWarehouses);
			}
			// All selected items, of any type, are added to the model's excluded collection before
			// being removed from the included side.
			ParametersModel.ExcludedOrgStructureElements.AddRange(selectedIncludedItems.Select(o => o.Item));
			_includedOrgStructureElements.BeginUpdate();
			// Removes the original wrapper instances taken from the selection snapshot, so list
			// removal matches by the included view models themselves.
			foreach (var includedItem in selectedIncludedItems)
			{
				_includedOrgStructureElements.Remove(includedItem);
				ParametersModel.OrgStructureElements.Remove(includedItem.Item);
			}
			_includedOrgStructureElements.EndUpdate();
			OnPropertyChanged("CanMoveForward");
		}

		public Parameters2Model ParametersModel { get; private set; }

		public IEnumerable<OrgStructureElementViewModel<BaseOrgStructureElement>> IncludedOrgStructureElements
		{
			get { return _includedOrgStructureElements; }
		}

		public IEnumerable<OrgStructureElementViewModel<LinearStation>> ExcludedLineStations
		{
			get { return _excludedLineStations; }
		}

		public IEnumerable<OrgStructureElementViewModel<Warehouse>> ExcludedWarehouses
		{
			get { return _excludedWarehouses; }
		}

		public override bool CanMoveForward
		{
			// The page may advance only while at least one element is included; moves raise its
			// change notification because nothing else recomputes it.
			get { return _includedOrgStructureElements.Count > 0; }
		}

		public override string Title
		{
			get { return "Выбор подразделений"; }
		}

		/// <summary>
		/// Switches which excluded list the rightward commands use; it does not itself requery
		/// MoveRightCommand.
		/// </summary>
		public bool LinearStationsAreVisible
		{
			get { return _linearStationsAreVisible; }
			set
			{
				SetPropertyValue(ref _linearStationsAreVisible, value, "LinearStationsAreVisible");
			}
		}
	}
}
