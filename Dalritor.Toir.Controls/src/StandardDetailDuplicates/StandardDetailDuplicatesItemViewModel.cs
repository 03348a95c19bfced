using System;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Models.StandardDetailDuplicates;
using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Toir.Controls.StandardDetailDuplicates
{
	/// <summary>
	/// Модель строк представления дубликатов ТИ
	/// </summary>
	internal class StandardDetailDuplicatesItemViewModel : ViewModelBase
	{
		/// <summary>
		/// Модель строки
		/// </summary>
		private readonly StandardDetailDuplicatesItemModel _model;

		/// <summary>
		/// Родительская модель
		/// </summary>
		private readonly StandardDetailsDuplicatesViewModel _parent;

		/// <summary>
		/// Выбрана ли модель
		/// </summary>
		private bool _isSelected;

		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="model">Модель строки</param>
		/// <param name="parent">Родительская модель</param>
		public StandardDetailDuplicatesItemViewModel(StandardDetailDuplicatesItemModel model, StandardDetailsDuplicatesViewModel parent)
		{
			// Both arguments are required: every property reads _model, and IsSelected notifies
			// _parent.
			if (model == null)
				throw new ArgumentNullException(nameof(model));
			if (parent == null)
				throw new ArgumentNullException(nameof(parent));

			_model = model;
			_parent = parent;
		}

		/// <summary>
		/// Наименование запаса
		/// </summary>
		public BaseNameToirObject StockName => _model.StockName;

		/// <summary>
		/// ТИ
		/// </summary>
		public BaseStandardToirObjectStructure StandardToirObjectStructure => _model.StandardToirObjectStructure;

		/// <summary>
		/// Название ТИ
		/// </summary>
		public string StandardToirObjectStructureName
		{
			// Null item values become empty strings so the grid cells show blanks instead of
			// failing.
			get { return _model.StandardToirObjectStructure == null ? String.Empty : _model.StandardToirObjectStructure.ToString(); }
		}

		/// <summary>
		/// UID ТИ
		/// </summary>
		public string StandardToirObjectStructureUid
		{
			// Same empty-string rule as the name, applied to the UID.
			get { return _model.StandardToirObjectStructure == null ? String.Empty : _model.StandardToirObjectStructure.UID.ToString(); }
		}

		/// <summary>
		/// Входит ли ТИ в состав другого ТИ
		/// </summary>
		public string InComposition
		{
			// An empty string is returned when either the item or its parent list is null.
			get { return _model.StandardToirObjectStructure == null || _model.StandardToirObjectStructure.grid_Roditeli == null ? String.Empty : _model.StandardToirObjectStructure.grid_Roditeli; }
		}

		/// <summary>
		/// Показатели
		/// </summary>
		public string Counters
		{
			get { return _model.CountersName; }
		}

		/// <summary>
		/// Количество показателей
		/// </summary>
		public int CountersCount
		{
			get { return _model.CountersCount; }
		}

		/// <summary>
		/// Количество РИ
		/// </summary>
		public int RealDetailsCount
		{
			get { return _model.RealDetailsCount; }
		}

		/// <summary>
		/// Количество ресурсов по ТИ
		/// </summary>
		public int StandardResourcesCount
		{
			get { return _model.ResourcesOfStandartDetailCount; }
		}

		/// <summary>
		/// Количество ресурсов по РИ
		/// </summary>
		public int RealResourcesCount
		{
			get { return _model.ResourcesOfRealDetailCount; }
		}

		/// <summary>
		/// Количество исходных данных
		/// </summary>
		public int InitialDatasCount
		{
			get { return _model.InitialDatasCount; }
		}

		/// <summary>
		/// Наименование на русском
		/// </summary>
		public string StockNameNameRus
		{
			// The three StockName columns below each return an empty string when no stock name is
			// set.
			get { return _model.StockName == null ? String.Empty : _model.StockName.Naimenovanie_RUS; }
		}

		/// <summary>
		/// Чертежный номер
		/// </summary>
		public string StockNameDraftingNumber
		{
			get { return _model.StockName == null ? String.Empty : _model.StockName.Chertezhnij_nomer; }
		}

		/// <summary>
		/// Код
		/// </summary>
		public string StockNameCode
		{
			get { return _model.StockName == null ? String.Empty : _model.StockName.Code; }
		}

		/// <summary>
		/// Выбрана ли модель
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			// The parent is told on every assignment, even if the value did not change, so that
			// the merge command can re-check whether it is enabled from the current selection.
			set
			{
				SetPropertyValue(ref _isSelected, value, nameof(IsSelected));
				_parent.OnMergeDuplicatesCommandIsEnablePropertyChanged();
			}
		}
	}
}
