using System;
using System.Xml.Serialization;
using Dalritor.Core.DataStruct.ListViews;
using Dalritor.Core.DataStruct.ListViews.DxEnums;
using Dalritor.Core.Services.ListViewSettings.FormatCondition;

namespace Dalritor.Core.Services.ListViewSettings
{
    /// <summary>
    /// Класс сохраняемых настроек вида
    /// </summary>
    [Serializable]
    public class ListViewInfo
    {
        /// <summary>
        /// Ctor
        /// </summary>
        public ListViewInfo()
        {
        }

        /// <summary>
        /// Тип сущности
        /// </summary>
        public string EntityTypeName { get; set; }

        /// <summary>
        /// Свойства
        /// </summary>
        public ListViewPropertyInfo[] Properties { get; set; }

        /// <summary>
        /// Группы колонок
        /// </summary>
        public ListViewBandInfo[] Bands { get; set; }

        /// <summary>
        /// Настройки детализации
        /// </summary>
        public ListViewInfo DetailSettings { get; set; }

        /// <summary>
        /// Закголовок
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Тип вида
        /// </summary>
        public GridViewStyle ViewType { get; set; }

        /// <summary>
        /// Комплексный фильтр
        /// </summary>
        public string Filter { get; set; }

        /// <summary>
        /// Показывать дочерние типы
        /// </summary>
        public bool ShowChildTypes { get; set; }

        /// <summary>
        /// Показывать только указанные дочерние типы
        /// </summary>
        public string ShowSpecificChildTypes { get; set; }

        /// <summary>
        /// Изменять размер
        /// </summary>
        public bool AllowResizing { get; set; }

        /// <summary>
        /// Менять порядок колонок
        /// </summary>
        public bool AllowColumnMoving { get; set; }

        /// <summary>
        /// Автоподборк ширины колонок
        /// </summary>
        public bool AutoWidth { get; set; }

        /// <summary>
        /// Разрешить использование функции Best Fit
        /// </summary>
        public bool AllowBestFit { get; set; }

        /// <summary>
        /// Область применения Best Fit ко всем столбцам
        /// </summary>
        public int BestFitArea { get; set; }

        /// <summary>
        /// Режим применения автоподобра
        /// </summary>
        public int BestFitMode { get; set; }

        /// <summary>
        /// Применить Best Fit при построении
        /// </summary>
        public bool ApplyBestFit { get; set; }

        /// <summary>
        /// Показывать заголовки колонок
        /// </summary>
        public bool ShowColumnHeaders { get; set; }

        
        // Объединение групп

        /// <summary>
        /// Разрешить изменение группы колонки
        /// </summary>
        public bool AllowChangeColumnParent { get; set; }

        /// <summary>
        /// Разрешить изменение группы
        /// </summary>
        public bool AllowChangeBandParent { get; set; }

        /// <summary>
        /// Разрешить перемещать группы
        /// </summary>
        public bool AllowBandMoving { get; set; }

        /// <summary>
        /// Разрешить менять размер групп
        /// </summary>
        public bool AllowBandResizing { get; set; }

        /// <summary>
        /// Показывать панель групп
        /// </summary>
        public bool ShowBandsPanel { get; set; }

        
        // Dragg&Drop

        /// <summary>
        /// Разрешить перетаскивать колонки в область перетаскивания
        /// </summary>
        public bool AllowMoveColumnToDropArea { get; set; }

        /// <summary>
        /// Показывать иконки дерева
        /// </summary>
        public bool ShowNodeImages { get; set; }

        /// <summary>
        /// Показывать поле суммирований - другие суммирования
        /// </summary>
        public bool ShowTotalSummary { get; set; }

        /// <summary>
        /// Показывать поле суммирований - фиксировать суммирования
        /// </summary>
        public bool ShowFixedTotalSummary { get; set; }

        /// <summary>
        /// Режим отображения подытогов
        /// </summary>
        public int GroupSummaryDisplayMode { get; set; }

        /// <summary>
        /// Итоговые поля суммирования
        /// </summary>
        public ListViewSummaryInfo[] Summaries { get; set; }

        /// <summary>
        /// Итоговые поля суммирования
        /// </summary>
        public ListViewSummaryInfo[] GroupSummaries { get; set; }

        /// <summary>
        /// Показывать подвалы групп
        /// </summary>
        public bool ShowGroupFooters { get; set; }

        /// <summary>
        /// Показывать сгупированные колонки
        /// </summary>
        public bool ShowGroupedColumns { get; set; }

        /// <summary>
        /// Разрешить частичную группировку
        /// </summary>
        public bool AllowPartialGrouping { get; set; }

        /// <summary>
        /// Разрешить группировку
        /// </summary>
        public bool AllowGrouping { get; set; }

        /// <summary>
        /// Показывать панель группировки
        /// </summary>
        public bool ShowGroupPanel { get; set; }

        /// <summary>
        /// Разрешить фиксировать группы
        /// </summary>
        public bool? AllowFixedGroups { get; set; }

        /// <summary>
        /// Режим отображения панели фильтров
        /// </summary>
        public int ShowFilterPanelMode { get; set; }

        /// <summary>
        /// Показывать фильтрации в шапке колонки
        /// </summary>
        public bool ShowAutoFilterRow { get; set; }

        /// <summary>
        /// Фильтры колонок
        /// </summary>
        public bool AllowColumnFiltering { get; set; }

        /// <summary>
        /// Разрешить фильтры
        /// </summary>
        public bool AllowFilterEditor { get; set; }

        /// <summary>
        /// Критерий фильрации нод
        /// </summary>
        public int FilterMode { get; set; }

        /// <summary>
        /// Выводить ноды при фильтрации
        /// </summary>
        public bool ExpandNodesOnFiltering { get; set; }

        /// <summary>
        /// Показывать панель поиска
        /// </summary>
        public int ShowSearchPanelMode { get; set; }

        /// <summary>
        /// Режим поиска для панели
        /// </summary>
        public int SearchPanelFindMode { get; set; }

        /// <summary>
        /// Возможность сортировать 
        /// </summary>
        public bool AllowSorting { get; set; }

        /// <summary>
        /// Разрешить использование условного форматирования через контестное меню
        /// </summary>
        public bool AllowConditionalFormattingMenu { get; set; }

        /// <summary>
        /// Разрешить использование условного форматирования - условное форматирование
        /// </summary>
        public bool AllowConditionalFormattingManager { get; set; }

        /// <summary>
        /// Разрешить объединение ячеек
        /// </summary>
        public bool AllowCellMerge { get; set; }

        /// <summary>
        /// Максимальное кол-во строк
        /// </summary>
        public int? MaxRowNumber { get; set; }

        /// <summary>
        /// Показывать навигатор
        /// </summary>
        public bool ShowDataNavigator { get; set; }

        /// <summary>
        /// Показывать чекбоксы
        /// </summary>
        public bool ShowCheckboxes { get; set; }

        /// <summary>
        /// Показывать номер строки
        /// </summary>
        public bool ShowRowNumbers { get; set; }

        /// <summary>
        /// Свойство, которые указывает на родительский элемент
        /// </summary>
        public string ParentPropertyName { get; set; }

        /// <summary>
        /// Условное форматирование
        /// </summary>
        [XmlArrayItem(typeof(FormatConditionInfo))]
        [XmlArrayItem(typeof(TopBottomRuleFormatConditionInfo))]
        [XmlArrayItem(typeof(UniqueDuplicateRuleFormatConditionInfo))]
        [XmlArrayItem(typeof(ColorScaleFormatConditionInfo))]
        [XmlArrayItem(typeof(DataBarFormatConditionInfo))]
        [XmlArrayItem(typeof(IconSetFormatConditionInfo))]
        public FormatConditionBaseInfo[] FormatConditions { get; set; }
    }
}
