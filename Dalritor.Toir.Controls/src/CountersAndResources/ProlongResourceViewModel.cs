namespace Dalritor.Toir.Controls.CountersAndResources
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Windows;
	using System.Windows.Media;
	using Dalritor.Core.Common.Collections;
	using Dalritor.Core.Common.UI;
	using Dalritor.Core.DataStruct;
	using Dalritor.Core.DataStruct.EntityCollections;
	using Dalritor.Core.DataStruct.Services;
	using Dalritor.Core.Extensions;
	using Dalritor.Toir.Entities;
	using Dalritor.Toir.Entities.Documents;
	using Dalritor.Toir.Entities.Models.EditDetailStructure;
	using Dalritor.Toir.Entities.ToirObjectStructure;
	using Dalritor.Toir.Interfaces.Entity;
	using Dalritor.Wpf.Controls.Controls;
	using Dalritor.Wpf.Controls.Core;
	using Dalritor.Wpf.Controls.DataStruct.Commands;

	internal class ProlongResourceViewModel : ViewModelBase
	{
		/// <summary>
		/// Корневой обработчик (владелец).
		/// </summary>
		private readonly ProlongResourcesViewModel _owner;

		/// <summary>
		/// Дети, отображаемые в иерархии.
		/// </summary>
		private readonly List<ProlongResourceViewModel> _childrenForTree;

		/// <summary>
		///  Указывает, что объект должен отобразиться.
		/// </summary>
		private readonly bool _isVisible;

		/// <summary>
		/// Принадлежит свойству <see cref="Name"/>.
		/// </summary>
		private string _name;

		/// <summary>
		/// Принадлежит <see cref="FactoryNumber"/>.
		/// </summary>
		private string _factoryNumber;

		/// <summary>
		/// Принадлежит свойству <see cref="OperationStartDate"/>.
		/// </summary>
		private DateTime? _operationStartDate;

		/// <summary>
		/// Создает экземпляр класса <see cref="ProlongResourceViewModel"/>.
		/// </summary>
		/// <param name="owner"> Корневой обработчик (владелец). </param>
		/// <param name="detailModel"> Модель детали. </param>
		/// <param name="uiApplicationService"> Сервис представления приложения. </param>
		/// <param name="dataStructService"> Менеджер работы с моделью. </param>
		/// <param name="entityManager"> Сервис работы с сущностями. </param>
		/// <param name="entityCommandFactory"> Фабрика комманд работы с сущностями. </param>
		/// <param name="entityRepositoryFactory"> Фабрика репозиториев для коллекций сущностей. </param>
		/// <param name="uiEntityManager"> Менеджер работы с сущностями (без учета Dsm). </param>
		/// <exception cref="ArgumentNullException">
		/// Выдается, если одно из значений owner, detailModel имеет значение null. 
		/// </exception>
		public ProlongResourceViewModel(
			ProlongResourcesViewModel owner,
			DetailModel detailModel,
			IUIApplicationService uiApplicationService,
			IDataStructService dataStructService,
			IEntityManager entityManager,
			IEntityCommandFactory entityCommandFactory,
			IEntityRepositoryFactory entityRepositoryFactory,
			IUIEntityManager uiEntityManager)
		{
			if (owner == null)
			{
				throw new ArgumentNullException(nameof(owner));
			}

			if (detailModel == null)
			{
				throw new ArgumentNullException(nameof(detailModel));
			}

			// The icon is an ImageSource made on the UI thread, so a row built on a worker thread
			// marshals that call to the dispatcher.
			var dispatcher = Application.Current.Dispatcher;
			if (dispatcher.CheckAccess())
			{
				this.Image = UIObjectInfo.GetInfo(detailModel.ToirObject).Icon;
			}
			else
			{
				dispatcher.Invoke(() =>
				{
					this.Image = UIObjectInfo.GetInfo(detailModel.ToirObject).Icon;
				});
			}

			_owner = owner;
			ToirObject = detailModel.ToirObject;
			// Children are built before this row's visibility, because _isVisible reads the
			// children's own flags.
			_childrenForTree = new List<ProlongResourceViewModel>(detailModel.Children.Select(
				m => new ProlongResourceViewModel(_owner, m, uiApplicationService, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager)));

			VisibleChildren = new ObservableList<ProlongResourceViewModel>();

			// Для изделий вычисляем видимость родственных узлов.
			_isVisible = this.HasResource || _childrenForTree.Any(c => c._isVisible);

			// The call recurses through visible children, so nodes under hidden branches are never
			// filled and are never part of VisibleChildren.
			RefillListOfVisibleChildren();
			ResetPublicProperties();

			// ToirObject is set after construction through the initializer, so the nested view
			// model does not see it during its own constructor.
			ResourcesViewModel = new EditCountersAndResourcesViewModel(this, null, uiApplicationService, dataStructService, entityManager, entityCommandFactory, entityRepositoryFactory, uiEntityManager)
			{
				ToirObject = this.ToirObject
			};
		}

		/// <summary>
		/// Заполняет свойство <see cref="VisibleChildren"/>.
		/// </summary>
		private void RefillListOfVisibleChildren()
		{
			VisibleChildren.ReplaceContents(_childrenForTree.Where(ch => ch._isVisible));
			VisibleChildren.ForEach(vc => vc.RefillListOfVisibleChildren());
		}

		/// <summary>
		/// Признак того, что объект имеет хотя бы один ресурс.
		/// </summary>
		private bool HasResource
		{
			get
			{
				return ToirObject is BazovoeOsnovnoeIzdelieVS || ToirObject is Aircraft;
			}
		}

		/// <summary>
		/// Задает значения для свойств.
		/// </summary>
		private void ResetPublicProperties()
		{
			// An aircraft row always shows a fixed label rather than the object's text.
			Name = this.ToirObject is Aircraft? "Планер" : this.ToirObject.ToString();
			FactoryNumber = this.ToirObject.Zavodskoj_nomer;
			OperationStartDate = this.ToirObject.Data_nachala_ekspluatacii;
		}

		/// <summary>
		/// Видимые объекты
		/// </summary>
		public ObservableList<ProlongResourceViewModel> VisibleChildren { get; }

		/// <summary>
		/// Наименование.
		/// </summary>
		public string Name
		{
			get
			{
				return _name;
			}

			set
			{
				this.SetPropertyValue(ref _name, value);
			}
		}

		/// <summary>
		/// Заводской номер.
		/// </summary>
		public string FactoryNumber
		{
			get
			{
				return _factoryNumber;
			}

			set
			{
				this.SetPropertyValue(ref _factoryNumber, value);
			}
		}

		/// <summary>
		/// Принадлежит свойству <see cref="IsChecked"/>.
		/// </summary>
		private bool _isChecked;

		/// <summary>
		/// Выбрано ли значение для дальнейшей конвертации.
		/// </summary>
		public bool IsChecked
		{
			get
			{
				return _isChecked;
			}

			set
			{
				this.SetPropertyValue(ref _isChecked, value);
			}
		}

		/// <summary>
		/// Дата начала эксплуатации.
		/// </summary>
		public DateTime? OperationStartDate
		{
			get
			{
				return _operationStartDate;
			}

			set
			{
				this.SetPropertyValue(ref _operationStartDate, value);
			}
		}

		/// <summary>
		/// Собственно ВП.
		/// </summary>
		public BaseRealToirObject ToirObject { get; }

		/// <summary>
		/// Изображение ВП.
		/// </summary>
		public ImageSource Image { get; private set;}
		
		/// <summary>
		/// Признак того, что данный объект доступен для редактирования.
		/// </summary>
		public bool Editable => this.ToirObject is BazovoeOsnovnoeIzdelieVS;

		/// <summary>
		/// Документ основание. По умолчанию устанавливается для всех ВП.
		/// </summary>
		public BaseDocument DefaultBaseDocument
		{
			get
			{
				return _owner.DefaultBaseDocument;
			}

			set
			{
				// Setting the document here updates the owner, so every row shares one basis
				// document.
				_owner.DefaultBaseDocument = value;
			}
		}

		/// <summary>
		/// Модель представления счётчиков и ресурсов ВП.
		/// </summary>
		public EditCountersAndResourcesViewModel ResourcesViewModel { get; }

		/// <summary>
		/// Определяет, что это корневой элемент.
		/// </summary>
		public bool IsRootToirObject
		{
			get
			{
				return object.Equals(ToirObject, _owner.RootObject);
			}
		}

		#region Получение моделей
		/// <summary>
		/// Возвращает все добавленные ресурса для данного <see cref="ToirObject"/>
		/// </summary>
		/// <returns> Все добавленные ресурса для данного <see cref="ToirObject"/>. </returns>
		public IEnumerable<IResource> GetAddedResources()
		{
			// Returns what was added in this row's resource editor only.
			return ResourcesViewModel.GetAddedResources();
		}
		#endregion Получение моделей
	}
}
