/*
 * Wraps one property as a row of the sort-order editor: caption, path, current direction and its
 * icon.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;
using System.Windows.Media;

namespace Dalritor.Wpf.Controls.Editors.EntityOrderEditor
{
	/// <summary>
	/// Сущность сортировки и её состояние для показа на форме
	/// </summary>
	public class EntityOrderItemViewModel : ViewModelBase
	{
		private readonly IProperty _property;
		private ImageSource _orderImage;

		private SortDirection? _order;

		public EntityOrderItemViewModel(IProperty property)
		{
			_property = property;
		}

		public string Caption => _property.Caption;

		/// <summary>
		/// The property path is the key written into the order string and used to detect
		/// duplicates.
		/// </summary>
		public string Name => _property.Path;

		public ImageSource OrderImage
		{
			get { return _orderImage; }
			set { SetPropertyValue(ref _orderImage, value, "OrderImage"); }
		}

		/// <summary>
		/// Null means the property does not take part in sorting.
		/// </summary>
		public SortDirection? Order
		{
			get { return _order; }
			set { SetPropertyValue(ref _order, value, "Order"); }
		}
	}
}
