/*
 * Holds the display data for one entity type as a node in a hierarchy, where Children nests
 * further nodes and IsExpanded tracks whether the node is open. Properties with backing fields
 * raise change notifications through SetPropertyValue from ViewModelBase. Plain auto-properties
 * such as Name, Id, Icon and the descriptions raise none, so later assignments to them do not
 * reach existing bindings. AdditionalInfo is changed in place, and bindings see those edits only
 * after RaiseAdditionalInfoChanged is called.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ModelStructure
{
	public class EntityTypeViewModel : ViewModelBase
	{
		/// <summary>
		/// Adding or removing entries here raises no notification, so call
		/// RaiseAdditionalInfoChanged afterwards for bindings on AdditionalInfo to re-read it.
		/// </summary>
		public Dictionary<string, object> AdditionalInfo { get; } = new Dictionary<string, object>();
		/// <summary>
		/// Because this is an ObservableCollection, adding or removing child nodes is reported to
		/// bound item controls with no extra call.
		/// </summary>
		public ObservableCollection<EntityTypeViewModel> Children { get; } = new ObservableCollection<EntityTypeViewModel>();

		/// <summary>
		/// Leaves EntityType null, since that property is get-only and only the other constructor
		/// assigns it.
		/// </summary>
		public EntityTypeViewModel()
		{
		}

		public EntityTypeViewModel(EntityType entityType)
		{
			EntityType = entityType;
		}

		/// <summary>
		/// Raises PropertyChanged for AdditionalInfo by name, so bindings re-evaluate after the
		/// dictionary contents change in place.
		/// </summary>
		public void RaiseAdditionalInfoChanged()
		{
			OnPropertyChanged("AdditionalInfo");
		}

		/// <summary>
		/// Fixed at construction, and the same instance is kept for the node's lifetime.
		/// </summary>
		public EntityType EntityType { get; }
		public string Name { get; set; }
		public int Id { get; set; }

		private bool _isExpanded;
		public bool IsExpanded
		{
			get => _isExpanded;
			set => SetPropertyValue(ref _isExpanded, value, nameof(IsExpanded));
		}

		public ImageSource Icon { get; set; }

		private string _displayName;
		public string DisplayName
		{
			get => _displayName;
			set => SetPropertyValue(ref _displayName, value, nameof(DisplayName));
		}

		private string _description;
		public string Description
		{
			get => _description;
			set => SetPropertyValue(ref _description, value, nameof(Description));
		}

		private bool _isSystem;
		public bool IsSystem
		{
			get => _isSystem;
			set => SetPropertyValue(ref _isSystem, value, nameof(IsSystem));
		}


		private bool _isAbstract;
		public bool IsAbstract
		{
			get => _isAbstract;
			set => SetPropertyValue(ref _isAbstract, value, nameof(IsAbstract));
		}

		private bool _isTabled;
		/// <summary>
		/// Backed by _isTabled, and IsBrowsable below is backed by _isVisible, so keep each field
		/// paired with its property when editing.
		/// </summary>
		public bool IsTableType
		{
			get => _isTabled;
			set => SetPropertyValue(ref _isTabled, value, nameof(IsTableType));
		}

		private bool _isVisible;
		public bool IsBrowsable
		{
			get => _isVisible;
			set => SetPropertyValue(ref _isVisible, value, nameof(IsBrowsable));
		}


		private string _propertyCountDescription;
		/// <summary>
		/// Holds already formatted text rather than a number, while PropertiesDescription beside it
		/// is a plain property that does not notify.
		/// </summary>
		public string PropertiesCount
		{
			get => _propertyCountDescription;
			set => SetPropertyValue(ref _propertyCountDescription, value, nameof(PropertiesCount));
		}
		public string PropertiesDescription { get; set; }

		private int _editFormsCount;
		public int EditFormsCount
		{
			get => _editFormsCount;
			set => SetPropertyValue(ref _editFormsCount, value, nameof(EditFormsCount));
		}

		private int _newListViewSettingsCount;
		public int NewListViewSettingsCount
		{
			get => _newListViewSettingsCount;
			set => SetPropertyValue(ref _newListViewSettingsCount, value, nameof(NewListViewSettingsCount));
		}

		private string _newListViewSettingsDescription;
		public string NewListViewSettingsDescription
		{
			get => _newListViewSettingsDescription;
			set => SetPropertyValue(ref _newListViewSettingsDescription, value, nameof(NewListViewSettingsDescription));
		}

		/// <summary>
		/// UniqueCount through ReadOnly are plain auto-properties, so setting them after binding
		/// raises no change notification.
		/// </summary>
		public int UniqueCount { get; set; }

		public string ValidationRulesCount { get; set; }
		public string Order { get; set; }
		public string Category { get; set; }
		public bool UsedInCode { get; set; }
		public string ReadOnly { get; set; }

		private int _triggerCount;
		public int TriggerCount
		{
			get => _triggerCount;
			set => SetPropertyValue(ref _triggerCount, value, nameof(TriggerCount));
		}
	}
}
