/*
 * Runs a tag selection dialog and holds its state. SelectTags fills Items and the starting
 * Selection from the model's tags and shows the dialog. On OK, it merges the selected tags with
 * AdditionalTags, a semicolon-separated string. It returns false on cancel, or after a warning
 * when the selection is not enumerable or the merged list is empty.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Wpf.Controls.Controls;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TagsSelector
{
	public class TagsSelectorViewModel : ViewModelBase
	{
		public string AdditionalTags { get; set; }

		public ObservableCollection<string> Items
		{
			get => _items;
			set
			{
				_items = value;
				OnPropertyChanged("Items");
			}
		}

		public IEnumerable<string> GetAllTags()
		{
			// A selection that is not an IEnumerable<object> counts as empty, and each selected
			// element is cast to string. With a selection of {"a","b"} and AdditionalTags "b;c",
			// the result is a, b, c. Splitting "x;" yields "x" and an empty string.
			return ((Selection as IEnumerable<object> ?? Enumerable.Empty<object>()).Cast<string>())
				.Union(string.IsNullOrEmpty(AdditionalTags) ? new string[0] : AdditionalTags.Split(';')).Distinct();
		}

		public object Selection
		{
			get => _selection;
			set
			{
				_selection = value;
				OnPropertyChanged("Selection");
			}
		}

		private ObservableCollection<string> _items = new ObservableCollection<string>();

		/// <summary>
		/// A plain object is not an IEnumerable&lt;object&gt;, so until Selection is set,
		/// GetAllTags sees no selection.
		/// </summary>
		private object _selection = new object();


		public static bool SelectTags(IUIApplicationService uiService, IModel model, out List<string> result)
		{
			result = null;
			// Selection starts out as model.Tags itself, and Items is a copy of the same tags.
			var vm = new TagsSelectorViewModel { Items = new ObservableCollection<string>(model.Tags), Selection = model.Tags };
			var dlg = new TagsSelector { DataContext = vm };
			if (uiService.ShowDialog(dlg, "Тэги для изменения", Dalritor.Core.Components.ButtonsType.OkCancel) !=
				Dalritor.Core.Components.DalritorDialogResult.Ok)
				return false;
			var selectedTags = vm.Selection as IEnumerable<object>;
			// A selection that is not enumerable, such as null or a plain object, is rejected even
			// when AdditionalTags has text.
			if (selectedTags == null)
			{
				uiService.ShowMessageDialog("Необходимо указать хотя бы один тэг!", "Ошибка", Dalritor.Core.Components.ButtonsType.Ok, Dalritor.Core.Components.IconType.Warning);
				return false;
			}
			var selectedTagsList = vm.GetAllTags().ToList();
			// A selection with no tags is also rejected when AdditionalTags is empty too.
			if (selectedTagsList.Count == 0)
			{
				uiService.ShowMessageDialog("Необходимо указать хотя бы один тэг!", "Ошибка", Dalritor.Core.Components.ButtonsType.Ok, Dalritor.Core.Components.IconType.Warning);
				return false;
			}
			result = selectedTagsList;
			return true;
		}
	}
}
