using System;

using Dalritor.Core.Common.Collections;
using Dalritor.Toir.Entities;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.History;
using Dalritor.Toir.Entities.ToirObjectStructure;
using System.Windows.Media;
using System.Windows.Input;

namespace Dalritor.Toir.Controls.EditDetailStructure
{
    /// <summary>
    /// Представление для отображения элемента структуры при ее редактировании
    /// </summary>
    internal interface IStructureElementViewModel
    {
        /// <summary>
        /// Установка видимости закрытых работ
        /// </summary>
        /// <param name="areItemsWithoutResourceVisible">Видим ли объект без работ</param>
        void BuildVisibleChildren(bool areItemsWithoutResourceVisible);

        /// <summary>
        /// Список видимых потомков
        /// </summary>
        ObservableList<IStructureElementViewModel> VisibleChildren { get; }

        /// <summary>
        /// Имя
        /// </summary>
        string Name { get;  }

        /// <summary>
        /// Является ли уникальным
        /// </summary>
        bool IsUnique { get; }

        /// <summary>
        /// Инвентарный номер
        /// </summary>
        string InventoryNumber { get; set; }

        /// <summary>
        /// Заводской номер
        /// </summary>
        string FactoryNumber { get; set; }

        /// <summary>
        /// Список классификаторов признаков паспорта, которые доступны с признаком частоты
        /// </summary>
        KlassifikatorPriznakovPasporta[] PassportCharacteristics { get; }

        /// <summary>
        /// Выбранный классификатор
        /// </summary>
        KlassifikatorPriznakovPasporta SelectedPassportCharacteristic { get; set; }

        /// <summary>
        /// Имя выбранного классификатора
        /// </summary>
        string SelectedPassportCharacteristicName { get; }

        /// <summary>
        /// Дата установки
        /// </summary>
        /// <remarks>
        /// Может быть null для папок
        /// </remarks>
        DateTime? InstallDate { get; set; }

        /// <summary>
        /// Минимальная дата установки
        /// </summary>
        DateTime MinimumInstallDate { get; set; }

        /// <summary>
        /// Максимальная дата установки
        /// </summary>
        DateTime MaximumInstallDate { get; }

        /// <summary>
        /// Дата начала эксплуатации.
        /// </summary>
        /// <remarks>
        /// Может быть null для папок.
        /// </remarks>
        DateTime? OperationStartDate { get; set; }

        /// <summary>
        /// Дата производства
        /// </summary>
        DateTime? ProductionDate { get; set; }

        /// <summary>
        /// Возможность редактирования даты
        /// </summary>
        bool AllowEditInstallDate { get; }

        /// <summary>
        /// Команда вызова окна задания счетчиков и ресурсов
        /// </summary>
        ICommand EditCountersAndResourcesCommand { get; }

        /// <summary>
        /// Команда вызова окна задания начального выброса
        /// </summary>
        ICommand EditInitialDischargeCommand { get; }

        /// <summary>
        /// Пиктограмма
        /// </summary>
        ImageSource Image { get; }

        /// <summary>
        /// Фон
        /// </summary>
        Brush Background { get; }

        /// <summary>
        /// Возможно ли редактирование
        /// </summary>
        bool Editable { get; }

        /// <summary>
        /// История перемещения
        /// </summary>
        MovementHistory MovementHistory { get; }

        /// <summary>
        /// Является ли объект удаленным
        /// </summary>
        bool Deleted { get; set; }

        /// <summary>
        /// Видимо ли
        /// </summary>
        bool IsVisibleWhenFiltered { get;}

        /// <summary>
        /// Строка, предаставляющая список заданных для объекта счетчиков и ресурсов
        /// </summary>
        string CountersAndResourcesViewModelString { get; }

        /// <summary>
        /// Строка, предаставляющая список начальной выброски
        /// </summary>
        string IsThereAnyInitialDischarge { get; }

        /// <summary>
        /// Документ создания
        /// </summary>
        BaseDocument DefaultBaseDocument { get; set; }

        /// <summary>
        /// Необходимо ли отображать объект с отсутствующей работой
        /// </summary>
        bool MustForceVisibilityForFolder { get; }

        /// <summary>
        /// Команда для вызова окна работ
        /// </summary>
        ICommand EditWorkSetsCommand { get; }

        /// <summary>
        /// Строка с датой последнего ремонта
        /// </summary>
        string LastRepairDateString { get; }
    }
}
