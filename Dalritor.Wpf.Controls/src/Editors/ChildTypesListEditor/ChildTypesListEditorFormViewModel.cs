using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor;

namespace Dalritor.Wpf.Controls.Editors.ChildTypesListEditor
{
	/// <summary>
	/// Модель представления формы редактора списка дочерних типов <see cref="ChildTypesListEditorForm"/>.
	/// </summary>
	public class ChildTypesListEditorFormViewModel : ViewModelBase, IMetapropertyValueEditor<IEnumerable<EntityType>>
	{
		public ObservableCollection<EntityTypeNodeViewModel> ItemsSource { get; } = new ObservableCollection<EntityTypeNodeViewModel>();

		private EntityType _rootType;
		/// <summary>
		/// Корневой тип дерева.
		/// </summary>
		public EntityType RootType
		{
			get { return _rootType; }
			set
			{
				// Setting the root rebuilds the whole tree, so earlier check marks are lost; set
				// Value after this.
				_rootType = value;
				ItemsSource.Clear();
				BuildTreeLevel(value, 0);
			}
		}

		public string CommonTypeDisplayName
		{
			get
			{
				// The common type is computed only from checked nodes; with none checked it shows
				// an empty string.
				var common = ItemsSource.Where(vm => vm.Checked).Select(vm => vm.EntityType).GetCommonType();
				return common?.DisplayName ?? string.Empty;
			}
		}

		/// <summary>
		/// Значение свойства показываемого в редакторе.
		/// </summary>
		public IEnumerable<EntityType> Value
		{
			get
			{
				return ItemsSource.Where(vm => vm.Checked).Select(vm => vm.EntityType);
			}
			set
			{
				// Types are matched by name, and names outside the tree are ignored; a null value
				// throws.
				ItemsSource.ForEach(item =>
				{
					item.Checked = value.Any(type => type.Name == item.EntityType.Name);
				});
			}
		}

		/// <summary>
		/// Построение одного уровня дерева представления.
		/// </summary>
		/// <param name="entityType">Тип для которого строится представления.</param>
		/// <param name="level">Уровень в дереве.</param>
		/// <param name="parent">Родительский тип на уровне выше.</param>
		private void BuildTreeLevel(EntityType entityType, int level = 0, EntityType parent = null)
		{
			// Tree keys are type names; the root has an empty ParentId. A type reachable twice
			// gives duplicate keys.
			var viewModel = new EntityTypeNodeViewModel(entityType, this)
			{
				ParentId = parent?.Name ?? string.Empty,
				Level = level
			};
			ItemsSource.Add(viewModel);
			level++;
			foreach (var childType in entityType.GetChildTypes(false))
			{
				BuildTreeLevel(childType, level, entityType);
			}
		}

		public void OnCommonTypeDisplayNameChanged()
		{
			OnPropertyChanged(nameof(CommonTypeDisplayName));
		}
	}
}
