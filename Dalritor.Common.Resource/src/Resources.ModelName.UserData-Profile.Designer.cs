namespace Dalritor.Common.Resource.Properties {
    /// <summary>
    ///   Класс ресурса со строгим типом для поиска локализованных строк и т.д.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Name.
        /// </summary>
        public static string ModelName_UserData_Name {
            get {
                return ResourceManager.GetString("ModelName_UserData_Name", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Роли.
        /// </summary>
        public static string ModelName_UserData_Roles {
            get {
                return ResourceManager.GetString("ModelName_UserData_Roles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя пользователя.
        /// </summary>
        public static string ModelName_UserData_UserName {
            get {
                return ResourceManager.GetString("ModelName_UserData_UserName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Унаследованы.
        /// </summary>
        public static string ModelName_UserInherited {
            get {
                return ResourceManager.GetString("ModelName_UserInherited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Администрирование.
        /// </summary>
        public static string ModelName_UserManagement {
            get {
                return ResourceManager.GetString("ModelName_UserManagement", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Автор последнего изменения.
        /// </summary>
        public static string ModelName_UserOfLastChanges {
            get {
                return ResourceManager.GetString("ModelName_UserOfLastChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индивидуальный.
        /// </summary>
        public static string ModelName_UserPersonal {
            get {
                return ResourceManager.GetString("ModelName_UserPersonal", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя ветви.
        /// </summary>
        public static string ModelName_UserProfileBranch_BranchName {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_BranchName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты каталога.
        /// </summary>
        public static string ModelName_UserProfileBranch_CatalogItems {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_CatalogItems", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отображать подкаталоги только при логической цепочке.
        /// </summary>
        public static string ModelName_UserProfileBranch_ChildWithChild {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ChildWithChild", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Список по умолчанию.
        /// </summary>
        public static string ModelName_UserProfileBranch_DefaultListView {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_DefaultListView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядок сортировки дочерних элементов.
        /// </summary>
        public static string ModelName_UserProfileBranch_ElementsSort {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ElementsSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Формировать фиктивный подкаталог.
        /// </summary>
        public static string ModelName_UserProfileBranch_FictiveSubCatalog {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_FictiveSubCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрывать каталоги между объектами.
        /// </summary>
        public static string ModelName_UserProfileBranch_HideCatalogBetweenEntyties {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_HideCatalogBetweenEntyties", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрывать пустые каталоги.
        /// </summary>
        public static string ModelName_UserProfileBranch_HideEmptyCatalog {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_HideEmptyCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Иконка.
        /// </summary>
        public static string ModelName_UserProfileBranch_Icon {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_Icon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группировать по типу в элементах.
        /// </summary>
        public static string ModelName_UserProfileBranch_IsGroup {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_IsGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Корень.
        /// </summary>
        public static string ModelName_UserProfileBranch_IsRoot {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_IsRoot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группировать по типу в списке.
        /// </summary>
        public static string ModelName_UserProfileBranch_IsSimple {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_IsSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединять объекты при выборе объекта каталога.
        /// </summary>
        public static string ModelName_UserProfileBranch_JoinFilter {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_JoinFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Соединять объекты при выборе подкаталога.
        /// </summary>
        public static string ModelName_UserProfileBranch_JoinFilterCat {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_JoinFilterCat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты/Подчиненные объекты.
        /// </summary>
        public static string ModelName_UserProfileBranch_LinkChildEntityType {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_LinkChildEntityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты/Главные объекты.
        /// </summary>
        public static string ModelName_UserProfileBranch_LinkParentEntityType {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_LinkParentEntityType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Связанные объекты.
        /// </summary>
        public static string ModelName_UserProfileBranch_LinkTo {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_LinkTo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Основные.
        /// </summary>
        public static string ModelName_UserProfileBranch_Main {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_Main", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порядок дочерних элементов задается вручную.
        /// </summary>
        public static string ModelName_UserProfileBranch_ManualSort {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ManualSort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Прочее.
        /// </summary>
        public static string ModelName_UserProfileBranch_Misc {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_Misc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отображать подкаталоги.
        /// </summary>
        public static string ModelName_UserProfileBranch_ShowChildChildCatalog {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ShowChildChildCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отображать объекты.
        /// </summary>
        public static string ModelName_UserProfileBranch_ShowObjectsInTree {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ShowObjectsInTree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Главные каталоги объекта.
        /// </summary>
        public static string ModelName_UserProfileBranch_ShowParentChildCatalog {
            get {
                return ResourceManager.GetString("ModelName_UserProfileBranch_ShowParentChildCatalog", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверка.
        /// </summary>
        public static string ModelName_Validation {
            get {
                return ResourceManager.GetString("ModelName_Validation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание проверок.
        /// </summary>
        public static string ModelName_ValidationDescription {
            get {
                return ResourceManager.GetString("ModelName_ValidationDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Типы проверок.
        /// </summary>
        public static string ModelName_ValidationTypes {
            get {
                return ResourceManager.GetString("ModelName_ValidationTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание используемых к объекту проверок, разделенных по группам..
        /// </summary>
        public static string ModelName_ValidationTypesDescription {
            get {
                return ResourceManager.GetString("ModelName_ValidationTypesDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ValueCaption.
        /// </summary>
        public static string ModelName_ValueCaptionDescription {
            get {
                return ResourceManager.GetString("ModelName_ValueCaptionDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на ValueCaption.
        /// </summary>
        public static string ModelName_ValueCaptionDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ValueCaptionDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Векторная величина.
        /// </summary>
        public static string ModelName_Vector {
            get {
                return ResourceManager.GetString("ModelName_Vector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выборка данных.
        /// </summary>
        public static string ModelName_View {
            get {
                return ResourceManager.GetString("ModelName_View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описание внешних табличных форм объекта.
        /// </summary>
        public static string ModelName_ViewerDescription {
            get {
                return ResourceManager.GetString("ModelName_ViewerDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Внешние табличные формы.
        /// </summary>
        public static string ModelName_ViewerDisplayName {
            get {
                return ResourceManager.GetString("ModelName_ViewerDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Напряжение.
        /// </summary>
        public static string ModelName_Voltage {
            get {
                return ResourceManager.GetString("ModelName_Voltage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объем.
        /// </summary>
        public static string ModelName_Volume {
            get {
                return ResourceManager.GetString("ModelName_Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание согласования с автором.
        /// </summary>
        public static string ModelName_WaitForAuthorAcceptActivity {
            get {
                return ResourceManager.GetString("ModelName_WaitForAuthorAcceptActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ожидание согласования с пользователем.
        /// </summary>
        public static string ModelName_WaitForUserAcceptActivity {
            get {
                return ResourceManager.GetString("ModelName_WaitForUserAcceptActivity", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Среда.
        /// </summary>
        public static string ModelName_Wednesday {
            get {
                return ResourceManager.GetString("ModelName_Wednesday", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Неделя.
        /// </summary>
        public static string ModelName_Week {
            get {
                return ResourceManager.GetString("ModelName_Week", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Еженедельно.
        /// </summary>
        public static string ModelName_Weekly {
            get {
                return ResourceManager.GetString("ModelName_Weekly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вес.
        /// </summary>
        public static string ModelName_Weight {
            get {
                return ResourceManager.GetString("ModelName_Weight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласующий.
        /// </summary>
        public static string ModelName_WFAcceptAccepterDisplayName {
            get {
                return ResourceManager.GetString("ModelName_WFAcceptAccepterDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Комментарий.
        /// </summary>
        public static string ModelName_WFAcceptCommentDisplayName {
            get {
                return ResourceManager.GetString("ModelName_WFAcceptCommentDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласован.
        /// </summary>
        public static string ModelName_WFAcceptIsAcceptedDisplayName {
            get {
                return ResourceManager.GetString("ModelName_WFAcceptIsAcceptedDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Согласуемый объект.
        /// </summary>
        public static string ModelName_WFAcceptTargetEntityDisplayName {
            get {
                return ResourceManager.GetString("ModelName_WFAcceptTargetEntityDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На клиенте.
        /// </summary>
        public static string ModelName_WithClient {
            get {
                return ResourceManager.GetString("ModelName_WithClient", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на На сервере.
        /// </summary>
        public static string ModelName_WithServer {
            get {
                return ResourceManager.GetString("ModelName_WithServer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс.
        /// </summary>
        public static string ModelName_Workflow {
            get {
                return ResourceManager.GetString("ModelName_Workflow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить описание жизненных циклов для типа объекта.
        /// </summary>
        public static string ModelName_WorkFlowEnableDescription {
            get {
                return ResourceManager.GetString("ModelName_WorkFlowEnableDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Включить жизненные циклы.
        /// </summary>
        public static string ModelName_WorkFlowEnableDisplayName {
            get {
                return ResourceManager.GetString("ModelName_WorkFlowEnableDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс UMT v1.
        /// </summary>
        public static string ModelName_WorkflowMetaProperty {
            get {
                return ResourceManager.GetString("ModelName_WorkflowMetaProperty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Описывает процесс UMT v1, являющийся жизненным циклом в объекте.
        /// </summary>
        public static string ModelName_WorkflowMetaPropertyDescription {
            get {
                return ResourceManager.GetString("ModelName_WorkflowMetaPropertyDescription", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Право записи.
        /// </summary>
        public static string ModelName_WriteRight {
            get {
                return ResourceManager.GetString("ModelName_WriteRight", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Ежегодно.
        /// </summary>
        public static string ModelName_Yearly {
            get {
                return ResourceManager.GetString("ModelName_Yearly", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сервис сообщений остановлен..
        /// </summary>
        public static string ModelServiceNotStartedMessage {
            get {
                return ResourceManager.GetString("ModelServiceNotStartedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить элементы {0} вместе с зависимостями.
        /// </summary>
        public static string ModelStructureControl_RemoveWithDependencies {
            get {
                return ResourceManager.GetString("ModelStructureControl_RemoveWithDependencies", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортировать.
        /// </summary>
        public static string ModelTree_Export {
            get {
                return ResourceManager.GetString("ModelTree_Export", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспорт в html.
        /// </summary>
        public static string ModelTree_ExportToHtml {
            get {
                return ResourceManager.GetString("ModelTree_ExportToHtml", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Группировать по категориям.
        /// </summary>
        public static string ModelTree_GroupByCategory {
            get {
                return ResourceManager.GetString("ModelTree_GroupByCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Импортировать.
        /// </summary>
        public static string ModelTree_Import {
            get {
                return ResourceManager.GetString("ModelTree_Import", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Проверить модель..
        /// </summary>
        public static string ModelTree_ValidateModel {
            get {
                return ResourceManager.GetString("ModelTree_ValidateModel", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вид по умолчанию.
        /// </summary>
        public static string ModelView_DefaultView {
            get {
                return ResourceManager.GetString("ModelView_DefaultView", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Пустая категория.
        /// </summary>
        public static string ModelView_EmptyCategory {
            get {
                return ResourceManager.GetString("ModelView_EmptyCategory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Предпросмотр.
        /// </summary>
        public static string ModelView_Preview {
            get {
                return ResourceManager.GetString("ModelView_Preview", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Предупреждение о древовидном отображении объекта.
        /// </summary>
        public static string ModelView_RemoveBaseReferenceWarning {
            get {
                return ResourceManager.GetString("ModelView_RemoveBaseReferenceWarning", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Представление {0}.
        /// </summary>
        public static string ModelView_ViewCaption {
            get {
                return ResourceManager.GetString("ModelView_ViewCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить для всех пользователей.
        /// </summary>
        public static string ModelViewEditForm_SaveForAllUsers {
            get {
                return ResourceManager.GetString("ModelViewEditForm_SaveForAllUsers", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Описывает действия, последовательно выполняемые движком при копировании объекта.
        /// </summary>
        public static string ModeName_CopyTypesDescription {
            get {
                return ResourceManager.GetString("ModeName_CopyTypesDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сравнение значений представлений на соответствие.
        /// </summary>
        public static string ModeName_ExpressionDescription_Common {
            get {
                return ResourceManager.GetString("ModeName_ExpressionDescription_Common", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Корректировка.
        /// </summary>
        public static string ModifyWorkflow {
            get {
                return ResourceManager.GetString("ModifyWorkflow", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать из шаблона.
        /// </summary>
        public static string Modules_CreateDocumentFromTemplate {
            get {
                return ResourceManager.GetString("Modules_CreateDocumentFromTemplate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойства.
        /// </summary>
        public static string Modules_DetailsCaption {
            get {
                return ResourceManager.GetString("Modules_DetailsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Документы.
        /// </summary>
        public static string Modules_DocumentsCaption {
            get {
                return ResourceManager.GetString("Modules_DocumentsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на История просмотра документа.
        /// </summary>
        public static string Modules_DocViewHistoryCaption {
            get {
                return ResourceManager.GetString("Modules_DocViewHistoryCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на &lt;не выбрано&gt;.
        /// </summary>
        public static string Modules_ItemNotSelected {
            get {
                return ResourceManager.GetString("Modules_ItemNotSelected", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сообщения.
        /// </summary>
        public static string Modules_MessagesCaption {
            get {
                return ResourceManager.GetString("Modules_MessagesCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойства.
        /// </summary>
        public static string Modules_PropertiesCaption {
            get {
                return ResourceManager.GetString("Modules_PropertiesCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблоны отчетов.
        /// </summary>
        public static string Modules_ReportTemplatesCaption {
            get {
                return ResourceManager.GetString("Modules_ReportTemplatesCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на История просмотра отчетов.
        /// </summary>
        public static string Modules_ReportViewHistoryCaption {
            get {
                return ResourceManager.GetString("Modules_ReportViewHistoryCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на СО.
        /// </summary>
        public static string ModuleSOCaption {
            get {
                return ResourceManager.GetString("ModuleSOCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Месяц.
        /// </summary>
        public static string MonthCaption {
            get {
                return ResourceManager.GetString("MonthCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Переместить АЙКи на склад возвращения....
        /// </summary>
        public static string MoveAikiGroupToWarehouseCommand_Caption {
            get {
                return ResourceManager.GetString("MoveAikiGroupToWarehouseCommand_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Перемещение объектов....
        /// </summary>
        public static string MoveEntitiesProgress_Caption {
            get {
                return ResourceManager.GetString("MoveEntitiesProgress_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон не может быть пустым.
        /// </summary>
        public static string MSExcelPattern_PatternEmptyError {
            get {
                return ResourceManager.GetString("MSExcelPattern_PatternEmptyError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Редактор шаблонов MS Word.
        /// </summary>
        public static string MSWordPatternEditor {
            get {
                return ResourceManager.GetString("MSWordPatternEditor", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Добавить.
        /// </summary>
        public static string MSWordPatternEditor_Add {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_Add", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспортировать.
        /// </summary>
        public static string MSWordPatternEditor_Export {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_Export", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для экспорта нужно указать Id сохраняемого объекта.
        /// </summary>
        public static string MSWordPatternEditor_ExportNoId {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_ExportNoId", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выбран шаблон для экспорта.
        /// </summary>
        public static string MSWordPatternEditor_ExportNoPattern {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_ExportNoPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя файла не может быть пустым.
        /// </summary>
        public static string MSWordPatternEditor_FileNameEmpty {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_FileNameEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя файла содержит недопустимые символы.
        /// </summary>
        public static string MSWordPatternEditor_FileNameInvalid {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_FileNameInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый шаблон.
        /// </summary>
        public static string MSWordPatternEditor_NewPattern {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_NewPattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя шаблона не может быть пустым.
        /// </summary>
        public static string MSWordPatternEditor_PatternNameEmpty {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_PatternNameEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Имя шаблона содержит недопустимые символы.
        /// </summary>
        public static string MSWordPatternEditor_PatternNameInvalid {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_PatternNameInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновить.
        /// </summary>
        public static string MSWordPatternEditor_Refresh {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_Refresh", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Удалить.
        /// </summary>
        public static string MSWordPatternEditor_Remove {
            get {
                return ResourceManager.GetString("MSWordPatternEditor_Remove", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый шаблон....
        /// </summary>
        public static string MSWordPatternMetaProperty_DefaultPatternName {
            get {
                return ResourceManager.GetString("MSWordPatternMetaProperty_DefaultPatternName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон {0} уже существует.
        /// </summary>
        public static string MSWordPatternMetaProperty_PatternExists {
            get {
                return ResourceManager.GetString("MSWordPatternMetaProperty_PatternExists", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Название документа.
        /// </summary>
        public static string MultipleDocumentNameCaption {
            get {
                return ResourceManager.GetString("MultipleDocumentNameCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Мы получили {0} сообщения..
        /// </summary>
        public static string MultipleMessageDisplayCaption {
            get {
                return ResourceManager.GetString("MultipleMessageDisplayCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Мы получили {0} сообщений..
        /// </summary>
        public static string MultipleMessagesDisplayCaption {
            get {
                return ResourceManager.GetString("MultipleMessagesDisplayCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Название исходящего сообщения.
        /// </summary>
        public static string MultipleOutgoingMessageCaption {
            get {
                return ResourceManager.GetString("MultipleOutgoingMessageCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Название исходного документа.
        /// </summary>
        public static string MultipleRequiredDocumentCaption {
            get {
                return ResourceManager.GetString("MultipleRequiredDocumentCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Название результирующих документов.
        /// </summary>
        public static string MultipleResultDocumentsCaption {
            get {
                return ResourceManager.GetString("MultipleResultDocumentsCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Наименование.
        /// </summary>
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Диаграмма сетей.
        /// </summary>
        public static string NetDiagramCaption {
            get {
                return ResourceManager.GetString("NetDiagramCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новое дерево каталогов.
        /// </summary>
        public static string NewCatalogsTree {
            get {
                return ResourceManager.GetString("NewCatalogsTree", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый объект.
        /// </summary>
        public static string NewItem {
            get {
                return ResourceManager.GetString("NewItem", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новый слой.
        /// </summary>
        public static string NewLayer {
            get {
                return ResourceManager.GetString("NewLayer", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Новая настройка.
        /// </summary>
        public static string NewSetting {
            get {
                return ResourceManager.GetString("NewSetting", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на hidden_.
        /// </summary>
        public static string NewViewCaptionPrefix {
            get {
                return ResourceManager.GetString("NewViewCaptionPrefix", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Выборка не содержит объектов для редактирования.
        /// </summary>
        public static string NoDataToEditMessage {
            get {
                return ResourceManager.GetString("NoDataToEditMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрытые объекты.
        /// </summary>
        public static string NodeTypeFilteredData {
            get {
                return ResourceManager.GetString("NodeTypeFilteredData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Все объекты.
        /// </summary>
        public static string NodeTypeFullData {
            get {
                return ResourceManager.GetString("NodeTypeFullData", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение {0} не является корректной датой.
        /// </summary>
        public static string NotCorrectDate {
            get {
                return ResourceManager.GetString("NotCorrectDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение {0} не является корректным числом.
        /// </summary>
        public static string NotCorrectDecimal {
            get {
                return ResourceManager.GetString("NotCorrectDecimal", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение {0} не является корректным числом.
        /// </summary>
        public static string NotCorrectDouble {
            get {
                return ResourceManager.GetString("NotCorrectDouble", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение {0} не является корректным целым числом.
        /// </summary>
        public static string NotCorrectNumber {
            get {
                return ResourceManager.GetString("NotCorrectNumber", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Недостаточно прав для редактирования данного каталога.
        /// </summary>
        public static string NotEnougthRightsToEditCatalog {
            get {
                return ResourceManager.GetString("NotEnougthRightsToEditCatalog", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Указан шаблон прикрепленного файла.
        /// </summary>
        public static string NotificationAttachmentSet {
            get {
                return ResourceManager.GetString("NotificationAttachmentSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Критерий уведомления может содержать только следующие операции: &gt;, &lt; &lt;=, &gt;=, присутствует ошибка в записи условия уведомления.
        /// </summary>
        public static string NotificationCriteriaError {
            get {
                return ResourceManager.GetString("NotificationCriteriaError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Критерий может содержать только условие вида (Expression1 Operation Expression2), где Operation это &gt;, &lt; &lt;=, &gt;=. 
        /// </summary>
        public static string NotificationCriterion_IncorrectCondition {
            get {
                return ResourceManager.GetString("NotificationCriterion_IncorrectCondition", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Некорректный формат целевых точек - ожидается List&lt;string&gt;.
        /// </summary>
        public static string NotificationCriterion_TargetPointsFormatException {
            get {
                return ResourceManager.GetString("NotificationCriterion_TargetPointsFormatException", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Субъекты ответственности.
        /// </summary>
        public static string NotificationModuleSOCaption {
            get {
                return ResourceManager.GetString("NotificationModuleSOCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон не указан.
        /// </summary>
        public static string NotificationNotSet {
            get {
                return ResourceManager.GetString("NotificationNotSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа сервиса уведомлений приостановлена из-за проблем с доступом к очереди сообщений. Обратитесь к системному администратору..
        /// </summary>
        public static string NotificationService_EnqueueProblems {
            get {
                return ResourceManager.GetString("NotificationService_EnqueueProblems", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сообщение добавлено в очередь обработки..
        /// </summary>
        public static string NotificationService_MessageEnqueuedText {
            get {
                return ResourceManager.GetString("NotificationService_MessageEnqueuedText", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Работа сервиса уведомлений приостановлена из-за проблем с настройками сервера. Обратитесь к системному администратору..
        /// </summary>
        public static string NotificationService_ServiceProblems {
            get {
                return ResourceManager.GetString("NotificationService_ServiceProblems", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Указан шаблон уведомления.
        /// </summary>
        public static string NotificationSet {
            get {
                return ResourceManager.GetString("NotificationSet", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Приобретение доступности объекта в переходе {0} не поддерживается.
        /// </summary>
        public static string NotSupportedStage {
            get {
                return ResourceManager.GetString("NotSupportedStage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Стадия жизненного цикла объекта {0} не является верной.
        /// </summary>
        public static string NotValidStage {
            get {
                return ResourceManager.GetString("NotValidStage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты указанного типа не могут быть созданы.
        /// </summary>
        public static string NoTypeObjects {
            get {
                return ResourceManager.GetString("NoTypeObjects", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Номер.
        /// </summary>
        public static string NumberCaption {
            get {
                return ResourceManager.GetString("NumberCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Путь не найден.
        /// </summary>
        public static string ObjectTreeViewControl_PathNotFound {
            get {
                return ResourceManager.GetString("ObjectTreeViewControl_PathNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение пусто.
        /// </summary>
        public static string ObjectTreeViewControl_ValueEmpty {
            get {
                return ResourceManager.GetString("ObjectTreeViewControl_ValueEmpty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Версии связанных объектов.
        /// </summary>
        public static string ObjectVersionManagement_ControlCaption {
            get {
                return ResourceManager.GetString("ObjectVersionManagement_ControlCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Открывает учётный период....
        /// </summary>
        public static string OpenAccountingPeriodCommand2_Caption {
            get {
                return ResourceManager.GetString("OpenAccountingPeriodCommand2_Caption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Вычисление {0}% завершено.
        /// </summary>
        public static string Operation_Finish {
            get {
                return ResourceManager.GetString("Operation_Finish", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Начато вычисление {0}..
        /// </summary>
        public static string Operation_Start {
            get {
                return ResourceManager.GetString("Operation_Start", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция была незавершена..
        /// </summary>
        public static string Operation_UserCancelled {
            get {
                return ResourceManager.GetString("Operation_UserCancelled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Фиктивный вид карточки.
        /// </summary>
        public static string OperationCard_FakeName {
            get {
                return ResourceManager.GetString("OperationCard_FakeName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры карточки при печати.
        /// </summary>
        public static string OperationCard_FakeParameterName {
            get {
                return ResourceManager.GetString("OperationCard_FakeParameterName", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Карточка.
        /// </summary>
        public static string OperationCardCaption {
            get {
                return ResourceManager.GetString("OperationCardCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата заполнения.
        /// </summary>
        public static string OperationCardFillDate {
            get {
                return ResourceManager.GetString("OperationCardFillDate", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Заполнена.
        /// </summary>
        public static string OperationCardFilled {
            get {
                return ResourceManager.GetString("OperationCardFilled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Кем заполнена.
        /// </summary>
        public static string OperationCardFilledBy {
            get {
                return ResourceManager.GetString("OperationCardFilledBy", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не заполнена.
        /// </summary>
        public static string OperationCardNotFilled {
            get {
                return ResourceManager.GetString("OperationCardNotFilled", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Превышен интервал, задаваемый операцией. Операция была прервана пользователем..
        /// </summary>
        public static string OperationWasAbortedByUser {
            get {
                return ResourceManager.GetString("OperationWasAbortedByUser", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Значение выходит за пределы допустимых. Информация не будет сохранена..
        /// </summary>
        public static string OverflowErrorMessage {
            get {
                return ResourceManager.GetString("OverflowErrorMessage", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Свойство переопределено.
        /// </summary>
        public static string OverrideProperty {
            get {
                return ResourceManager.GetString("OverrideProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Поиск локализованного ресурса типа System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap paste_16 {
            get {
                return ((System.Drawing.Bitmap)(ResourceManager.GetObject("paste_16", resourceCulture)));
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ресурсное обеспечение.
        /// </summary>
        public static string Paths_StandardEquipment {
            get {
                return ResourceManager.GetString("Paths_StandardEquipment", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Операция приведет к потере всей введенной информации по документу. Вы действительно хотите изменить шаблон печати?.
        /// </summary>
        public static string PatterMetaProperty_ChangePatternTypeQuestion {
            get {
                return ResourceManager.GetString("PatterMetaProperty_ChangePatternTypeQuestion", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон неверного формата.
        /// </summary>
        public static string Pattern_Invalid {
            get {
                return ResourceManager.GetString("Pattern_Invalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка при открытии файла.
        /// </summary>
        public static string Pattern_OpenError {
            get {
                return ResourceManager.GetString("Pattern_OpenError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в шаблоне.
        /// </summary>
        public static string Pattern_SyntaxError {
            get {
                return ResourceManager.GetString("Pattern_SyntaxError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неизвестный формат файла шаблона MS Word.
        /// </summary>
        public static string Pattern_Word_UnknownFileFormat {
            get {
                return ResourceManager.GetString("Pattern_Word_UnknownFileFormat", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в шаблоне: указана неверная размерность массива {0}.
        /// </summary>
        public static string PatternError_InvalidArray {
            get {
                return ResourceManager.GetString("PatternError_InvalidArray", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка в шаблоне: заданное свойство {0} не найдено.
        /// </summary>
        public static string PatternError_PropertyNotFound {
            get {
                return ResourceManager.GetString("PatternError_PropertyNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка работы с шаблоном: тип {0} не найден.
        /// </summary>
        public static string PatternError_TypeNotFound {
            get {
                return ResourceManager.GetString("PatternError_TypeNotFound", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнена перегенерация отложенных шаблонов..
        /// </summary>
        public static string PatternGenerator_DefferedRegeneration {
            get {
                return ResourceManager.GetString("PatternGenerator_DefferedRegeneration", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Неудачная попытка генерации шаблона.
        /// </summary>
        public static string PatternGenerator_GenerationFailed {
            get {
                return ResourceManager.GetString("PatternGenerator_GenerationFailed", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Невозможно сгенерировать шаблон, поскольку в результате генерации образуется результирующий файл, длинна полного пути, которого будет превышать 260 символов.  
        ///
        ///Уменьшите длину имени сохраняемого файла..
        /// </summary>
        public static string PatternGenerator_GenerationImpossibilityError {
            get {
                return ResourceManager.GetString("PatternGenerator_GenerationImpossibilityError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Результат интерполяции для {0} должен иметь длину {1} символа..
        /// </summary>
        public static string PatternGenerator_TokenMustHaveLength {
            get {
                return ResourceManager.GetString("PatternGenerator_TokenMustHaveLength", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Формула.
        /// </summary>
        public static string PatternMetaProperty_CalculatedProperty {
            get {
                return ResourceManager.GetString("PatternMetaProperty_CalculatedProperty", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип формулы.
        /// </summary>
        public static string PatternMetaProperty_CalculatedPropertyType {
            get {
                return ResourceManager.GetString("PatternMetaProperty_CalculatedPropertyType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранять рассчитанное значение свойства в БД.
        /// </summary>
        public static string PatternMetaProperty_SaveCalculatedValue {
            get {
                return ResourceManager.GetString("PatternMetaProperty_SaveCalculatedValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранять рассчитанное значение свойства в БД.
        /// </summary>
        public static string PatternMetaProperty_SaveCalculatedValueDescription {
            get {
                return ResourceManager.GetString("PatternMetaProperty_SaveCalculatedValueDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Использовать значение свойства.
        /// </summary>
        public static string PatternMetaProperty_SaveValue {
            get {
                return ResourceManager.GetString("PatternMetaProperty_SaveValue", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для отображения.
        /// </summary>
        public static string PatternMetaProperty_UsePattern {
            get {
                return ResourceManager.GetString("PatternMetaProperty_UsePattern", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон для представления значения свойства, которое может использоваться при генерации печатных форм документов.
        /// </summary>
        public static string PatternMetaProperty_UsePatternDescription {
            get {
                return ResourceManager.GetString("PatternMetaProperty_UsePatternDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для выборки объекта.
        /// </summary>
        public static string PatternMetaProperty_UsePatternFormula {
            get {
                return ResourceManager.GetString("PatternMetaProperty_UsePatternFormula", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Шаблон для представления значения свойства, которое может использоваться в формулах.
        /// </summary>
        public static string PatternMetaProperty_UsePatternFormulaDescription {
            get {
                return ResourceManager.GetString("PatternMetaProperty_UsePatternFormulaDescription", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на В доступе отказано.
        /// </summary>
        public static string Permission_denied {
            get {
                return ResourceManager.GetString("Permission_denied", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Плановые сроки.
        /// </summary>
        public static string PlanDates {
            get {
                return ResourceManager.GetString("PlanDates", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Должность.
        /// </summary>
        public static string Position {
            get {
                return ResourceManager.GetString("Position", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Координаты.
        /// </summary>
        public static string PositionMapWithCoordinates {
            get {
                return ResourceManager.GetString("PositionMapWithCoordinates", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Предопределенные типы объектов.
        /// </summary>
        public static string PredefinedEntityTypesCaption {
            get {
                return ResourceManager.GetString("PredefinedEntityTypesCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Предопределенные критери поиска.
        /// </summary>
        public static string PredifinedSearches {
            get {
                return ResourceManager.GetString("PredifinedSearches", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не указано выражение для представления картежа.
        /// </summary>
        public static string PresentationExpression_Invalid {
            get {
                return ResourceManager.GetString("PresentationExpression_Invalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс некорректен.
        /// </summary>
        public static string Process_BecomeInvalid {
            get {
                return ResourceManager.GetString("Process_BecomeInvalid", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не найден родительский процесс..
        /// </summary>
        public static string Process_CantFindHolderProcess {
            get {
                return ResourceManager.GetString("Process_CantFindHolderProcess", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Не удалось найти процесс указанного типа..
        /// </summary>
        public static string Process_CantFindProcessByType {
            get {
                return ResourceManager.GetString("Process_CantFindProcessByType", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сравнение процессов.
        /// </summary>
        public static string Process_CompareTitle {
            get {
                return ResourceManager.GetString("Process_CompareTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Нет данных для сравнения процессов..
        /// </summary>
        public static string Process_NothingToCompare {
            get {
                return ResourceManager.GetString("Process_NothingToCompare", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать мтр для ремонта по ктк.
        /// </summary>
        public static string ProcessCommandsView_CreateMTRforRepairListonKTK {
            get {
                return ResourceManager.GetString("ProcessCommandsView_CreateMTRforRepairListonKTK", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание жизненного цикла.
        /// </summary>
        public static string ProcessCreating {
            get {
                return ResourceManager.GetString("ProcessCreating", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Диаграмма.
        /// </summary>
        public static string ProcessDiagramTitle {
            get {
                return ResourceManager.GetString("ProcessDiagramTitle", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Подпроцесс.
        /// </summary>
        public static string ProcessEntity_Title {
            get {
                return ResourceManager.GetString("ProcessEntity_Title", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранение невозможно, процесс помечен как неисправный. Выполните проверку процесса!.
        /// </summary>
        public static string ProcessError_ValidationNeeded {
            get {
                return ResourceManager.GetString("ProcessError_ValidationNeeded", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранение невозможно, процесс помечен как неисправный..
        /// </summary>
        public static string ProcessErrorCaption {
            get {
                return ResourceManager.GetString("ProcessErrorCaption", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс, который необходимо валидировать.
        /// </summary>
        public static string ProcessMustBeValidated {
            get {
                return ResourceManager.GetString("ProcessMustBeValidated", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание версии истории процесса.
        /// </summary>
        public static string ProcessVersion_CreateVersionProgressDesc {
            get {
                return ResourceManager.GetString("ProcessVersion_CreateVersionProgressDesc", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Профиль.
        /// </summary>
        public static string Profile {
            get {
                return ResourceManager.GetString("Profile", resourceCulture);
            }
        }
    }
}
