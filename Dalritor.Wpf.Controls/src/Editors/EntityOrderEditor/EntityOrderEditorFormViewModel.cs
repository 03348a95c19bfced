/*
 * Edits a sort specification for an entity type as an ordered list of properties, each ascending,
 * descending or unsorted. Setting Value parses the stored string and lists the parsed properties
 * first, in parsed order. Every other property of the type, including nested paths, follows
 * unsorted. Move and toggle commands act on CurrentItem; the move commands reorder ItemsSource.
 * Reading Value turns the list back into a string, keeping only sorted items in their list order.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Converters;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Wpf.Controls.Commands;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.Properties;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Editors.EntityOrderEditor
{
	public class EntityOrderEditorFormViewModel : ViewModelBase, IMetapropertyValueEditor<string>
	{
		private readonly EntityType _entityType;
		/// <summary>
		/// The three direction icons are loaded once per view model and shared by all items.
		/// </summary>
		private readonly ImageSource _ascImage = ImageResourceHelper.GetImage("Image/new_dalritor/up_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _descImage = ImageResourceHelper.GetImage("Image/new_dalritor/down_16.png", "Dalritor.Common.Resource");
		private readonly ImageSource _noneImage = ImageResourceHelper.GetImage("Image/new_dalritor/delete_medium_16.png", "Dalritor.Common.Resource");

		public ObservableCollection<EntityOrderItemViewModel> ItemsSource { get; } = new ObservableCollection<EntityOrderItemViewModel>();
		private EntityOrderItemViewModel _currentItem;
		private string _title;
		/// <summary>
		/// Holds the pairs parsed by the last Value assignment.
		/// </summary>
		private IOrderedDictionary<IProperty, SortDirection> _propSortPairs = new OrderedDictionary<IProperty, SortDirection>();

		public EntityOrderEditorFormViewModel(EntityType entityType)
		{
			_entityType = entityType;
			MoveUpCommand = new ActionCommand(DoMoveUp);
			MoveDownCommand = new ActionCommand(DoMoveDown);
			ToggleOrderCommand = new ActionCommand(DoToggleOrder);
			Title = Resources.EntityOrderEditorForm_Title;
		}

		public string Title
		{
			get { return _title; }
			set { SetPropertyValue(ref _title, value, "Title"); }
		}

		public EntityOrderItemViewModel CurrentItem
		{
			get { return _currentItem; }
			set
			{
				// Also raises change notifications for the Can* properties, because they depend on
				// which item is current.
				SetPropertyValue(ref _currentItem, value, "CurrentItem", "CanMoveDown", "CanMoveUp", "CanToggleOrder");
			}
		}

		public string Value
		{
			get
			{
				// Example: with "A" ascending, "B" unsorted and "C" descending, the result is
				// "A-x;C-y;". Here x and y are what SortDirectionToString returns. Each entry ends
				// with a semicolon, and the result is empty when no item has an order.
				var sort = string.Empty;
				foreach (var item in ItemsSource)
				{
					if (item.Order.HasValue)
					{
						sort += $"{item.Name}{'-'}{EntitySortUtils.SortDirectionToString(item.Order.Value)}";
						sort += ";";
					}
				}
				return sort;
			}
			set
			{
				// Nested properties are collected before parsing so they can be appended
				// afterwards.
				var sortedProps = GetSortedProperties(_entityType);
				_propSortPairs = EntityOrderTypeConverter.ParseEntityOrderString(_entityType, value);
				foreach (var pair in _propSortPairs)
				{
					var info = new EntityOrderItemViewModel(pair.Key)
					{
						Order = pair.Value,
						OrderImage = GetOrderImage(pair.Value)
					};
					ItemsSource.Add(info);
				}
				// Properties already listed by the parsed string are skipped by matching Name
				// against the property path, so none appears twice.
				foreach (var property in sortedProps)
				{
					var propertyAlreadyProcessed = ItemsSource.Any(vm => vm.Name == property.Path);
					if (!propertyAlreadyProcessed)
					{
						ItemsSource.Add(new EntityOrderItemViewModel(property)
						{
							Order = null,
							OrderImage = _noneImage,
						});
					}
				}
				// Selects the first row, or null when the list is empty, which disables all three
				// commands.
				CurrentItem = ItemsSource.FirstOrDefault();
			}
		}

		public ICommand MoveUpCommand { get; }

		public ICommand MoveDownCommand { get; }

		public ICommand ToggleOrderCommand { get; }

		/// <summary>
		/// The first item cannot move up and the last cannot move down; a single-item list allows
		/// neither.
		/// </summary>
		public bool CanMoveUp => CurrentItem != null && ItemsSource.FirstOrDefault() != CurrentItem;

		public bool CanMoveDown => CurrentItem != null && ItemsSource.LastOrDefault() != CurrentItem;

		public bool CanToggleOrder => CurrentItem != null;

		private void DoMoveUp()
		{
			// The item is captured before the collection changes and reassigned afterwards, so the
			// same row stays current. Example: an item at index 3 is removed and reinserted at
			// index 2.
			var moveItem = CurrentItem;
			if (!CanMoveUp)
				return;
			var index = ItemsSource.IndexOf(moveItem);
			ItemsSource.RemoveAt(index);
			ItemsSource.Insert(--index, moveItem);
			CurrentItem = moveItem;
		}

		private void DoMoveDown()
		{
			var moveItem = CurrentItem;
			if (!CanMoveDown)
				return;
			var index = ItemsSource.IndexOf(moveItem);
			ItemsSource.RemoveAt(index);
			ItemsSource.Insert(++index, moveItem);
			CurrentItem = moveItem;
		}

		private void DoToggleOrder()
		{
			if (!CanToggleOrder)
				return;
			// Cycles ascending, then descending, then unsorted, then back to ascending, keeping
			// the icon in step with Order.
			if (CurrentItem.Order == SortDirection.Asc)
			{
				CurrentItem.Order = SortDirection.Desc;
				CurrentItem.OrderImage = _descImage;
			}
			else if (CurrentItem.Order == SortDirection.Desc)
			{
				CurrentItem.Order = null;
				CurrentItem.OrderImage = _noneImage;
			}
			else
			{
				CurrentItem.Order = SortDirection.Asc;
				CurrentItem.OrderImage = _ascImage;
			}
		}

		private IProperty[] GetSortedProperties(EntityType entityType)
		{
			var result = InternalGetSortedProperties(entityType, entityType,string.Empty);
			return result.ToArray();
		}

		/// <summary>
		/// Returns properties in depth-first order, each followed by the nested properties of its
		/// additional-entity type. Example: Address with a City member yields "Address", then
		/// "Address.City". Every entry is built against the root type with its full dotted path.
		/// </summary>
		private static System.Collections.Generic.IEnumerable<IProperty> InternalGetSortedProperties(
			EntityType entityType,
			EntityType curEntityType,
			string path)
		{
			var result = new System.Collections.Generic.List<IProperty>();
			var properties = curEntityType.GetSortedProperties(false).ToArray();
			foreach (var prop in properties)
			{
				var newPath = string.IsNullOrEmpty(path) ? prop.Name : path + "." + prop.Name;
				result.Add(new CombinedEntityPropertyInfo(entityType, newPath));
				if (prop.PropertyType.IsAdditionalEntityType())
				{
					result.AddRange(InternalGetSortedProperties(entityType, prop.PropertyType, newPath));
				}
			}
			return result;
		}

		/// <summary>
		/// Null or any value other than Asc or Desc maps to the "none" icon.
		/// </summary>
		private ImageSource GetOrderImage(SortDirection? order)
		{
			if (order == SortDirection.Asc)
				return _ascImage;
			if (order == SortDirection.Desc)
				return _descImage;
			return _noneImage;
		}

	}
}
