/*
 * Lets the user check which scheduler resources are visible, using a checked combo box. The static
 * constructor registers the editor with its settings type. Setting SchedulerControl passes the
 * scheduler to the settings and to the controller. When the controller calls ResetResourcesItems,
 * the items are rebuilt from the controller's available resources as Id/Caption pairs and the
 * current edit value is applied again. Each later edit value change hides all resources and then
 * shows the checked ids. Loaded creates a fresh controller and Unloaded disposes it; IsActive
 * gates ResetResourcesItems, OnSchedulerControlChanged and ProcessEditValue in between.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Helpers;
using DevExpress.Xpf.Scheduler;
using DevExpress.Xpf.Scheduler.UI;
using DevExpress.XtraScheduler;
using DevExpress.XtraScheduler.Localization;
using DevExpress.XtraScheduler.UI;

namespace Dalritor.Wpf.Controls.Scheduler
{
	/// <summary>
	/// Фикс visible resources scheduler Dev-express в wpf
	///  - первые два метода полностью скопипастены, работу уфильтрованных по
	///  видимости данных внутрь контроллера вынесли
	/// </summary>
	public class DalritorResourcesPopupCheckedListBoxControl : ComboBoxEdit, IResourceFilterControl
	{
		/// <summary>
		/// Locked only while ProcessEditValue applies a list, so a nested call during that pass
		/// returns at once instead of restarting the hide-then-show cycle.
		/// </summary>
		private Locker processEditValueChangedLocker = new Locker();

		#region SchedulerControl

		public SchedulerControl SchedulerControl
		{
			get => (SchedulerControl)GetValue(SchedulerControlProperty);
			set => SetValue(SchedulerControlProperty, value);
		}

		public static readonly DependencyProperty SchedulerControlProperty;

		/// <summary>
		/// The settings type's static constructor also registers the editor, so the editor and
		/// settings pair is known to the provider as soon as either type is first used.
		/// </summary>
		static DalritorResourcesPopupCheckedListBoxControl()
		{
			SchedulerControlProperty = DependencyProperty.Register("SchedulerControl", 
				typeof(SchedulerControl), 
				typeof(ResourcesPopupCheckedListBoxControl),
				new PropertyMetadata(null, OnSchedulerControlChanged));
			DalritorResourcesPopupCheckedListBoxControlSettings.RegisterEditor();
		}

		private static void OnSchedulerControlChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			var control = o as DalritorResourcesPopupCheckedListBoxControl;
			control?.OnSchedulerControlChanged((SchedulerControl)e.OldValue, (SchedulerControl)e.NewValue);
		}

		#endregion

		#region View logic

		public DalritorResourcesPopupCheckedListBoxControl()
		{
			// The controller gets this control as its IResourceFilterControl. OnLoaded replaces it
			// on every load, so an unload followed by a load works with a controller that has not
			// been disposed.
			Controller = new DalritorResourceFilterController(this);
			EditValueChanged += OnEditValueChanged;
			Unloaded += OnUnloaded;
			Loaded += OnLoaded;
			IsActive = true;
			IsTextEditable = false;
			NullValue = null;
			NullText = SchedulerLocalizer.GetString(SchedulerStringId.Resources_NoResources);
			// Items are NamedElement values built in ResetResourcesItems, so the edit value holds
			// resource ids, which ProcessEditValue resolves through GetResourceById.
			DisplayMember = "Caption";
			ValueMember = "Id";
			StyleSettings = new CheckedComboBoxStyleSettings();
		}

		protected DalritorResourcesPopupCheckedListBoxControlSettings Settings =>
			(DalritorResourcesPopupCheckedListBoxControlSettings)base.Settings;
		protected DalritorResourceFilterController Controller { get; private set; }
		
		protected bool IsActive { get; private set; }

		#endregion

		#region IResourceFilterControl (контрол фильтрации данных)

		/// <summary>
		/// Чтобы произошла фильтрация внутри контроллера
		/// </summary>
		/// <param name="resources"></param>
		public void ResetResourcesItems(ResourceBaseCollection resources)
		{
			// Skipped before load, after unload, or while no scheduler is set; the items then stay
			// as they were until the next call.
			if (!IsActive || SchedulerControl == null || Controller == null)
				return;
			// The list is built from the controller's AvailableResources, not from the resources
			// argument.
			ItemsSource = Controller.AvailableResources.Select(r => new NamedElement(r.Id, r.Caption)).ToList();
			// Applies the current checked ids again to the rebuilt item set.
			ProcessEditValue(EditValue);
		}

		/// <summary>
		/// Чтобы произошла фильтрация внутри контроллера
		/// </summary>
		/// <param name="resources"></param>
		public void ResourceVisibleChanged(ResourceBaseCollection resources) { }

		#endregion

		#region Event handlers

		protected virtual void OnSchedulerControlChanged(SchedulerControl oldValue, SchedulerControl newValue)
		{
			if (!IsActive)
				return;
			// Keeping the scheduler in Settings lets OnLoaded hand it to a freshly created
			// controller.
			Settings.SchedulerControl = newValue;
			Controller.InnerControlOwner = newValue;
		}

		protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
		{
			// Cleared before disposal, so gated handlers ignore events that arrive after unload.
			IsActive = false;
			Controller.Dispose();
		}

		protected virtual void OnLoaded(object sender, RoutedEventArgs e)
		{
			Controller = new DalritorResourceFilterController(this);
			IsActive = true;
			Controller.InnerControlOwner = Settings.SchedulerControl;
		}

		private void OnEditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			ProcessEditValue(e.NewValue);
		}

		private void ProcessEditValue(object editValue)
		{
			if (!IsActive || !IsLoaded || processEditValueChangedLocker.IsLocked)
				return;
			// A non-list edit value, such as null when nothing is checked, just hides every
			// resource. With a list of checked ids {3, 7}, all resources are hidden and then 3 and
			// 7 are shown.
			var list = editValue as List<object>;
			if (list == null)
			{
				Controller.SetAllResourcesVisible(false);
				return;
			}
			processEditValueChangedLocker.Lock();
			// BeginUpdate and EndUpdate batch the hide-all and show-selected steps into one
			// update. The finally block still ends the update and unlocks if a lookup throws;
			// without it, the locker would stay locked and later edits would be ignored.
			Controller.BeginUpdate();
			try
			{
				Controller.SetAllResourcesVisible(false);
				foreach (object obj in list)
				{
					Resource resourceById = SchedulerControl.Storage.ResourceStorage.GetResourceById(obj);
					Controller.SetResourceVisible(resourceById, true);
				}
			}
			finally
			{
				Controller.EndUpdate();
				processEditValueChangedLocker.Unlock();
			}
		}



		#endregion
	}
}
