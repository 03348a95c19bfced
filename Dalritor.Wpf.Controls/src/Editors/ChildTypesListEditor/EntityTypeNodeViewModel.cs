using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;
using System;
using System.Linq;

namespace Dalritor.Wpf.Controls.Editors.ChildTypesListEditor
{
	/// <summary>
	/// Узел дерева - модель представления данных.
	/// </summary>
	public class EntityTypeNodeViewModel : ViewModelBase
	{
		private readonly ChildTypesListEditorFormViewModel _owner;

		/// <summary>
		/// Инициализирует новый экземпляр класса <see cref="EntityTypeNodeViewModel"/>.
		/// </summary>
		/// <param name="entityType">Тип сущности.</param>
		/// <param name="owner">Родительская модель узла.</param>
		public EntityTypeNodeViewModel(EntityType entityType, ChildTypesListEditorFormViewModel owner)
		{
			_owner = owner;
			EntityType = entityType ?? throw new ArgumentNullException(nameof(entityType));
		}

		/// <summary>
		/// Получает тип сущности.
		/// </summary>
		public EntityType EntityType { get; }

		/// <summary>
		/// Получает идентификатор узла дерева.
		/// </summary>
		public string Id => EntityType.Name;

		private bool _checked;
		/// <summary>
		/// Получает или устанавливает, установлена ли отметка на узле или нет.
		/// </summary>
		public bool Checked
		{
			get { return _checked; }
			set
			{
				SetPropertyValue(ref _checked, value, "Checked");
				// Each check change refreshes the common-type label, including every change made
				// while cascading.
				_owner.OnCommonTypeDisplayNameChanged();
			}
		}

		private bool _isExpanded;
		/// <summary>
		/// Получает или устанавливает, развернут ли узел.
		/// </summary>
		public bool IsExpanded
		{
			get { return _isExpanded; }
			// Raises DisplayName and RecursiveMode too, because RecursiveMode depends on the
			// expanded state.
			set { SetPropertyValue(ref _isExpanded, value, "IsExpanded", "DisplayName", "RecursiveMode"); }
		}

		/// <summary>
		/// Название узла.
		/// </summary>
		public string DisplayName => EntityType.DisplayName;

		/// <summary>
		/// Получает или устанавливает идентификатор родителя.
		/// </summary>
		public string ParentId { get; set; }

		/// <summary>
		/// Получает или устанавливает уровень узла.
		/// </summary>
		public int Level { get; set; }

		/// <summary>
		/// Получает, показывает ли узел данные в рекурсивном режиме (если свёрнут и есть дочерние элементы).
		/// </summary>
		public bool RecursiveMode => !IsExpanded && _owner.ItemsSource.Any(item => item.ParentId == Id);
	}
}
