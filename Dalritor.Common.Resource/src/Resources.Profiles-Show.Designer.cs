namespace Dalritor.Common.Resource.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        /// <summary>
        ///   Looks up a localized string similar to Профили.
        /// </summary>
        public static string Profiles {
            get {
                return ResourceManager.GetString("Profiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Построение иерархии объектов....
        /// </summary>
        public static string Progress_BuildingTree {
            get {
                return ResourceManager.GetString("Progress_BuildingTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Описание объекта.
        /// </summary>
        public static string Progress_EntityDescription {
            get {
                return ResourceManager.GetString("Progress_EntityDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Получение списка документов по методу передачи ГПА....
        /// </summary>
        public static string Progress_GettingGpaDocumentsList {
            get {
                return ResourceManager.GetString("Progress_GettingGpaDocumentsList", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка данных по типу словаря....
        /// </summary>
        public static string Progress_LoadingObjectsByDictionaryType {
            get {
                return ResourceManager.GetString("Progress_LoadingObjectsByDictionaryType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка данных по типу объекта....
        /// </summary>
        public static string Progress_LoadingObjectsByType {
            get {
                return ResourceManager.GetString("Progress_LoadingObjectsByType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Путь до объекта.
        /// </summary>
        public static string Progress_PathDescription {
            get {
                return ResourceManager.GetString("Progress_PathDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Добавление копий элементов....
        /// </summary>
        public static string Progresses_AddingCopyEntities {
            get {
                return ResourceManager.GetString("Progresses_AddingCopyEntities", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Построение дерева репликации....
        /// </summary>
        public static string Progresses_BuildingReplicationTree {
            get {
                return ResourceManager.GetString("Progresses_BuildingReplicationTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удаление....
        /// </summary>
        public static string Progresses_RemovingDescription {
            get {
                return ResourceManager.GetString("Progresses_RemovingDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Продление ресурса.
        /// </summary>
        public static string ProlongResources_Caption {
            get {
                return ResourceManager.GetString("ProlongResources_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Свойства.
        /// </summary>
        public static string Properties {
            get {
                return ResourceManager.GetString("Properties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Свойства:.
        /// </summary>
        public static string PropertiesLabelText {
            get {
                return ResourceManager.GetString("PropertiesLabelText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Свойство.
        /// </summary>
        public static string Property {
            get {
                return ResourceManager.GetString("Property", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Создать по шаблону.
        /// </summary>
        public static string PropertyEditor_CreateDocumentByPattern {
            get {
                return ResourceManager.GetString("PropertyEditor_CreateDocumentByPattern", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дополнительно.
        /// </summary>
        public static string PropertyEditorControl_AdditionalInfo {
            get {
                return ResourceManager.GetString("PropertyEditorControl_AdditionalInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ссылка не указывает на объект в иерархии.
        /// </summary>
        public static string PropertyEditorControl_AdditionalInfoDontExists {
            get {
                return ResourceManager.GetString("PropertyEditorControl_AdditionalInfoDontExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать в дереве объекта.
        /// </summary>
        public static string PropertyEditorControl_ShowReferenceInTree {
            get {
                return ResourceManager.GetString("PropertyEditorControl_ShowReferenceInTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [пусто].
        /// </summary>
        public static string PropertyEmptyValue {
            get {
                return ResourceManager.GetString("PropertyEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to [есть значение].
        /// </summary>
        public static string PropertyNotEmptyValue {
            get {
                return ResourceManager.GetString("PropertyNotEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Параметры.
        /// </summary>
        public static string PropertySOCaption {
            get {
                return ResourceManager.GetString("PropertySOCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Логическое значение.
        /// </summary>
        public static string PropertyTypeBoolean {
            get {
                return ResourceManager.GetString("PropertyTypeBoolean", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дата.
        /// </summary>
        public static string PropertyTypeDate {
            get {
                return ResourceManager.GetString("PropertyTypeDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Десятичная дробь.
        /// </summary>
        public static string PropertyTypeDecimal {
            get {
                return ResourceManager.GetString("PropertyTypeDecimal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Целое число.
        /// </summary>
        public static string PropertyTypeInteger {
            get {
                return ResourceManager.GetString("PropertyTypeInteger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Строка.
        /// </summary>
        public static string PropertyTypeString {
            get {
                return ResourceManager.GetString("PropertyTypeString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ТО не обнаружено.
        /// </summary>
        public static string ProphylacticEventsNotFound {
            get {
                return ResourceManager.GetString("ProphylacticEventsNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Функции от свойств объектов не конвертируются в чистый SQL!.
        /// </summary>
        public static string ProvideStructureMessage_EntityPropertyFunctionNotConvertedToPlainSQL {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_EntityPropertyFunctionNotConvertedToPlainSQL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to ({0}) Создание представления содержит в себе абстрактные модели.
        /// <br/>
        ///Есть вероятность, что производительность процесса будет не лучшей.
        /// </summary>
        public static string ProvideStructureMessage_IneffectiveViewCreating {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_IneffectiveViewCreating", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внимание! Суммарная длина колонок строкового свойства в составном индексе превышает 200 с типом {0}.
        /// </summary>
        public static string ProvideStructureMessage_StringColumnsLengthMoreThan200ForIndexInType {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_StringColumnsLengthMoreThan200ForIndexInType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Внимание! Длина свойства {0} является слишком большой.
        /// </summary>
        public static string ProvideStructureMessage_StringPropertyLengthIsTooLarge {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_StringPropertyLengthIsTooLarge", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно преобразовать тип свойства в  данное значение.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCastPropertyType {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCastPropertyType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно изменить таблицу с особой схемой.
        /// </summary>
        public static string ProvideStructureMessage_UnableToChangeTableWithSpecialSchema {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToChangeTableWithSpecialSchema", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно преобразовать индекс для типа {0}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToConvertIndexForType {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToConvertIndexForType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно преобразовать индекс для типа {0}. Причина: {1} .
        /// </summary>
        public static string ProvideStructureMessage_UnableToConvertIndexForTypeDueToReason {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToConvertIndexForTypeDueToReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно преобразовать свойство {0} типа {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToConvertPropertyInType {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToConvertPropertyInType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно преобразовать свойство {0} типа {1}. Причина: {2}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToConvertPropertyInTypeDueToError {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToConvertPropertyInTypeDueToError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно создать расчетное свойство с {0} из-за обнаружения рекурсии.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateCalculatedViewWithRecursion {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateCalculatedViewWithRecursion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно создать формулу в типе {0} для вычисления свойства {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateFormulaInTypeForProperty {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateFormulaInTypeForProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно создать новый первичный ключ в таблице {0}. Причина {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateNewPrimaryKeyInTableDueToReason {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateNewPrimaryKeyInTableDueToReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно создать сортирующий по {0} индекс.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateSortIndex {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateSortIndex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно создать сортирующий индекс по {0} по причине: {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateSortIndexWithReason {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateSortIndexWithReason", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно создать представление для типа {0} по причине превышения максимальной глубины построения на глубине {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToCreateViewForTypeWithRecursionDepth {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToCreateViewForTypeWithRecursionDepth", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка построения структуры: Невозможно удалить старый первичный ключ в таблице {0}. Причина {1}.
        /// </summary>
        public static string ProvideStructureMessage_UnableToDeleteOldPrimaryKeyInTableDueToReason {
            get {
                return ResourceManager.GetString("ProvideStructureMessage_UnableToDeleteOldPrimaryKeyInTableDueToReason", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Сгенерировать случайные ВС.
        /// </summary>
        public static string RandomGenerateAircraftsCommand_Caption {
            get {
                return ResourceManager.GetString("RandomGenerateAircraftsCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Модель программы.
        /// </summary>
        public static string RandomGenerateStandardObjectsCommand_Caption {
            get {
                return ResourceManager.GetString("RandomGenerateStandardObjectsCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перерасчитать структуру.
        /// </summary>
        public static string RecalculateStandardToirStructureCommand_Caption {
            get {
                return ResourceManager.GetString("RecalculateStandardToirStructureCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Возникла ошибка при попытке получить данные для восстановления действия. Если ошибка возникнет еще раз, воспользуйтесь обращением в debug-сервис..
        /// </summary>
        public static string RecentAction_RestoreDataFailed {
            get {
                return ResourceManager.GetString("RecentAction_RestoreDataFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to actionTypeId.
        /// </summary>
        public static string RecentActionsService_LogAction_ActionTypeIdArgExceptionText {
            get {
                return ResourceManager.GetString("RecentActionsService_LogAction_ActionTypeIdArgExceptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to actionTypeId.
        /// </summary>
        public static string RecentActionsService_RegisterActionType_ActionTypeIdArgExceptionText {
            get {
                return ResourceManager.GetString("RecentActionsService_RegisterActionType_ActionTypeIdArgExceptionText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Правило повторения.
        /// </summary>
        public static string RecurrenceEntity_ValueText {
            get {
                return ResourceManager.GetString("RecurrenceEntity_ValueText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Некорректное регулярное выражение.
        /// </summary>
        public static string RegexMetaProperty_CannotParseRegex {
            get {
                return ResourceManager.GetString("RegexMetaProperty_CannotParseRegex", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Главные изменения+
        /// </summary>
        public static string ReleaseNotes {
            get {
                return ResourceManager.GetString("ReleaseNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вы уверены, что хотите удалить представление, установленное по умолчанию?.
        /// </summary>
        public static string RemoveDefaultViewMessage {
            get {
                return ResourceManager.GetString("RemoveDefaultViewMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удалить свойство.
        /// </summary>
        public static string RemoveProperty {
            get {
                return ResourceManager.GetString("RemoveProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Все ГПА.
        /// </summary>
        public static string RepairReport_ShowAllGPA {
            get {
                return ResourceManager.GetString("RepairReport_ShowAllGPA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Только с обнаруженным едиными процессами ремонта.
        /// </summary>
        public static string RepairReport_ShowGPAWithProcessOnly {
            get {
                return ResourceManager.GetString("RepairReport_ShowGPAWithProcessOnly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Изменить дерево.
        /// </summary>
        public static string ReplicationEditCommandCaption {
            get {
                return ResourceManager.GetString("ReplicationEditCommandCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Скопированное дерево репликации (ID = {0}).
        /// </summary>
        public static string ReplicationModifiedTreeTitle {
            get {
                return ResourceManager.GetString("ReplicationModifiedTreeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка:.
        /// </summary>
        public static string ReplicationNodeValidationError {
            get {
                return ResourceManager.GetString("ReplicationNodeValidationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Репликация.
        /// </summary>
        public static string ReplicationSOCaption {
            get {
                return ResourceManager.GetString("ReplicationSOCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отображается дерево репликации (ID = {0}).
        /// </summary>
        public static string ReplicationTreeTitle {
            get {
                return ResourceManager.GetString("ReplicationTreeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удаление.
        /// </summary>
        public static string ReportActions_RemoveWindowCaption {
            get {
                return ResourceManager.GetString("ReportActions_RemoveWindowCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Простой.
        /// </summary>
        public static string ReportArgumentScalarTypeName {
            get {
                return ResourceManager.GetString("ReportArgumentScalarTypeName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Аргумент.
        /// </summary>
        public static string ReportDialog_NameColumnName {
            get {
                return ResourceManager.GetString("ReportDialog_NameColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Значение.
        /// </summary>
        public static string ReportDialog_ValueColumnName {
            get {
                return ResourceManager.GetString("ReportDialog_ValueColumnName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Текущий отчет.
        /// </summary>
        public static string ReportListControl {
            get {
                return ResourceManager.GetString("ReportListControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Уведомления.
        /// </summary>
        public static string ReportListControl_Notifications {
            get {
                return ResourceManager.GetString("ReportListControl_Notifications", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отчеты.
        /// </summary>
        public static string ReportModuleSOCaption {
            get {
                return ResourceManager.GetString("ReportModuleSOCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сгенерированный отчет.
        /// </summary>
        public static string Reports_GeneratedReportTabTitle {
            get {
                return ResourceManager.GetString("Reports_GeneratedReportTabTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отчеты.
        /// </summary>
        public static string ReportsCaption {
            get {
                return ResourceManager.GetString("ReportsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0}_{1}_{2}_{3}.
        /// </summary>
        public static string ReportSettings_DocumentNameTemplate {
            get {
                return ResourceManager.GetString("ReportSettings_DocumentNameTemplate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Генерировать файл.
        /// </summary>
        public static string ReportSettings_SaveAsFile {
            get {
                return ResourceManager.GetString("ReportSettings_SaveAsFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сгенерировать файл с расширенным именем.
        /// </summary>
        public static string ReportSettings_SaveAsRenamedFile {
            get {
                return ResourceManager.GetString("ReportSettings_SaveAsRenamedFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Шаблоны отчетов в системе.
        /// </summary>
        public static string ReportTemplates {
            get {
                return ResourceManager.GetString("ReportTemplates", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Доступен.
        /// </summary>
        public static string Resource_Available {
            get {
                return ResourceManager.GetString("Resource_Available", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Зарезервирован.
        /// </summary>
        public static string Resource_Unavailable {
            get {
                return ResourceManager.GetString("Resource_Unavailable", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Не удалось загрузить документ ресурса..
        /// </summary>
        public static string ResourceDocumentLoadFailed {
            get {
                return ResourceManager.GetString("ResourceDocumentLoadFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отменить истории наработок (AIKI).
        /// </summary>
        public static string RevertAikiMovementHistoryCommand_Caption {
            get {
                return ResourceManager.GetString("RevertAikiMovementHistoryCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отменить сертификаты ЛН.
        /// </summary>
        public static string RevertFlightCertificateCommand_Caption {
            get {
                return ResourceManager.GetString("RevertFlightCertificateCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно удалить роль {0} так как она задействана в настройках вида.
        /// </summary>
        public static string Roles_DeleteForeignKeyException {
            get {
                return ResourceManager.GetString("Roles_DeleteForeignKeyException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Удаление выполнить невозможно!.
        /// </summary>
        public static string Roles_ImpossibleToRemoveRole {
            get {
                return ResourceManager.GetString("Roles_ImpossibleToRemoveRole", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Этот объект был уже удален. Сохранение отменяется!.
        /// </summary>
        public static string Save_EntityIsAlreadyDeleted {
            get {
                return ResourceManager.GetString("Save_EntityIsAlreadyDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование объекта запрещено!
        ///Следующие объекты конфликтуют с данным, и их необходимо иправить:.
        /// </summary>
        public static string Save_NotAllowedWithConflict {
            get {
                return ResourceManager.GetString("Save_NotAllowedWithConflict", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранить?.
        /// </summary>
        public static string SaveChangesRequest {
            get {
                return ResourceManager.GetString("SaveChangesRequest", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка при сохранении конфигурации.
        /// </summary>
        public static string SaveConfigurationError {
            get {
                return ResourceManager.GetString("SaveConfigurationError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранение выполнить невозможно, т.к. сохраняемый документ и его предыдущая версия не относятся к одному документообороту!.
        /// </summary>
        public static string SaveNotActualVersion {
            get {
                return ResourceManager.GetString("SaveNotActualVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сохранить изменения в базе?.
        /// </summary>
        public static string SaveToSystem {
            get {
                return ResourceManager.GetString("SaveToSystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Календарь.
        /// </summary>
        public static string Schedule_Calendar {
            get {
                return ResourceManager.GetString("Schedule_Calendar", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Дата.
        /// </summary>
        public static string ScheduleEditor_DatePointsCaption {
            get {
                return ResourceManager.GetString("ScheduleEditor_DatePointsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Перепроверить.
        /// </summary>
        public static string ScheduleEditor_Text {
            get {
                return ResourceManager.GetString("ScheduleEditor_Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: обнаружено дублирование свойства {1}.
        /// </summary>
        public static string Script_DuplicateProperty {
            get {
                return ResourceManager.GetString("Script_DuplicateProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: обнаружено дублирование типа {1}.
        /// </summary>
        public static string Script_DuplicateType {
            get {
                return ResourceManager.GetString("Script_DuplicateType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: некорректно задано условие {1}.
        /// </summary>
        public static string Script_InvalidCondition {
            get {
                return ResourceManager.GetString("Script_InvalidCondition", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: некорректно задан объект {1}.
        /// </summary>
        public static string Script_InvalidEntity {
            get {
                return ResourceManager.GetString("Script_InvalidEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: некорректно задано свойство {1}.
        /// </summary>
        public static string Script_InvalidProperty {
            get {
                return ResourceManager.GetString("Script_InvalidProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка обработки скрипта {0}: некорректно задано описание типа {1}.
        /// </summary>
        public static string Script_InvalidType {
            get {
                return ResourceManager.GetString("Script_InvalidType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Выполнено..
        /// </summary>
        public static string ScriptCommandCompleted {
            get {
                return ResourceManager.GetString("ScriptCommandCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка выполнения скриптовой команды: {0}, {1}.
        /// </summary>
        public static string ScriptCommandExecutionError {
            get {
                return ResourceManager.GetString("ScriptCommandExecutionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Успешное выполнение..
        /// </summary>
        public static string ScriptCommandExecutionResult {
            get {
                return ResourceManager.GetString("ScriptCommandExecutionResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неизвестная команда: {0}.
        /// </summary>
        public static string ScriptCommandUnknown {
            get {
                return ResourceManager.GetString("ScriptCommandUnknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск.
        /// </summary>
        public static string Search {
            get {
                return ResourceManager.GetString("Search", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск по словарям.
        /// </summary>
        public static string SearchDictionaryCaption {
            get {
                return ResourceManager.GetString("SearchDictionaryCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск типа объекта.
        /// </summary>
        public static string SearchEntityTypeCaption {
            get {
                return ResourceManager.GetString("SearchEntityTypeCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Иерархия объектов.
        /// </summary>
        public static string SearchEntityTypeForm_BusinessType {
            get {
                return ResourceManager.GetString("SearchEntityTypeForm_BusinessType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Словари.
        /// </summary>
        public static string SearchEntityTypeForm_Dictionary {
            get {
                return ResourceManager.GetString("SearchEntityTypeForm_Dictionary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск объекта.
        /// </summary>
        public static string SearchMetaProperty_EditorCaption {
            get {
                return ResourceManager.GetString("SearchMetaProperty_EditorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск.
        /// </summary>
        public static string SearchPlaceholder {
            get {
                return ResourceManager.GetString("SearchPlaceholder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Команды.
        /// </summary>
        public static string SecurableModule_ComandsGroupSODescription {
            get {
                return ResourceManager.GetString("SecurableModule_ComandsGroupSODescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Доступ запрещен.
        /// </summary>
        public static string Security_AccessDeniedMessage {
            get {
                return ResourceManager.GetString("Security_AccessDeniedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка подтверждение пароля.
        /// </summary>
        public static string Security_ConfirmPasswordFailed {
            get {
                return ResourceManager.GetString("Security_ConfirmPasswordFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите ответ на секретный вопрос!.
        /// </summary>
        public static string Security_EmptyAnswer {
            get {
                return ResourceManager.GetString("Security_EmptyAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите ваш e-mail адрес.
        /// </summary>
        public static string Security_EmptyEmailError {
            get {
                return ResourceManager.GetString("Security_EmptyEmailError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите login пользователя!.
        /// </summary>
        public static string Security_EmptyLoginError {
            get {
                return ResourceManager.GetString("Security_EmptyLoginError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите ваш новый пароль.
        /// </summary>
        public static string Security_EmptyPasswordError {
            get {
                return ResourceManager.GetString("Security_EmptyPasswordError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите ваш секретный вопрос!.
        /// </summary>
        public static string Security_EmptyQuestion {
            get {
                return ResourceManager.GetString("Security_EmptyQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запрещено производить удаление прав у роли &quot;Администратор.Данные БД&quot;.
        /// </summary>
        public static string Security_NotAllowedDeleteAdminRoleRight {
            get {
                return ResourceManager.GetString("Security_NotAllowedDeleteAdminRoleRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запрещено производить удаление прав у пользователя с группами &quot;Администратор.Данные БД&quot;!.
        /// </summary>
        public static string Security_NotAllowedDeleteAdminUserRight {
            get {
                return ResourceManager.GetString("Security_NotAllowedDeleteAdminUserRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно удалить пользователей из группы &quot;Самостоятельно зарегистрированные&quot;.
        /// </summary>
        public static string Security_NotAllowedDeleteUserFromPlace {
            get {
                return ResourceManager.GetString("Security_NotAllowedDeleteUserFromPlace", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запрещено производить установку прав роли в &quot;Разрешена&quot; для роли &quot;Администратор.Данные БД&quot;!.
        /// </summary>
        public static string Security_NotAllowedSetAdminRoleRight {
            get {
                return ResourceManager.GetString("Security_NotAllowedSetAdminRoleRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запрещено производить установку прав пользователя в &quot;Разрешена&quot; для пользователя с разрешениями роли &quot;Администратор.Данные БД&quot;!.
        /// </summary>
        public static string Security_NotAllowedSetAdminUserRight {
            get {
                return ResourceManager.GetString("Security_NotAllowedSetAdminUserRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Проверка формата нового пароля пройдена успешно. Пароль изменен..
        /// </summary>
        public static string Security_PasswordChanged {
            get {
                return ResourceManager.GetString("Security_PasswordChanged", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to У вас нет прав доступа для просмотра этого объекта.
        ///Пожалуйста, запросите требуемые права.
        /// </summary>
        public static string Security_ReadIsNotAllowedMessage {
            get {
                return ResourceManager.GetString("Security_ReadIsNotAllowedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Право на удаление и оформление отчета.
        /// </summary>
        public static string Security_ReportPermissionCaption {
            get {
                return ResourceManager.GetString("Security_ReportPermissionCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите ответ на секретный вопрос!.
        /// </summary>
        public static string Security_SecretQuestionAnswerIsMissed {
            get {
                return ResourceManager.GetString("Security_SecretQuestionAnswerIsMissed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ответ должен содержать не менее 4-х символов!.
        /// </summary>
        public static string Security_SecretQuestionAnswerIsTooShort {
            get {
                return ResourceManager.GetString("Security_SecretQuestionAnswerIsTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, введите секретный вопрос!.
        /// </summary>
        public static string Security_SecretQuestionIsMissed {
            get {
                return ResourceManager.GetString("Security_SecretQuestionIsMissed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вопрос должен содержать не менее 4-х символов!.
        /// </summary>
        public static string Security_SecretQuestionIsTooShort {
            get {
                return ResourceManager.GetString("Security_SecretQuestionIsTooShort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Самостоятельно зарегистрированные.
        /// </summary>
        public static string Security_SelfRegisteredGroupCaption {
            get {
                return ResourceManager.GetString("Security_SelfRegisteredGroupCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сессия окончена.
        /// </summary>
        public static string Security_SessionExpiredMessage {
            get {
                return ResourceManager.GetString("Security_SessionExpiredMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неверный ответ!.
        /// </summary>
        public static string Security_WrongAnswer {
            get {
                return ResourceManager.GetString("Security_WrongAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пожалуйста, проверьте правильность ввода e-mail адреса. Он должен содержать 4-е буквы и более, затем символ &apos;@&apos; и по крайней мере одну точку.
        /// </summary>
        public static string Security_WrongEmailError {
            get {
                return ResourceManager.GetString("Security_WrongEmailError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка авторизации.
        /// </summary>
        public static string SecurityClient_AuthErrorCaption {
            get {
                return ResourceManager.GetString("SecurityClient_AuthErrorCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Источник данных заблокирован. Обратитесь к системному администратору..
        /// </summary>
        public static string SecurityClient_SIDLocked {
            get {
                return ResourceManager.GetString("SecurityClient_SIDLocked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неверный Login.
        ///Логин не может быть пустым. Соответствующее сообщение в лог не выводится..
        /// </summary>
        public static string SecurityClient_WrongLogin {
            get {
                return ResourceManager.GetString("SecurityClient_WrongLogin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Неверный пароль.
        ///Пароль не может быть пустым. Соответствующее сообщение в лог не выводится..
        /// </summary>
        public static string SecurityClient_WrongPassword {
            get {
                return ResourceManager.GetString("SecurityClient_WrongPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Администрирование.
        /// </summary>
        public static string SecurityObject_Administration {
            get {
                return ResourceManager.GetString("SecurityObject_Administration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Приложение.
        /// </summary>
        public static string SecurityObject_Application {
            get {
                return ResourceManager.GetString("SecurityObject_Application", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Архив.
        /// </summary>
        public static string SecurityObject_Archiving {
            get {
                return ResourceManager.GetString("SecurityObject_Archiving", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Авторские права.
        /// </summary>
        public static string SecurityObject_AuthorRights {
            get {
                return ResourceManager.GetString("SecurityObject_AuthorRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Пользовательский профиль.
        /// </summary>
        public static string SecurityObject_CommonProfile {
            get {
                return ResourceManager.GetString("SecurityObject_CommonProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Копирование данных.
        /// </summary>
        public static string SecurityObject_CopyData {
            get {
                return ResourceManager.GetString("SecurityObject_CopyData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Данные.
        /// </summary>
        public static string SecurityObject_Data {
            get {
                return ResourceManager.GetString("SecurityObject_Data", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование конфигурации.
        /// </summary>
        public static string SecurityObject_EditConfiguration {
            get {
                return ResourceManager.GetString("SecurityObject_EditConfiguration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Конструктор форм.
        /// </summary>
        public static string SecurityObject_EditFormDesigner {
            get {
                return ResourceManager.GetString("SecurityObject_EditFormDesigner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Создание/удаление неопознанных ролей.
        /// </summary>
        public static string SecurityObject_EditGroups {
            get {
                return ResourceManager.GetString("SecurityObject_EditGroups", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование групп пользователей.
        /// </summary>
        public static string SecurityObject_EditMembers {
            get {
                return ResourceManager.GetString("SecurityObject_EditMembers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование прав.
        /// </summary>
        public static string SecurityObject_EditRights {
            get {
                return ResourceManager.GetString("SecurityObject_EditRights", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Создавать/удалять пользователей.
        /// </summary>
        public static string SecurityObject_EditUsers {
            get {
                return ResourceManager.GetString("SecurityObject_EditUsers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование конфигурации видов.
        /// </summary>
        public static string SecurityObject_EditViewStructure {
            get {
                return ResourceManager.GetString("SecurityObject_EditViewStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Домашние страницы.
        /// </summary>
        public static string SecurityObject_Homepages {
            get {
                return ResourceManager.GetString("SecurityObject_Homepages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактор домашних страниц.
        /// </summary>
        public static string SecurityObject_HomepagesEditor {
            get {
                return ResourceManager.GetString("SecurityObject_HomepagesEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Локальный профиль текущего окна.
        /// </summary>
        public static string SecurityObject_LocalProfile {
            get {
                return ResourceManager.GetString("SecurityObject_LocalProfile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Структура модели данных.
        /// </summary>
        public static string SecurityObject_ModelStructure {
            get {
                return ResourceManager.GetString("SecurityObject_ModelStructure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Модули.
        /// </summary>
        public static string SecurityObject_Modules {
            get {
                return ResourceManager.GetString("SecurityObject_Modules", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Контроль версий объектов.
        /// </summary>
        public static string SecurityObject_ObjectVersionManagement {
            get {
                return ResourceManager.GetString("SecurityObject_ObjectVersionManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Контроль версий объектов.
        /// </summary>
        public static string SecurityObject_ObjectVersionManagementGroup {
            get {
                return ResourceManager.GetString("SecurityObject_ObjectVersionManagementGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Профили.
        /// </summary>
        public static string SecurityObject_Profiles {
            get {
                return ResourceManager.GetString("SecurityObject_Profiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактор пользовательских профилей.
        /// </summary>
        public static string SecurityObject_ProfilesEditor {
            get {
                return ResourceManager.GetString("SecurityObject_ProfilesEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Отчеты.
        /// </summary>
        public static string SecurityObject_Reports {
            get {
                return ResourceManager.GetString("SecurityObject_Reports", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактор шаблонов отчетов.
        /// </summary>
        public static string SecurityObject_ReportsEditor {
            get {
                return ResourceManager.GetString("SecurityObject_ReportsEditor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Поиск объекта.
        /// </summary>
        public static string SecurityObject_SearchEntity {
            get {
                return ResourceManager.GetString("SecurityObject_SearchEntity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Система безопасности.
        /// </summary>
        public static string SecurityObject_SecuritySystem {
            get {
                return ResourceManager.GetString("SecurityObject_SecuritySystem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать актуальную версию объекта.
        /// </summary>
        public static string SecurityObject_ShowActualEntityVersion {
            get {
                return ResourceManager.GetString("SecurityObject_ShowActualEntityVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Контроль целостности данных.
        /// </summary>
        public static string SecurityObject_ValidateDataConsistency {
            get {
                return ResourceManager.GetString("SecurityObject_ValidateDataConsistency", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Запускать.
        /// </summary>
        public static string SecurityRightTypes_Execute {
            get {
                return ResourceManager.GetString("SecurityRightTypes_Execute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Просматривать.
        /// </summary>
        public static string SecurityRightTypes_Read {
            get {
                return ResourceManager.GetString("SecurityRightTypes_Read", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактировать.
        /// </summary>
        public static string SecurityRightTypes_Write {
            get {
                return ResourceManager.GetString("SecurityRightTypes_Write", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка подключения к серверу.
        /// </summary>
        public static string SecurityServiceConnectProblem {
            get {
                return ResourceManager.GetString("SecurityServiceConnectProblem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Тип объекта.
        /// </summary>
        public static string SelectEntityTypeDialog_TypeListCaption {
            get {
                return ResourceManager.GetString("SelectEntityTypeDialog_TypeListCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Вернуть сертификаты на доработку.
        /// </summary>
        public static string SendCertificateToReworkCommand_Caption {
            get {
                return ResourceManager.GetString("SendCertificateToReworkCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка отображения модели....
        /// </summary>
        public static string Service_ImagesLoadingMessage {
            get {
                return ResourceManager.GetString("Service_ImagesLoadingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Инициализация модели....
        /// </summary>
        public static string Service_ModelInitializationMessage {
            get {
                return ResourceManager.GetString("Service_ModelInitializationMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка модели....
        /// </summary>
        public static string Service_ModelLoadingMessage {
            get {
                return ResourceManager.GetString("Service_ModelLoadingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка отображения модели....
        /// </summary>
        public static string Service_ModelViewLoadingMessage {
            get {
                return ResourceManager.GetString("Service_ModelViewLoadingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Невозможно запустить сервис. Отсутствует строка подключения..
        /// </summary>
        public static string Service_NoConnectionStringError {
            get {
                return ResourceManager.GetString("Service_NoConnectionStringError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Загрузка профиля пользователя....
        /// </summary>
        public static string Service_PersonalModelViewLoadingMessage {
            get {
                return ResourceManager.GetString("Service_PersonalModelViewLoadingMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка {0}{1}{2}.
        /// </summary>
        public static string ServiceException {
            get {
                return ResourceManager.GetString("ServiceException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка:{0}{1}Сервис не сможет запуститься.{0}{0}Ошибка получения прав пользователей для данного программного комплекса. Пожалуйста, убедитесь, что система работает в правильном режиме.{0}{0}Если проблема сохраниться, обратитесь в службу технической поддержки с запросом о проверке серверной части системы..
        /// </summary>
        public static string ServiceInitializationException {
            get {
                return ResourceManager.GetString("ServiceInitializationException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ошибка: {0}{1}{2}Сервис не сможет запуститься..
        /// </summary>
        public static string ServiceInitializationExceptionWithMessage {
            get {
                return ResourceManager.GetString("ServiceInitializationExceptionWithMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сервис недоступен. Обратитесь к системному администратору..
        /// </summary>
        public static string ServiceIsNotAvailable {
            get {
                return ResourceManager.GetString("ServiceIsNotAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Одна или несколько используемых сборок не могут быть найдены {0}{1}{0}При поиске {2} в&apos;{3}&apos;{0}В системе {4} к которой выполнено обращение.{0}Проверить наличие и установить все необходимые компоненты..
        /// </summary>
        public static string ServiceMissingExceptionMessage {
            get {
                return ResourceManager.GetString("ServiceMissingExceptionMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Одна или несколько используемых сборок (&apos;{0}&apos;) не могут быть найдены..
        /// </summary>
        public static string ServiceMissingExceptionSimpleMessage {
            get {
                return ResourceManager.GetString("ServiceMissingExceptionSimpleMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Установить плановые выработки (изменения).
        /// </summary>
        public static string SetPlannedDischargesForAircraftModificationsCommand_Caption {
            get {
                return ResourceManager.GetString("SetPlannedDischargesForAircraftModificationsCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Установить плановые выработки.
        /// </summary>
        public static string SetPlannedDischargesForAircraftsCommand_Caption {
            get {
                return ResourceManager.GetString("SetPlannedDischargesForAircraftsCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Настройки.
        /// </summary>
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Ничего не выбрано.
        /// </summary>
        public static string Settings_ListEmptyValue {
            get {
                return ResourceManager.GetString("Settings_ListEmptyValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать актуальную версию.
        /// </summary>
        public static string Show_actual_version {
            get {
                return ResourceManager.GetString("Show_actual_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать актуальное рабочее время.
        /// </summary>
        public static string ShowActualWorkingTimeCommand_Caption {
            get {
                return ResourceManager.GetString("ShowActualWorkingTimeCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Сначала следует удалить непустые объекты, на которые ссылаются:.
        /// </summary>
        public static string ShowDependenciesBeforeRemove {
            get {
                return ResourceManager.GetString("ShowDependenciesBeforeRemove", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Редактирование объекта.
        /// </summary>
        public static string ShowEntityLogCommand_Caption {
            get {
                return ResourceManager.GetString("ShowEntityLogCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Лог объекта.
        /// </summary>
        public static string ShowEntityLogCommand_ControlCaption {
            get {
                return ResourceManager.GetString("ShowEntityLogCommand_ControlCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Показать предварительный просмотр сетки.
        /// </summary>
        public static string ShowGridPreviewCommand_Caption {
            get {
                return ResourceManager.GetString("ShowGridPreviewCommand_Caption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Просмотр истории наработки.
        /// </summary>
        public static string ShowHistoricalWorkingTimeCommand_Caption {
            get {
                return ResourceManager.GetString("ShowHistoricalWorkingTimeCommand_Caption", resourceCulture);
            }
        }
    }
}
