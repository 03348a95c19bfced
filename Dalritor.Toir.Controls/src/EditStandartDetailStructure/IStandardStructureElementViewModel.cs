using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows.Media;

using Dalritor.Core.DataStruct;
using Dalritor.Toir.Entities.Dictionary;
using Dalritor.Toir.Entities.Documents;
using Dalritor.Toir.Entities.ToirObjectStructure;

namespace Dalritor.Toir.Controls.EditStandartDetailStructure
{
    /// <summary>
    /// Интерфейс модели элемента структуры для редактирования стандартного объекта
    /// </summary>
    internal interface IStandardStructureElementViewModel
    {
        /// <summary>
        /// Является ли объектом наделившим статусом, отличным от "Фиктивный"
        /// </summary>
        bool IsNotFiction { get; }
        
        /// <summary>
        /// Устанавливается ли признак "Первая группа безопасности" для элемента структуры
        /// </summary>
        bool IsPervayaGruppaBezopasnosti { get; set; }

        /// <summary>
        /// Доступен ли для редактирования параметр "Первая группа безопасности"
        /// </summary>
        bool IsPervayaGruppaBezopasnostiVisible { get; }

        /// <summary>
        /// Флаг, указывающий, как воспринимать объект при вызове метода конвертации.
        /// </summary>
        /// <remarks>
        /// В случае, если объект не может сконвертирован в ТО, после вызова метода конвертации флаг все равно будет иметь значение false.
        /// </remarks>
        bool ShouldBeConverted { get; set; }
        
        /// <summary>
        /// Является ли возможным выполнение конвертации в ТО
        /// </summary>
        bool IsConvertable { get; }
        
        /// <summary>
        /// Возвращает тип ТО модели
        /// </summary>
        string Name { get; }
        
        /// <summary>
        /// Код папки, в ЕТО объекта
        /// </summary>
        string PdoFolderCode { get; set; }
        /// <summary>
        /// Максимальная длина кода папки
        /// </summary>
        int MaxLengthOfPdoFolderCode { get; }
        /// <summary>
        /// Набор значений кода папки
        /// </summary>
        IEnumerable<string> PdoFolderCodeItemList { get; }
        /// <summary>
        /// Доступен ли код папки для редактирования
        /// </summary>
        bool IsPdoFolderCodeEditable { get;}

        /// <summary>
        /// Номер объекта в ЕТО
        /// </summary>
        string NumberInPdoFolder { get; set; }
        /// <summary>
        /// Максимальная длина номера объекта
        /// </summary>
        int MaxLengthOfNumberInPdoFolder { get; }

        /// <summary>
        /// Список классификаторов признаков паспорта, доступных с признаком частоты
        /// </summary>
        IEnumerable<KlassifikatorPriznakovPasporta> PassportCharacteristics { get; }
        /// <summary>
        /// Признак паспорта
        /// </summary>
        KlassifikatorPriznakovPasporta SelectedPassportCharacteristic { get; set; }
        
        /// <summary>
        /// Наименование признака паспорта
        /// </summary>
        string SelectedPassportCharacteristicName { get; }

        /// <summary>
        /// Набор потенциальных производителей
        /// </summary>
        IEnumerable<IEntity> Manufacturers { get; }
        /// <summary>
        /// Потенциальный производитель
        /// </summary>
        IEntity SelectedManufacturer { get; set; }

        /// <summary>
        /// Наименование производителя
        /// </summary>
        string SelectedManufacturerName { get; }

        /// <summary>
        /// Команда для вызова окна "Счетчики и ресурсы"
        /// </summary>
        ICommand EditCountersAndResourcesHistoryCommand { get; }
        
        /// <summary>
        /// Потомки
        /// </summary>
        ObservableCollection<IStandardStructureElementViewModel> VisibleChildren { get; }

        /// <summary>
        /// Пиктограмма модели
        /// </summary>
        ImageSource Image { get; }

        /// <summary>
        /// Родитель
        /// </summary>
        IStandardStructureElementViewModel Parent { get; }

        /// <summary>
        /// Строка отображения задания счетчиков и ресурсов
        /// </summary>
        string CountersAndResourcesString { get; }

        /// <summary>
        /// Стандартное объект ТОиР
        /// </summary>
        BaseStandardToirObject StandardToirObject { get; set; }

        /// <summary>
        /// Документ создания/регистрации
        /// </summary>
        BaseDocument DefaultBaseDocument { get; set; }
    }
}
