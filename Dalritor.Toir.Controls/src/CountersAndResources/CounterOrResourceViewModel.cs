/*
 * Backs one counter row of the counters-and-resources editor, with four resource slots (before
 * first repair, between repair, assigned, guarantee). Each slot has a display string, an IValue,
 * Editable and CanAdd flags, and add, edit and delete commands. The commands open the entity edit
 * dialog without saving, and ask for confirmation when CounterAndResourceMap.IsResourceActual
 * rejects the resource. They then save or delete through the UI entity manager. Afterwards the
 * slot either shows the new resource or falls back to the parent's, property changes are raised,
 * and the owner refreshes its resource history.
 */
using System;
using System.Collections.Generic;
using Dalritor.Toir.Controls.Properties;
using Dalritor.Toir.Entities.FlexibleResource;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Toir.Interfaces.Entity;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Commands;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.QueryBuilder;

namespace Dalritor.Toir.Controls.CountersAndResources
{
	internal class CounterOrResourceViewModel : ViewModelBase
	{
		/// <summary>
		/// Supplies the counter, the initial slot contents, the parent resources used when a slot
		/// reverts, and the object that new resources are attached to.
		/// </summary>
		private readonly CounterAndResourceItem _counterAndResourceItem;
		/// <summary>
		/// Never null, because the constructor rejects null; the command handlers read
		/// DefaultBaseDocument from it and call UpdateResourceHistoryViewModel on it.
		/// </summary>
		private readonly EditCountersAndResourcesViewModel _owner;
		private readonly IUIApplicationService _uiApplicationService;
		private readonly IEntityManager _entityManager;
		private readonly IEntityCommandFactory _entityCommandFactory;
		private readonly IUIEntityManager _uiEntityManager;

		public CounterOrResourceViewModel(
			CounterAndResourceItem counterAndResourceItem, 
			EditCountersAndResourcesViewModel owner,
			IUIApplicationService uiApplicationService,
			IEntityManager entityManager,
			IEntityCommandFactory entityCommandFactory,
			IUIEntityManager uiEntityManager)
		{
			// Only the owner is checked here; the other dependencies are stored as given.
			if (owner == null)
			{
				throw new ArgumentNullException("owner");
			}

			_counterAndResourceItem = counterAndResourceItem;
			_owner = owner;
			_uiApplicationService = uiApplicationService;
			_entityManager = entityManager;
			_entityCommandFactory = entityCommandFactory;
			_uiEntityManager = uiEntityManager;

			// Заполняем отображаемые ресурсы
			_beforeFirstRepair = counterAndResourceItem.BeforeFirstRepair;
			_betweenRepair = counterAndResourceItem.BetweenRepair;
			_assigned = counterAndResourceItem.Assigned;
			_guaranteed = counterAndResourceItem.Guaranteed;

			// Editable and CanAdd start as complements. A slot inherited from the parent is
			// read-only and offers Add, so BetweenRepairIsTakenFromParent = true gives
			// BetweenRepairEditable = false and BetweenRepairCanAdd = true.
			_beforeFirstRepairEditable = !counterAndResourceItem.BeforeFirstRepairIsTakenFromParent;
			_betweenRepairEditable = !counterAndResourceItem.BetweenRepairIsTakenFromParent;
			_assignedEditable = !counterAndResourceItem.AssignedIsTakenFromParent;
			_guaranteedEditable = !counterAndResourceItem.GuaranteedIsTakenFromParent;

			_beforeFirstRepairCanAdd = counterAndResourceItem.BeforeFirstRepairIsTakenFromParent;
			_betweenRepairCanAdd = counterAndResourceItem.BetweenRepairIsTakenFromParent;
			_assignedCanAdd = counterAndResourceItem.AssignedIsTakenFromParent;
			_guaranteedCanAdd = counterAndResourceItem.GuaranteedIsTakenFromParent;

			// Комманды
			_addBeforeFirstRepairResourceCommand = new RelayCommand(() => DoAddResource(ResourceKind.BeforeFirstRepair), null);
			_addBetweenRepairResourceCommand = new RelayCommand(() => DoAddResource(ResourceKind.BetweenRepair), null);
			_addAssignedResourceCommand = new RelayCommand(() => DoAddResource(ResourceKind.Assigned), null);
			_addGuaranteedResourceCommand = new RelayCommand(() => DoAddResource(ResourceKind.Guarantee), null);

			// These lambdas read the slot field when the command runs, not when it is created.
			// After an add or a revert, the edit and delete commands therefore act on whatever
			// resource the slot holds at that moment.
			_editBeforeFirstRepairResourceCommand = new RelayCommand(() => DoEditResource(_beforeFirstRepair), null);
			_editBetweenRepairResourceCommand = new RelayCommand(() => DoEditResource(_betweenRepair), null);
			_editAssignedResourceCommand = new RelayCommand(() => DoEditResource(_assigned), null);
			_editGuaranteedResourceCommand = new RelayCommand(() => DoEditResource(_guaranteed), null);

			_deleteBeforeFirstRepairResourceCommand = new RelayCommand(() => DoDeleteResource(_beforeFirstRepair), null);
			_deleteBetweenRepairResourceCommand = new RelayCommand(() => DoDeleteResource(_betweenRepair), null);
			_deleteAssignedResourceCommand = new RelayCommand(() => DoDeleteResource(_assigned), null);
			_deleteGuaranteedResourceCommand = new RelayCommand(() => DoDeleteResource(_guaranteed), null);
		}

		public System.Windows.Input.ICommand AddBeforeFirstRepairResourceCommand
		{
			get { return _addBeforeFirstRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand AddBetweenRepairResourceCommand
		{
			get { return _addBetweenRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand AddAssignedResourceCommand
		{
			get { return _addAssignedResourceCommand; }
		}

		public System.Windows.Input.ICommand AddGuaranteedResourceCommand
		{
			get { return _addGuaranteedResourceCommand; }
		}

		public System.Windows.Input.ICommand EditBeforeFirstRepairResourceCommand
		{
			get { return _editBeforeFirstRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand EditBetweenRepairResourceCommand
		{
			get { return _editBetweenRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand EditAssignedResourceCommand
		{
			get { return _editAssignedResourceCommand; }
		}

		public System.Windows.Input.ICommand EditGuaranteedResourceCommand
		{
			get { return _editGuaranteedResourceCommand; }
		}

		public System.Windows.Input.ICommand DeleteBeforeFirstRepairResourceCommand
		{
			get { return _deleteBeforeFirstRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand DeleteBetweenRepairResourceCommand
		{
			get { return _deleteBetweenRepairResourceCommand; }
		}

		public System.Windows.Input.ICommand DeleteAssignedResourceCommand
		{
			get { return _deleteAssignedResourceCommand; }
		}

		public System.Windows.Input.ICommand DeleteGuaranteedResourceCommand
		{
			get { return _deleteGuaranteedResourceCommand; }
		}

		public ICounter Counter
		{
			get { return _counterAndResourceItem.Counter; }
		}

		public string CounterString
		{
			get
			{
				// Yields an empty string when there is no counter or the counter has no class;
				// otherwise it uses the counter's ToString.
				if (Counter == null)
				{
					return string.Empty;
				}

				if (Counter.CounterClass == null)
				{
					return string.Empty;
				}
				
				return Counter.ToString();
			}
		}

		/// <summary>
		/// Any missing link falls back to int.MaxValue: no counter, no counter class, a class that
		/// is not SpravochnikVidovSchetchikov, or a null Poryadok. That value is greater than or
		/// equal to any real Poryadok.
		/// </summary>
		public int CounterPoryadok
		{
			get
			{
				if (Counter == null)
				{
					return int.MaxValue;
				}

				if (Counter.CounterClass == null)
				{
					return int.MaxValue;
				}

				var counterClass = Counter.CounterClass as SpravochnikVidovSchetchikov;

				if (counterClass == null)
				{
					return int.MaxValue;
				}

				if (counterClass.Poryadok == null)
				{
					return int.MaxValue;
				}

				return counterClass.Poryadok.Value;
			}
		}

		public bool CounterIsPersonal
		{
			get
			{
				return _counterAndResourceItem.CounterIsPersonal;
			}
		}

		/// <summary>
		/// Returns null both when the slot is empty and when its resource carries no value; the
		/// string property distinguishes cancelled resources.
		/// </summary>
		public IValue BeforeFirstRepair
		{
			get
			{
				if (_beforeFirstRepair == null)
				{
					return null;
				}

				return _beforeFirstRepair.Value;
			}
		}

		/// <summary>
		/// Checks run in this order. An empty slot shows "Не задан". A resource whose Action is
		/// Cancel shows "Отменён" even if it has a value. Otherwise the value's StringPresentation
		/// is shown, or "Не задан" when the value is null. The other three string properties follow
		/// the same order.
		/// </summary>
		public string BeforeFirstRepairString
		{
			get
			{
				if (_beforeFirstRepair == null)
				{
					return "Не задан";
				}

				if (_beforeFirstRepair.Action == ResourceAction.Cancel)
				{
					return "Отменён";
				}

				if (_beforeFirstRepair.Value == null)
				{
					return "Не задан";
				}

				return _beforeFirstRepair.Value.StringPresentation;
			}
		}

		public bool BeforeFirstRepairEditable
		{
			get { return _beforeFirstRepairEditable; }
		}

		public bool BeforeFirstRepairCanAdd
		{
			get { return _beforeFirstRepairCanAdd; }
		}

		public IValue BetweenRepair
		{
			get
			{
				if (_betweenRepair == null)
				{
					return null;
				}

				return _betweenRepair.Value;
			}
		}

		public string BetweenRepairString
		{
			get
			{
				if (_betweenRepair == null)
				{
					return "Не задан";
				}

				if (_betweenRepair.Action == ResourceAction.Cancel)
				{
					return "Отменён";
				}

				if (_betweenRepair.Value == null)
				{
					return "Не задан";
				}

				return _betweenRepair.Value.StringPresentation;
			}
		}

		public bool BetweenRepairEditable
		{
			get { return _betweenRepairEditable; }
		}

		public bool BetweenRepairCanAdd
		{
			get { return _betweenRepairCanAdd; }
		}

		public IValue Assigned
		{
			get
			{
				if (_assigned == null)
				{
					return null;
				}

				return _assigned.Value;
			}
		}

		public string AssignedString
		{
			get
			{
				if (_assigned == null)
				{
					return "Не задан";
				}

				if (_assigned.Action == ResourceAction.Cancel)
				{
					return "Отменён";
				}

				if (_assigned.Value == null)
				{
					return "Не задан";
				}

				return _assigned.Value.StringPresentation;
			}
		}

		public bool AssignedEditable
		{
			get { return _assignedEditable; }
		}

		public bool AssignedCanAdd
		{
			get { return _assignedCanAdd; }
		}

		public IValue Guaranteed
		{
			get
			{
				if (_guaranteed == null)
				{
					return null;
				}

				return _guaranteed.Value;
			}
		}

		public string GuaranteedString
		{
			get
			{
				if (_guaranteed == null)
				{
					return "Не задан";
				}

				if (_guaranteed.Action == ResourceAction.Cancel)
				{
					return "Отменён";
				}

				if (_guaranteed.Value == null)
				{
					return "Не задан";
				}

				return _guaranteed.Value.StringPresentation;
			}
		}

		public bool GuaranteedEditable
		{
			get { return _guaranteedEditable; }
		}

		public bool GuaranteedCanAdd
		{
			get { return _guaranteedCanAdd; }
		}

		/// <summary>
		/// Notifies only CounterString; slot properties are refreshed separately through
		/// RefreshResourceCells.
		/// </summary>
		public void RefreshCounter()
		{
			OnPropertyChanged("CounterString");
		}

		/// <summary>
		/// Returns the internal list itself, not a copy, so callers see every resource saved by the
		/// add commands.
		/// </summary>
		public IEnumerable<IResource> GetAddedResources()
		{
			return _addedResources;
		}

		private void DoAddResource(ResourceKind resourceKind)
		{
			// The entity exists only in memory until SaveEntity below; if the dialog is cancelled
			// it is simply dropped.
			var newResource = _entityManager.CreateEntity<Resurs>();
			newResource.CounterClass = _counterAndResourceItem.Counter.CounterClass;
			newResource.ResourceKind = resourceKind;
			// The resource is bound to either the concrete object or the standard one, never both;
			// the concrete object wins when present.
			if (_counterAndResourceItem.ToirObject != null)
			{
				newResource.Realjnij_AiKI = _counterAndResourceItem.ToirObject;
			}
			else
			{
				newResource.Tipovoj_AiKI = _counterAndResourceItem.StandardToirObject;
			}

			if (_owner != null)
			{
				newResource.Dokument_Osnovanie = _owner.DefaultBaseDocument;
			}

			// NeedSave = false makes the dialog only edit and validate. Saving waits for the
			// actuality check, so the user can still back out of keeping a non-actual resource.
			var resultAdd = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
				{
					Entity = newResource,
					NeedSave = false,
					NeedValidate = true,
					ShowDialog = true
				});

			if (!resultAdd)
			{
				return;
			}

			if (CheckResourceWillSave(newResource))
			{
				try
				{
					// The save comes first so that the list and the owner's history only change
					// once the resource is stored. A CancelSaveEntityException returns before the
					// slot is touched.
					_uiEntityManager.SaveEntity(newResource, true);
					_addedResources.Add(newResource);
					_owner.UpdateResourceHistoryViewModel();
				}
				catch (CancelSaveEntityException)
				{
					return;
				}
				catch (EntityManagerDuplicateKeyException exception)
				{
					_uiApplicationService.ShowMessageDialog(exception.Message, "Ошибка сохранения ресурса", ButtonsType.Ok);
				}

				// Only an actual resource replaces the displayed slot. A non-actual one the user
				// chose to keep is saved and listed, but the slot keeps its previous resource.
				if (CounterAndResourceMap.IsResourceActual(newResource, _counterAndResourceItem))
				{
					switch (resourceKind)
					{
						// Each case makes the slot an own resource: editable, with Add no longer
						// offered.
						case ResourceKind.BeforeFirstRepair:
							_beforeFirstRepair = newResource;
							_beforeFirstRepairEditable = true;
							_beforeFirstRepairCanAdd = false;
							break;
						case ResourceKind.BetweenRepair:
							_betweenRepair = newResource;
							_betweenRepairEditable = true;
							_betweenRepairCanAdd = false;
							break;
						case ResourceKind.Assigned:
							_assigned = newResource;
							_assignedEditable = true;
							_assignedCanAdd = false;
							break;
						case ResourceKind.Guarantee:
							_guaranteed = newResource;
							_guaranteedEditable = true;
							_guaranteedCanAdd = false;
							break;
					}

					RefreshResourceCells();
				}
			}
		}

		private void DoEditResource(IResource resource)
		{
			// An empty slot, or a resource that is not an IEntity, fails the cast, and the command
			// then does nothing.
			var entity = resource as IEntity;
			if (entity != null)
			{
				var editResult = _entityCommandFactory.EntityEdit(new EntityEditCommandContext
					{
						Entity = entity,
						NeedSave = false,
						NeedValidate = true,
						ShowDialog = true
					});

				// The save happens only if the dialog was confirmed and the resource is either
				// actual or explicitly accepted; otherwise nothing is saved and no notifications
				// are raised.
				if (editResult && CheckResourceWillSave(resource))
				{
					_uiEntityManager.SaveEntity(entity);
				}
				else
				{
					return;
				}

				// If the edit made the resource non-actual, the slot reverts to the parent's
				// resource and becomes read-only with Add offered again.
				if (!CounterAndResourceMap.IsResourceActual(resource, _counterAndResourceItem))
				{
					CopyResourceFromParent(resource.ResourceKind);
				}
				
				RefreshResourceCells();
				_owner.UpdateResourceHistoryViewModel();
			}
		}

		private void DoDeleteResource(IResource resource)
		{
			var entity = resource as IEntity;
			// The entity is deleted only after the removal confirmation, and then the slot reverts
			// to the parent's resource.
			if (entity != null && _uiApplicationService.ShowRemovalConfirmation(entity, Resources.Resource))
			{
				_uiEntityManager.DeleteEntity(entity);
				CopyResourceFromParent(resource.ResourceKind);

				RefreshResourceCells();
				_owner.UpdateResourceHistoryViewModel();
			}
		}

		/// <summary>
		/// The parent resource may be null, in which case the slot string shows "Не задан". A kind
		/// outside the four cases leaves every slot unchanged.
		/// </summary>
		private void CopyResourceFromParent(ResourceKind resourceKind)
		{
			switch (resourceKind)
			{
				case ResourceKind.BeforeFirstRepair:
					_beforeFirstRepair = _counterAndResourceItem.ParentBeforeFirstRepair;
					_beforeFirstRepairEditable = false;
					_beforeFirstRepairCanAdd = true;
					break;
				case ResourceKind.BetweenRepair:
					_betweenRepair = _counterAndResourceItem.ParentBetweenRepair;
					_betweenRepairEditable = false;
					_betweenRepairCanAdd = true;
					break;
				case ResourceKind.Assigned:
					_assigned = _counterAndResourceItem.ParentAssigned;
					_assignedEditable = false;
					_assignedCanAdd = true;
					break;
				case ResourceKind.Guarantee:
					_guaranteed = _counterAndResourceItem.ParentGuaranteed;
					_guaranteedEditable = false;
					_guaranteedCanAdd = true;
					break;
			}
		}

		/// <summary>
		/// An actual resource passes without a prompt. Otherwise an OK/Cancel warning is shown, and
		/// only OK returns true; Cancel or any other dialog result returns false.
		/// </summary>
		private bool CheckResourceWillSave(IResource resource)
		{
			if (CounterAndResourceMap.IsResourceActual(resource, _counterAndResourceItem))
			{
				return true;
			}

			// The resource is inserted through its ToString.
			string question = string.Format("Ресурс \"{0}\" неактуальный. Действительно сохранить?", resource);
			var dialogResult =  _uiApplicationService.ShowMessageDialog(question, "Подтверждение сохранения ресурса", ButtonsType.OKCancel, IconType.Warning);
			if (dialogResult == DalritorDialogResult.OK)
			{
				return true;
			}

			return false;
		}

		/// <summary>
		/// All twelve slot string and flag properties are raised, because add, edit and delete can
		/// change the resource, editability and Add option of any slot.
		/// </summary>
		private void RefreshResourceCells()
		{
			OnPropertyChanged("BeforeFirstRepairString");
			OnPropertyChanged("BetweenRepairString");
			OnPropertyChanged("AssignedString");
			OnPropertyChanged("GuaranteedString");

			OnPropertyChanged("BeforeFirstRepairEditable");
			OnPropertyChanged("BetweenRepairEditable");
			OnPropertyChanged("AssignedEditable");
			OnPropertyChanged("GuaranteedEditable");

			OnPropertyChanged("BeforeFirstRepairCanAdd");
			OnPropertyChanged("BetweenRepairCanAdd");
			OnPropertyChanged("AssignedCanAdd");
			OnPropertyChanged("GuaranteedCanAdd");
		}

		private IResource _beforeFirstRepair;
		private IResource _betweenRepair;
		private IResource _assigned;
		private IResource _guaranteed;

		/// <summary>
		/// For every slot Editable equals !CanAdd; the constructor, DoAddResource and
		/// CopyResourceFromParent always set both flags together.
		/// </summary>
		private bool _beforeFirstRepairEditable;
		private bool _betweenRepairEditable;
		private bool _assignedEditable;
		private bool _guaranteedEditable;

		private bool _beforeFirstRepairCanAdd;
		private bool _betweenRepairCanAdd;
		private bool _assignedCanAdd;
		private bool _guaranteedCanAdd;

		/// <summary>
		/// Holds resources saved through the add commands, in save order, whether or not they ended
		/// up displayed.
		/// </summary>
		private readonly IList<IResource> _addedResources = new List<IResource>();

		private readonly RelayCommand _addBeforeFirstRepairResourceCommand;
		private readonly RelayCommand _addBetweenRepairResourceCommand;
		private readonly RelayCommand _addAssignedResourceCommand;
		private readonly RelayCommand _addGuaranteedResourceCommand;
		
		private readonly RelayCommand _editBeforeFirstRepairResourceCommand;
		private readonly RelayCommand _editBetweenRepairResourceCommand;
		private readonly RelayCommand _editAssignedResourceCommand;
		private readonly RelayCommand _editGuaranteedResourceCommand;
		
		private readonly RelayCommand _deleteBeforeFirstRepairResourceCommand;
		private readonly RelayCommand _deleteBetweenRepairResourceCommand;
		private readonly RelayCommand _deleteAssignedResourceCommand;
		private readonly RelayCommand _deleteGuaranteedResourceCommand;
	}
}
