namespace Dalritor.Common.Resource.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   Ищет локализованную строку, similar to Из SQL.
        /// </summary>
        public static string ModelName_Import_SQL {
            get {
                return ResourceManager.GetString("ModelName_Import_SQL", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Из файла в текстовом формате.
        /// </summary>
        public static string ModelName_Import_Text {
            get {
                return ResourceManager.GetString("ModelName_Import_Text", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Из Excel-файла.
        /// </summary>
        public static string ModelName_Import_XLS {
            get {
                return ResourceManager.GetString("ModelName_Import_XLS", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Из xml-файла в формате SVOD.
        /// </summary>
        public static string ModelName_Import_XML {
            get {
                return ResourceManager.GetString("ModelName_Import_XML", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Из xml-файла в формате 1С 7.7.
        /// </summary>
        public static string ModelName_Import_XMLFrom1S77 {
            get {
                return ResourceManager.GetString("ModelName_Import_XMLFrom1S77", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Загрузка данных.
        /// </summary>
        public static string ModelName_ImportData {
            get {
                return ResourceManager.GetString("ModelName_ImportData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Параметры.
        /// </summary>
        public static string ModelName_ImportOptionsMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ImportOptionsMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Параметры, используемые при импорте данных..
        /// </summary>
        public static string ModelName_ImportOptionsMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ImportOptionsMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Формула вычисления уникальных значений.
        /// </summary>
        public static string ModelName_ImportUniqueFormulaMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ImportUniqueFormulaMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Формула для вычисления уникальных значений (используется при совмещении загружаемых данных с существующими в БД)..
        /// </summary>
        public static string ModelName_ImportUniqueFormulaMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ImportUniqueFormulaMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Св-во "Включать в проверку всех потомков базового типа".
        /// </summary>
        public static string ModelName_IncludeBaseTypeCheckList {
            get {
                return ResourceManager.GetString("ModelName_IncludeBaseTypeCheckList", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Если значение св-ва "Включать в проверку всех потомков базового типа" у списка = true, то при указании значения текущего списка в проверке одноименного св-ва для других списков, где данный список является базовым типом, необходимо вносить это базовое значение..
        /// </summary>
        public static string ModelName_IncludeBaseTypeCheckListDescription {
            get {
                return ResourceManager.GetString("ModelName_IncludeBaseTypeCheckListDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Доступные индексы.
        /// </summary>
        public static string ModelName_IndexesDescription {
            get {
                return ResourceManager.GetString("ModelName_IndexesDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Доступные индексы.
        /// </summary>
        public static string ModelName_IndexesDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IndexesDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Условие включения индекса.
        /// </summary>
        public static string ModelName_IndexFilter {
            get {
                return ResourceManager.GetString("ModelName_IndexFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Стиль разметки элементов управления Infragistics.
        /// </summary>
        public static string ModelName_InfragisticsControlsStyleName {
            get {
                return ResourceManager.GetString("ModelName_InfragisticsControlsStyleName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Описание инструкции пользователя.
        /// </summary>
        public static string ModelName_InstructionsDescription {
            get {
                return ResourceManager.GetString("ModelName_InstructionsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Инструкции пользователя.
        /// </summary>
        public static string ModelName_InstructionsDisplayName {
            get {
                return ResourceManager.GetString("ModelName_InstructionsDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to IsInternalEmail.
        /// </summary>
        public static string ModelName_InternalEmail {
            get {
                return ResourceManager.GetString("ModelName_InternalEmail", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to В ходе реализации алгоритма возникла ошибка. Сущность &apos;{0}&apos; имеет недопустимое значение свойства IdTemplateType = &apos;{1}&apos;.
        /// </summary>
        public static string ModelName_InvalidEntity_Entity {
            get {
                return ResourceManager.GetString("ModelName_InvalidEntity_Entity", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to В ходе реализации алгоритма возникла ошибка. Сущность имеет недопустимое значение св-ва typeTemplate = {0}.
        /// </summary>
        public static string ModelName_InvalidEntity_Type {
            get {
                return ResourceManager.GetString("ModelName_InvalidEntity_Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to flag, указывающий, будет ли тип объявлен, как IsAbstract.
        /// </summary>
        public static string ModelName_IsAbstract_Description {
            get {
                return ResourceManager.GetString("ModelName_IsAbstract_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to IsAbstract.
        /// </summary>
        public static string ModelName_IsAbstract_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsAbstract_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Это предопределенное значение.
        /// </summary>
        public static string ModelName_IsBuiltInValue {
            get {
                return ResourceManager.GetString("ModelName_IsBuiltInValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Это предопределенное значение.
        /// </summary>
        public static string ModelName_IsBuiltInValueDescription {
            get {
                return ResourceManager.GetString("ModelName_IsBuiltInValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак расширения.
        /// </summary>
        public static string ModelName_IsCollapsedByDefaultDescription {
            get {
                return ResourceManager.GetString("ModelName_IsCollapsedByDefaultDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак расширения.
        /// </summary>
        public static string ModelName_IsCollapsedByDefaultDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsCollapsedByDefaultDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак динамически создаваемой сущности.
        /// </summary>
        public static string ModelName_IsDynamic {
            get {
                return ResourceManager.GetString("ModelName_IsDynamic", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to with this property set to True a Text Extension Control will be displayed next to the Command Box. It can be used to view the current input in a stretched multi-line region.
        /// </summary>
        public static string ModelName_IsExtendedDescription {
            get {
                return ResourceManager.GetString("ModelName_IsExtendedDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Расширенный текст.
        /// </summary>
        public static string ModelName_IsExtendedDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsExtendedDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Оценочный параметр.
        /// </summary>
        public static string ModelName_IsGraded {
            get {
                return ResourceManager.GetString("ModelName_IsGraded", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Оценочный параметр.
        /// </summary>
        public static string ModelName_IsGradedDescription {
            get {
                return ResourceManager.GetString("ModelName_IsGradedDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Группировать события (сразу показывать несколько событий в одной ячейке).
        /// </summary>
        public static string ModelName_IsGroupEvents {
            get {
                return ResourceManager.GetString("ModelName_IsGroupEvents", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Группировать события (сразу показывать несколько событий в одной ячейке).
        /// </summary>
        public static string ModelName_IsGroupEventsDescription {
            get {
                return ResourceManager.GetString("ModelName_IsGroupEventsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак группировки.
        /// </summary>
        public static string ModelName_IsGroupingEnabledDescription {
            get {
                return ResourceManager.GetString("ModelName_IsGroupingEnabledDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак группировки.
        /// </summary>
        public static string ModelName_IsGroupingEnabledDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsGroupingEnabledDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак поиска по списку.
        /// </summary>
        public static string ModelName_IsListFilterEnabled {
            get {
                return ResourceManager.GetString("ModelName_IsListFilterEnabled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак поиска по списку.
        /// </summary>
        public static string ModelName_IsListFilterEnabledDescription {
            get {
                return ResourceManager.GetString("ModelName_IsListFilterEnabledDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Включен ли тип в журналирование.
        /// </summary>
        public static string ModelName_IsLoggingSwichedOnDescription {
            get {
                return ResourceManager.GetString("ModelName_IsLoggingSwichedOnDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Включен ли тип в журналирование.
        /// </summary>
        public static string ModelName_IsLoggingSwichedOnDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsLoggingSwichedOnDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пароль.
        /// </summary>
        public static string ModelName_IsPassword {
            get {
                return ResourceManager.GetString("ModelName_IsPassword", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пароль.
        /// </summary>
        public static string ModelName_IsPasswordDescription {
            get {
                return ResourceManager.GetString("ModelName_IsPasswordDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак сразу загружать данные.
        /// </summary>
        public static string ModelName_IsShowDataImmediatelyDescription {
            get {
                return ResourceManager.GetString("ModelName_IsShowDataImmediatelyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак сразу загружать данные.
        /// </summary>
        public static string ModelName_IsShowDataImmediatelyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsShowDataImmediatelyDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to flag, тблица ли это при анализе DataSet.
        /// </summary>
        public static string ModelName_IsTableType_Description {
            get {
                return ResourceManager.GetString("ModelName_IsTableType_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to IsTableType.
        /// </summary>
        public static string ModelName_IsTableType_DisplayName {
            get {
                return ResourceManager.GetString("ModelName_IsTableType_DisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Системный тип.
        /// </summary>
        public static string ModelName_IsTypeForCatalog {
            get {
                return ResourceManager.GetString("ModelName_IsTypeForCatalog", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак системного типа.
        /// </summary>
        public static string ModelName_IsTypeForCatalogDescription {
            get {
                return ResourceManager.GetString("ModelName_IsTypeForCatalogDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Цвет элемента меню.
        /// </summary>
        public static string ModelName_ItemColorDescription {
            get {
                return ResourceManager.GetString("ModelName_ItemColorDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Цвет элемента меню.
        /// </summary>
        public static string ModelName_ItemColorDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ItemColorDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Изображение элемента меню.
        /// </summary>
        public static string ModelName_ItemImageDescription {
            get {
                return ResourceManager.GetString("ModelName_ItemImageDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Список элементов.
        /// </summary>
        public static string ModelName_ItemListDescription {
            get {
                return ResourceManager.GetString("ModelName_ItemListDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Список элементов.
        /// </summary>
        public static string ModelName_ItemListDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ItemListDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Вид содержимого.
        /// </summary>
        public static string ModelName_ItemListMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ItemListMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Fixed list of important data, Common list.
        /// </summary>
        public static string ModelName_ItemListMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ItemListMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Январь.
        /// </summary>
        public static string ModelName_January {
            get {
                return ResourceManager.GetString("ModelName_January", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Июль.
        /// </summary>
        public static string ModelName_July {
            get {
                return ResourceManager.GetString("ModelName_July", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Июнь.
        /// </summary>
        public static string ModelName_June {
            get {
                return ResourceManager.GetString("ModelName_June", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Изображение элемента меню в полный размер.
        /// </summary>
        public static string ModelName_LargeImageDescription {
            get {
                return ResourceManager.GetString("ModelName_LargeImageDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Изображение элемента меню в полный размер.
        /// </summary>
        public static string ModelName_LargeImageDisplayName {
            get {
                return ResourceManager.GetString("ModelName_LargeImageDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Последний.
        /// </summary>
        public static string ModelName_Last {
            get {
                return ResourceManager.GetString("ModelName_Last", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to LastChangedDate.
        /// </summary>
        public static string ModelName_LastChangedDate {
            get {
                return ResourceManager.GetString("ModelName_LastChangedDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Ленивый.
        /// </summary>
        public static string ModelName_Lazy {
            get {
                return ResourceManager.GetString("ModelName_Lazy", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Длина.
        /// </summary>
        public static string ModelName_Length {
            get {
                return ResourceManager.GetString("ModelName_Length", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Разделить список.
        /// </summary>
        public static string ModelName_ListItemSeparator {
            get {
                return ResourceManager.GetString("ModelName_ListItemSeparator", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Разделить список.
        /// </summary>
        public static string ModelName_ListItemSeparatorDescription {
            get {
                return ResourceManager.GetString("ModelName_ListItemSeparatorDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тип элементов списка.
        /// </summary>
        public static string ModelName_ListItemTypeMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ListItemTypeMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тип элементов списка.
        /// </summary>
        public static string ModelName_ListItemTypeMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ListItemTypeMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to ListViewForms параметра.
        /// </summary>
        public static string ModelName_ListViewFormsDescription {
            get {
                return ResourceManager.GetString("ModelName_ListViewFormsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to ListViewForms.
        /// </summary>
        public static string ModelName_ListViewFormsDisplaName {
            get {
                return ResourceManager.GetString("ModelName_ListViewFormsDisplaName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Отчёт в списке.
        /// </summary>
        public static string ModelName_ListViewMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ListViewMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Устанавливает пространство имен отчётной формы (XAF), используемой по умолчанию при запуске отчёта на списке..
        /// </summary>
        public static string ModelName_ListViewMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ListViewMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Описание журналирования для типа.
        /// </summary>
        public static string ModelName_LoggingMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_LoggingMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Описание журналирования.
        /// </summary>
        public static string ModelName_LoggingMetaPropertyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_LoggingMetaPropertyDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Обязательная.
        /// </summary>
        public static string ModelName_Mandatory {
            get {
                return ResourceManager.GetString("ModelName_Mandatory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Обязательная.
        /// </summary>
        public static string ModelName_MandatoryDescription {
            get {
                return ResourceManager.GetString("ModelName_MandatoryDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Обязательное св-во.
        /// </summary>
        public static string ModelName_MandatoryMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_MandatoryMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Значения св-ва, отмеченные как Mandatory, должны быть заполнены..
        /// </summary>
        public static string ModelName_MandatoryMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_MandatoryMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Карта.
        /// </summary>
        public static string ModelName_MapControl {
            get {
                return ResourceManager.GetString("ModelName_MapControl", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Система Веб-картографирования.
        /// </summary>
        public static string ModelName_MapControlDescription {
            get {
                return ResourceManager.GetString("ModelName_MapControlDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Редактор маркера.
        /// </summary>
        public static string ModelName_MapDotEditor {
            get {
                return ResourceManager.GetString("ModelName_MapDotEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Подсказка над элементами карты.
        /// </summary>
        public static string ModelName_MapHintDescription {
            get {
                return ResourceManager.GetString("ModelName_MapHintDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Подсказка элемента карты.
        /// </summary>
        public static string ModelName_MapHintName {
            get {
                return ResourceManager.GetString("ModelName_MapHintName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Разрешать редактирование до сохранения.
        /// </summary>
        public static string ModelName_MappingAllowEditBeforeSave {
            get {
                return ResourceManager.GetString("ModelName_MappingAllowEditBeforeSave", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Текст ссылки.
        /// </summary>
        public static string ModelName_MappingCaption {
            get {
                return ResourceManager.GetString("ModelName_MappingCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Сопоставление.
        /// </summary>
        public static string ModelName_MappingCode {
            get {
                return ResourceManager.GetString("ModelName_MappingCode", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Условия копирования значений ссылочных св-в методов.
        /// </summary>
        public static string ModelName_MappingConditionFilter {
            get {
                return ResourceManager.GetString("ModelName_MappingConditionFilter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Копировать настройки типов.
        /// </summary>
        public static string ModelName_MappingCopyTypesSettings {
            get {
                return ResourceManager.GetString("ModelName_MappingCopyTypesSettings", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Ссылочные св-ва.
        /// </summary>
        public static string ModelName_MappingReferenceProperties {
            get {
                return ResourceManager.GetString("ModelName_MappingReferenceProperties", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Редактор формы.
        /// </summary>
        public static string ModelName_MapPolygonEditor {
            get {
                return ResourceManager.GetString("ModelName_MapPolygonEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Март.
        /// </summary>
        public static string ModelName_March {
            get {
                return ResourceManager.GetString("ModelName_March", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Зачение макс. длины эл-та.
        /// </summary>
        public static string ModelName_MaxItemLengthValue {
            get {
                return ResourceManager.GetString("ModelName_MaxItemLengthValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Зачение макс. длины эл-та.
        /// </summary>
        public static string ModelName_MaxItemLengthValueDescription {
            get {
                return ResourceManager.GetString("ModelName_MaxItemLengthValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Макс. длина.
        /// </summary>
        public static string ModelName_MaxLengthMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_MaxLengthMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Максимальная длина строкового значения св-ва. Если указано 0, то длна не ограничена..
        /// </summary>
        public static string ModelName_MaxLengthMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_MaxLengthMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Зачение макс. длины.
        /// </summary>
        public static string ModelName_MaxLengthValue {
            get {
                return ResourceManager.GetString("ModelName_MaxLengthValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Зачение MaxLength св-ва.
        /// </summary>
        public static string ModelName_MaxLengthValueDescription {
            get {
                return ResourceManager.GetString("ModelName_MaxLengthValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Максимальное значение.
        /// </summary>
        public static string ModelName_MaxValue {
            get {
                return ResourceManager.GetString("ModelName_MaxValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Максимальное значение.
        /// </summary>
        public static string ModelName_MaxValueDescription {
            get {
                return ResourceManager.GetString("ModelName_MaxValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Май.
        /// </summary>
        public static string ModelName_May {
            get {
                return ResourceManager.GetString("ModelName_May", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Единица измерения.
        /// </summary>
        public static string ModelName_MeasureKind {
            get {
                return ResourceManager.GetString("ModelName_MeasureKind", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Описание единицы измерения.
        /// </summary>
        public static string ModelName_MeasureKindDescription {
            get {
                return ResourceManager.GetString("ModelName_MeasureKindDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Вид измерения.
        /// </summary>
        public static string ModelName_MeasureKindMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_MeasureKindMetaProperty", resourceCulture);
            }
        }

        public static string ModelName_MeasureKindMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_MeasureKindMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Сообщение.
        /// </summary>
        public static string ModelName_MessageDisplayName {
            get {
                return ResourceManager.GetString("ModelName_MessageDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Способ реализации метода.
        /// </summary>
        public static string ModelName_MethodDescriptor {
            get {
                return ResourceManager.GetString("ModelName_MethodDescriptor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Способ реализации метода на разных языках программирования.
        /// </summary>
        public static string ModelName_MethodDescriptorDescription {
            get {
                return ResourceManager.GetString("ModelName_MethodDescriptorDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Имя класса возвращаемого метода.
        /// </summary>
        public static string ModelName_MethodReturnTypeName {
            get {
                return ResourceManager.GetString("ModelName_MethodReturnTypeName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Имя класса возвращаемого методом значения.
        /// </summary>
        public static string ModelName_MethodReturnTypeNameDescription {
            get {
                return ResourceManager.GetString("ModelName_MethodReturnTypeNameDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Вид метода.
        /// </summary>
        public static string ModelName_MethodType {
            get {
                return ResourceManager.GetString("ModelName_MethodType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Признак того, является метод ассоциативным или нет. Ассоциативность - это возможность сохранять значения пользовательских св-в метода. Неассоциативные методы этого не поддерживают (например стандартные методы Save и SaveAndClose), что не позволяет их использовать в событиях, генерируемых от пользовательских методов. .
        /// </summary>
        public static string ModelName_MethodTypeDescription {
            get {
                return ResourceManager.GetString("ModelName_MethodTypeDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Используемые типы.
        /// </summary>
        public static string ModelName_MethodUsedTypes {
            get {
                return ResourceManager.GetString("ModelName_MethodUsedTypes", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Список типов, внутри которых необходимо инициализировать метод созданным методом при генерации по модели..
        /// </summary>
        public static string ModelName_MethodUsedTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_MethodUsedTypesDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Диапазон значений.
        /// </summary>
        public static string ModelName_MinMaxMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_MinMaxMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Для числового типа определяет минимальное и максимальное значения. Если значения не указаны, то ограничения нет..
        /// </summary>
        public static string ModelName_MinMaxMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_MinMaxMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Минимальное значение.
        /// </summary>
        public static string ModelName_MinValue {
            get {
                return ResourceManager.GetString("ModelName_MinValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Минимальное значение.
        /// </summary>
        public static string ModelName_MinValueDescription {
            get {
                return ResourceManager.GetString("ModelName_MinValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Понедельник.
        /// </summary>
        public static string ModelName_Monday {
            get {
                return ResourceManager.GetString("ModelName_Monday", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Денежный.
        /// </summary>
        public static string ModelName_Money {
            get {
                return ResourceManager.GetString("ModelName_Money", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Месяц.
        /// </summary>
        public static string ModelName_Month {
            get {
                return ResourceManager.GetString("ModelName_Month", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Ежемесячно.
        /// </summary>
        public static string ModelName_Monthly {
            get {
                return ResourceManager.GetString("ModelName_Monthly", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон Excel-документа.
        /// </summary>
        public static string ModelName_MSExcelPattern {
            get {
                return ResourceManager.GetString("ModelName_MSExcelPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон Excel-документа, используемого при создании документа на основе записи в журнале.
        /// </summary>
        public static string ModelName_MSExcelPatternDescription {
            get {
                return ResourceManager.GetString("ModelName_MSExcelPatternDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон Word-документа.
        /// </summary>
        public static string ModelName_MSWordPattern {
            get {
                return ResourceManager.GetString("ModelName_MSWordPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон Word-документа, используемого при создании документа на основе записи в журнале.
        /// </summary>
        public static string ModelName_MSWordPatternDescription {
            get {
                return ResourceManager.GetString("ModelName_MSWordPatternDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Имя.
        /// </summary>
        public static string ModelName_Name {
            get {
                return ResourceManager.GetString("ModelName_Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Код.
        /// </summary>
        public static string ModelName_Node_Code {
            get {
                return ResourceManager.GetString("ModelName_Node_Code", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Действительно с.
        /// </summary>
        public static string ModelName_Node_DateFrom {
            get {
                return ResourceManager.GetString("ModelName_Node_DateFrom", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Действительно по.
        /// </summary>
        public static string ModelName_Node_DateTo {
            get {
                return ResourceManager.GetString("ModelName_Node_DateTo", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Наименование.
        /// </summary>
        public static string ModelName_Node_Description {
            get {
                return ResourceManager.GetString("ModelName_Node_Description", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Выбрано.
        /// </summary>
        public static string ModelName_Node_Selected {
            get {
                return ResourceManager.GetString("ModelName_Node_Selected", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тип.
        /// </summary>
        public static string ModelName_Node_Type {
            get {
                return ResourceManager.GetString("ModelName_Node_Type", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Не установлен.
        /// </summary>
        public static string ModelName_None {
            get {
                return ResourceManager.GetString("ModelName_None", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to (не выбрано).
        /// </summary>
        public static string ModelName_NoSet {
            get {
                return ResourceManager.GetString("ModelName_NoSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Уведомление.
        /// </summary>
        public static string ModelName_Notification {
            get {
                return ResourceManager.GetString("ModelName_Notification", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тело письма.
        /// </summary>
        public static string ModelName_NotificationBodyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_NotificationBodyDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Уведомление.
        /// </summary>
        public static string ModelName_NotificationDescription {
            get {
                return ResourceManager.GetString("ModelName_NotificationDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тема письма.
        /// </summary>
        public static string ModelName_NotificationSubjectDisplayName {
            get {
                return ResourceManager.GetString("ModelName_NotificationSubjectDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Не указано.
        /// </summary>
        public static string ModelName_NotSpecified {
            get {
                return ResourceManager.GetString("ModelName_NotSpecified", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Ноябрь.
        /// </summary>
        public static string ModelName_November {
            get {
                return ResourceManager.GetString("ModelName_November", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Октябрь.
        /// </summary>
        public static string ModelName_October {
            get {
                return ResourceManager.GetString("ModelName_October", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to При чтении св-ва.
        /// </summary>
        public static string ModelName_OnRead {
            get {
                return ResourceManager.GetString("ModelName_OnRead", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to При сохранении св-ва.
        /// </summary>
        public static string ModelName_OnSave {
            get {
                return ResourceManager.GetString("ModelName_OnSave", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Другие.
        /// </summary>
        public static string ModelName_Other {
            get {
                return ResourceManager.GetString("ModelName_Other", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пароль.
        /// </summary>
        public static string ModelName_PasswordMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_PasswordMetaProperty", resourceCulture);
            }
        }

        public static string ModelName_PasswordMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_PasswordMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон.
        /// </summary>
        public static string ModelName_Pattern {
            get {
                return ResourceManager.GetString("ModelName_Pattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон.
        /// </summary>
        public static string ModelName_PatternDescription {
            get {
                return ResourceManager.GetString("ModelName_PatternDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон.
        /// </summary>
        public static string ModelName_PatternDisplayName {
            get {
                return ResourceManager.GetString("ModelName_PatternDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон, по которому должно проверяться св-во.
        /// </summary>
        public static string ModelName_PatternMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_PatternMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Шаблон.
        /// </summary>
        public static string ModelName_PatternMetaPropertyDisplayName {
            get {
                return ResourceManager.GetString("ModelName_PatternMetaPropertyDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Назначение шаблона.
        /// </summary>
        public static string ModelName_PatternName {
            get {
                return ResourceManager.GetString("ModelName_PatternName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Список шаблонов.
        /// </summary>
        public static string ModelName_Patterns {
            get {
                return ResourceManager.GetString("ModelName_Patterns", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Список шаблонов, используемых при формировании текстовых файлов на основе журнала действий или записей через функционал &quot;Мастер создания документов&quot; выбранного справочника.
        /// </summary>
        public static string ModelName_PatternsDescription {
            get {
                return ResourceManager.GetString("ModelName_PatternsDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Тип печати.
        /// </summary>
        public static string ModelName_PatternType {
            get {
                return ResourceManager.GetString("ModelName_PatternType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Процентный.
        /// </summary>
        public static string ModelName_Percent {
            get {
                return ResourceManager.GetString("ModelName_Percent", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Позиция списка.
        /// </summary>
        public static string ModelName_Position {
            get {
                return ResourceManager.GetString("ModelName_Position", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Позиция списка.
        /// </summary>
        public static string ModelName_PositionDescription {
            get {
                return ResourceManager.GetString("ModelName_PositionDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Мощность.
        /// </summary>
        public static string ModelName_Power {
            get {
                return ResourceManager.GetString("ModelName_Power", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Точность.
        /// </summary>
        public static string ModelName_Precision {
            get {
                return ResourceManager.GetString("ModelName_Precision", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Точность.
        /// </summary>
        public static string ModelName_PrecisionDescription {
            get {
                return ResourceManager.GetString("ModelName_PrecisionDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Точность.
        /// </summary>
        public static string ModelName_PrecisionMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_PrecisionMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Точность для типов Decimal..
        /// </summary>
        public static string ModelName_PrecisionMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_PrecisionMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Давление.
        /// </summary>
        public static string ModelName_Pressure {
            get {
                return ResourceManager.GetString("ModelName_Pressure", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Обрабатывающая процедура.
        /// </summary>
        public static string ModelName_Procedure {
            get {
                return ResourceManager.GetString("ModelName_Procedure", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Запретить.
        /// </summary>
        public static string ModelName_Prohibit {
            get {
                return ResourceManager.GetString("ModelName_Prohibit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Добавление.
        /// </summary>
        public static string ModelName_ProhibitAdd {
            get {
                return ResourceManager.GetString("ModelName_ProhibitAdd", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Удаление.
        /// </summary>
        public static string ModelName_ProhibitDelete {
            get {
                return ResourceManager.GetString("ModelName_ProhibitDelete", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Доступные возможности объекта, относящиеся к модификации объекта.
        /// </summary>
        public static string ModelName_ProhibitDescription {
            get {
                return ResourceManager.GetString("ModelName_ProhibitDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Запретить.
        /// </summary>
        public static string ModelName_ProhibitDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ProhibitDisplayName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Редактирование.
        /// </summary>
        public static string ModelName_ProhibitEdit {
            get {
                return ResourceManager.GetString("ModelName_ProhibitEdit", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Нет.
        /// </summary>
        public static string ModelName_ProhibitNone {
            get {
                return ResourceManager.GetString("ModelName_ProhibitNone", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Редактор формы.
        /// </summary>
        public static string ModelName_PropertyFormEditor {
            get {
                return ResourceManager.GetString("ModelName_PropertyFormEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пустое значение.
        /// </summary>
        public static string ModelName_PropertyHierarchy_EmptyValue {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchy_EmptyValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Иконка.
        /// </summary>
        public static string ModelName_PropertyHierarchy_IconImage {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchy_IconImage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Свойство.
        /// </summary>
        public static string ModelName_PropertyHierarchy_Property {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchy_Property", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Сортировка.
        /// </summary>
        public static string ModelName_PropertyHierarchy_Sort {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchy_Sort", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Св-во для сортировки.
        /// </summary>
        public static string ModelName_PropertyHierarchy_SortProperty {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchy_SortProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пустое значение.
        /// </summary>
        public static string ModelName_PropertyHierarchyEmptyCaption {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyEmptyCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Пустое значение.
        /// </summary>
        public static string ModelName_PropertyHierarchyEmptyCaptionDescription {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyEmptyCaptionDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Иерархия св-в.
        /// </summary>
        public static string ModelName_PropertyHierarchyMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Иерархия св-в.
        /// </summary>
        public static string ModelName_PropertyHierarchyMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Значение.
        /// </summary>
        public static string ModelName_PropertyHierarchyValue {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Значение.
        /// </summary>
        public static string ModelName_PropertyHierarchyValueDescription {
            get {
                return ResourceManager.GetString("ModelName_PropertyHierarchyValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Основные.
        /// </summary>
        public static string ModelName_PropertyParameterCategory_Main {
            get {
                return ResourceManager.GetString("ModelName_PropertyParameterCategory_Main", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Количество.
        /// </summary>
        public static string ModelName_Quantity {
            get {
                return ResourceManager.GetString("ModelName_Quantity", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Квартал.
        /// </summary>
        public static string ModelName_Quarter {
            get {
                return ResourceManager.GetString("ModelName_Quarter", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Линейка.
        /// </summary>
        public static string ModelName_Raster {
            get {
                return ResourceManager.GetString("ModelName_Raster", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Только чтение.
        /// </summary>
        public static string ModelName_ReadOnly {
            get {
                return ResourceManager.GetString("ModelName_ReadOnly", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Только чтение.
        /// </summary>
        public static string ModelName_ReadOnlyDescription {
            get {
                return ResourceManager.GetString("ModelName_ReadOnlyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to ReadOnly.
        /// </summary>
        public static string ModelName_ReadOnlyMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_ReadOnlyMetaProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Значения св-в, отмеченных, как ReadOnly, не могут быть изменены. Плюс ко всему, ReadOnly имеет виртуальный тип, а значит будет возвращён механизмом &quot;Стиль&quot; и видимость св-ва будет отличаться в зависимости от того, что установлено в св-ве IsVisibleType..
        /// </summary>
        public static string ModelName_ReadOnlyMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_ReadOnlyMetaPropertyDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Только чтение.
        /// </summary>
        public static string ModelName_ReadRight {
            get {
                return ResourceManager.GetString("ModelName_ReadRight", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Редактор повторений.
        /// </summary>
        public static string ModelName_RecurrenceEditor {
            get {
                return ResourceManager.GetString("ModelName_RecurrenceEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Регулярное выражение.
        /// </summary>
        public static string ModelName_RegExpression {
            get {
                return ResourceManager.GetString("ModelName_RegExpression", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Регулярное выражение.
        /// </summary>
        public static string ModelName_RegExpressionDescription {
            get {
                return ResourceManager.GetString("ModelName_RegExpressionDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to RegExpressionMessage.
        /// </summary>
        public static string ModelName_RegExpressionMessage {
            get {
                return ResourceManager.GetString("ModelName_RegExpressionMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to RegExpressionMessage.
        /// </summary>
        public static string ModelName_RegExpressionMessageDescription {
            get {
                return ResourceManager.GetString("ModelName_RegExpressionMessageDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, similar to Регулярное выражение.
        /// </summary>
        public static string ModelName_RegExpressionMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_RegExpressionMetaProperty", resourceCulture);
            }
        }
    }
}
