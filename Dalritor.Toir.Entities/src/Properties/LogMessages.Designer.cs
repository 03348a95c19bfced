namespace Dalritor.Toir.Entities.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс был автоматически создан при помощи StronglyTypedResourceBuilder
    // класс с помощью таких средств, как ResGen или Visual Studio.
    // Для добавления или удаления члена измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LogMessages {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LogMessages() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.Toir.Entities.Properties.LogMessages", typeof(LogMessages).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не объединены детали с учетом альтернативности в процессе &quot;{0}&quot; по причине: {1}
        /// </summary>
        internal static string AddDetails_Error {
            get {
                return ResourceManager.GetString("AddDetails_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string AddDetails_Exception {
            get {
                return ResourceManager.GetString("AddDetails_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединены детали с учетом альтернативности в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string AddDetails_Finish {
            get {
                return ResourceManager.GetString("AddDetails_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало объединения деталей с учетом альтернативности в процессе &quot;{0}&quot; с параметрами: {1}.
        /// </summary>
        internal static string AddDetails_Start {
            get {
                return ResourceManager.GetString("AddDetails_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string AddDetails_UserCancel {
            get {
                return ResourceManager.GetString("AddDetails_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не оформлено задание типа АИКА по причине: {1}
        /// </summary>
        internal static string AikiSpecification_Error {
            get {
                return ResourceManager.GetString("AikiSpecification_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string AikiSpecification_Exception {
            get {
                return ResourceManager.GetString("AikiSpecification_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформлено задание типа АИКА в процессе: &quot;{0}&quot;.
        /// </summary>
        internal static string AikiSpecification_Finish {
            get {
                return ResourceManager.GetString("AikiSpecification_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало оформления задания АИКЕ с параметрами: {1} В процессе создания APIS: &quot;{0}&quot;.
        /// </summary>
        internal static string AikiSpecification_Start {
            get {
                return ResourceManager.GetString("AikiSpecification_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string AikiSpecification_UserCancel {
            get {
                return ResourceManager.GetString("AikiSpecification_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не оформлено задание Воздушному судну по причине: {1}
        /// </summary>
        internal static string AircraftSpecification_Error {
            get {
                return ResourceManager.GetString("AircraftSpecification_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string AircraftSpecification_Exception {
            get {
                return ResourceManager.GetString("AircraftSpecification_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформлено задание Воздушному судну в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string AircraftSpecification_Finish {
            get {
                return ResourceManager.GetString("AircraftSpecification_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало оформления задания на ВС с параметрами: {1} В процессе создания AircraftPlanningProcess: &quot;{0}&quot;.
        /// </summary>
        internal static string AircraftSpecification_Start {
            get {
                return ResourceManager.GetString("AircraftSpecification_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string AircraftSpecification_UserCancel {
            get {
                return ResourceManager.GetString("AircraftSpecification_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс автоматического планирования по причине: {1}
        /// </summary>
        internal static string AutomaticPlanning_Error {
            get {
                return ResourceManager.GetString("AutomaticPlanning_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string AutomaticPlanning_Exception {
            get {
                return ResourceManager.GetString("AutomaticPlanning_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс автоматического планирования в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string AutomaticPlanning_Finish {
            get {
                return ResourceManager.GetString("AutomaticPlanning_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса автоматического планирования AutomaticPlanningProcess с параметрами: {1} В процессе создания AutomaticPlanningProcess: &quot;{0}&quot;.
        /// </summary>
        internal static string AutomaticPlanning_Start {
            get {
                return ResourceManager.GetString("AutomaticPlanning_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string AutomaticPlanning_UserCancel {
            get {
                return ResourceManager.GetString("AutomaticPlanning_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало преобразования детали в Resource.
        /// </summary>
        internal static string ConvertNonResourceDetailToResource {
            get {
                return ResourceManager.GetString("ConvertNonResourceDetailToResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало преобразования Resource в деталь.
        /// </summary>
        internal static string ConvertResourceDetailToNonResource {
            get {
                return ResourceManager.GetString("ConvertResourceDetailToNonResource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс CopyResourcesFromStandardToRealDetail по причине: {1}
        /// </summary>
        internal static string CopyResourcesFromStandardToRealDetail_Error {
            get {
                return ResourceManager.GetString("CopyResourcesFromStandardToRealDetail_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string CopyResourcesFromStandardToRealDetail_Exception {
            get {
                return ResourceManager.GetString("CopyResourcesFromStandardToRealDetail_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс CopyResourcesFromStandardToRealDetail в процессе: &quot;{0}&quot;.
        /// </summary>
        internal static string CopyResourcesFromStandardToRealDetail_Finish {
            get {
                return ResourceManager.GetString("CopyResourcesFromStandardToRealDetail_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса CopyResourcesFromStandardToRealDetail с параметрами: {1} В процессе создания CopyResourcesFromStandardToRealDetail: &quot;{0}&quot;.
        /// </summary>
        internal static string CopyResourcesFromStandardToRealDetail_Start {
            get {
                return ResourceManager.GetString("CopyResourcesFromStandardToRealDetail_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string CopyResourcesFromStandardToRealDetail_UserCancel {
            get {
                return ResourceManager.GetString("CopyResourcesFromStandardToRealDetail_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено создание АИКЕ по причине: {1}.
        /// </summary>
        internal static string CreateAiki_Error {
            get {
                return ResourceManager.GetString("CreateAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string CreateAiki_Exception {
            get {
                return ResourceManager.GetString("CreateAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание АИКИ успешно выполнено.
        /// </summary>
        internal static string CreateAiki_Finish {
            get {
                return ResourceManager.GetString("CreateAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало создания АИКИ с параметрами: {1}.
        /// </summary>
        internal static string CreateAiki_Start {
            get {
                return ResourceManager.GetString("CreateAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string CreateAiki_UserCancel {
            get {
                return ResourceManager.GetString("CreateAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено создание формуляра по причине: {1}
        /// </summary>
        internal static string CreateFlyingCertificate_Error {
            get {
                return ResourceManager.GetString("CreateFlyingCertificate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string CreateFlyingCertificate_Exception {
            get {
                return ResourceManager.GetString("CreateFlyingCertificate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание формуляра успешно выполнено в процессе: &quot;{0}&quot;.
        /// </summary>
        internal static string CreateFlyingCertificate_Finish {
            get {
                return ResourceManager.GetString("CreateFlyingCertificate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало создания формуляра с параметрами: {1} В процессе создания формуляра: &quot;{0}&quot;.
        /// </summary>
        internal static string CreateFlyingCertificate_Start {
            get {
                return ResourceManager.GetString("CreateFlyingCertificate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена пользователем.
        /// </summary>
        internal static string CreateFlyingCertificate_UserCancel {
            get {
                return ResourceManager.GetString("CreateFlyingCertificate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено удаление перемещения по причине: {1}
        /// </summary>
        internal static string DeleteAikiMovement_Error {
            get {
                return ResourceManager.GetString("DeleteAikiMovement_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string DeleteAikiMovement_Exception {
            get {
                return ResourceManager.GetString("DeleteAikiMovement_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс DeleteAikiMovement &quot;{0}&quot;.
        /// </summary>
        internal static string DeleteAikiMovement_Finish {
            get {
                return ResourceManager.GetString("DeleteAikiMovement_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса: DeleteAikiMovement с параметрами: {1}.
        /// </summary>
        internal static string DeleteAikiMovement_Start {
            get {
                return ResourceManager.GetString("DeleteAikiMovement_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string DeleteAikiMovement_UserCancel {
            get {
                return ResourceManager.GetString("DeleteAikiMovement_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено удаление АИКи по причине: {1}
        /// </summary>
        internal static string DeleteAikis_Error {
            get {
                return ResourceManager.GetString("DeleteAikis_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string DeleteAikis_Exception {
            get {
                return ResourceManager.GetString("DeleteAikis_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс удаления АИКи &quot;{0}&quot;.
        /// </summary>
        internal static string DeleteAikis_Finish {
            get {
                return ResourceManager.GetString("DeleteAikis_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса удаления АИКов с параметрами: {1}.
        /// </summary>
        internal static string DeleteAikis_Start {
            get {
                return ResourceManager.GetString("DeleteAikis_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string DeleteAikis_UserCancel {
            get {
                return ResourceManager.GetString("DeleteAikis_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено оформление сдачи по ОРВД по причине: {1}
        /// </summary>
        internal static string DeliverFlexibleCertificate_Error {
            get {
                return ResourceManager.GetString("DeliverFlexibleCertificate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string DeliverFlexibleCertificate_Exception {
            get {
                return ResourceManager.GetString("DeliverFlexibleCertificate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформление сдачи по ОРВД &quot;{0}&quot;/&quot;{1}&quot; выполнено успешно.
        /// </summary>
        internal static string DeliverFlexibleCertificate_Finish {
            get {
                return ResourceManager.GetString("DeliverFlexibleCertificate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Старт процесса &quot;{0}&quot;/&quot;{1}&quot; из документа (id: {2}): {3}.
        /// </summary>
        internal static string DeliverFlexibleCertificate_Start {
            get {
                return ResourceManager.GetString("DeliverFlexibleCertificate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string DeliverFlexibleCertificate_UserCancel {
            get {
                return ResourceManager.GetString("DeliverFlexibleCertificate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено оформление сдачи по Формуляру по причине: {1}
        /// </summary>
        internal static string DeliverFlyingCertificate_Error {
            get {
                return ResourceManager.GetString("DeliverFlyingCertificate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string DeliverFlyingCertificate_Exception {
            get {
                return ResourceManager.GetString("DeliverFlyingCertificate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформление сдачи по формуляру успешно в процессе: &quot;{0}&quot;.
        /// </summary>
        internal static string DeliverFlyingCertificate_Finish {
            get {
                return ResourceManager.GetString("DeliverFlyingCertificate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало оформления сдачи по формуляру с параметрами: {1} В процессе оформления сдачи с AircraftDate: &quot;{0}&quot;.
        /// </summary>
        internal static string DeliverFlyingCertificate_Start {
            get {
                return ResourceManager.GetString("DeliverFlyingCertificate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string DeliverFlyingCertificate_UserCancel {
            get {
                return ResourceManager.GetString("DeliverFlyingCertificate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс редактирования даты начала регистрации на ВС по причине: {1}
        /// </summary>
        internal static string EditRecordingStartDate_Error {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string EditRecordingStartDate_Exception {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс редактирования даты начала регистрации на ВС в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string EditRecordingStartDate_Finish {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса редактирования даты начала регистрации на ВС с параметрами: {1} В процессе создания процесса редактирования даты начала регистрации на ВС: &quot;{0}&quot;.
        /// </summary>
        internal static string EditRecordingStartDate_Start {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string EditRecordingStartDate_UserCancel {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено создание АИКЕ по причине: {1}.
        /// </summary>
        internal static string ExchangeAiki_Error {
            get {
                return ResourceManager.GetString("ExchangeAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string ExchangeAiki_Exception {
            get {
                return ResourceManager.GetString("ExchangeAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание АИКИ успешно выполнено.
        /// </summary>
        internal static string ExchangeAiki_Finish {
            get {
                return ResourceManager.GetString("ExchangeAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало создания АИКИ с параметрами: {1}.
        /// </summary>
        internal static string ExchangeAiki_Start {
            get {
                return ResourceManager.GetString("ExchangeAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string ExchangeAiki_UserCancel {
            get {
                return ResourceManager.GetString("ExchangeAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс оформления ТО по причине: {1}
        /// </summary>
        internal static string FinalizeSpecification_Error {
            get {
                return ResourceManager.GetString("FinalizeSpecification_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string FinalizeSpecification_Exception {
            get {
                return ResourceManager.GetString("FinalizeSpecification_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс оформления ТО &quot;{0}&quot;.
        /// </summary>
        internal static string FinalizeSpecification_Finish {
            get {
                return ResourceManager.GetString("FinalizeSpecification_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса оформления ТО с параметрами: {1} В процессе создания процесса оформления ТО: &quot;{0}&quot;.
        /// </summary>
        internal static string FinalizeSpecification_Start {
            get {
                return ResourceManager.GetString("FinalizeSpecification_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string FinalizeSpecification_UserCancel {
            get {
                return ResourceManager.GetString("FinalizeSpecification_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс свободного редактирования первичного списания по причине: {1}
        /// </summary>
        internal static string InitialDischargeEdit_Error {
            get {
                return ResourceManager.GetString("InitialDischargeEdit_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string InitialDischargeEdit_Exception {
            get {
                return ResourceManager.GetString("InitialDischargeEdit_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс свободного редактирования первичного списания &quot;{0}&quot;.
        /// </summary>
        internal static string InitialDischargeEdit_Finish {
            get {
                return ResourceManager.GetString("InitialDischargeEdit_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса свободного редактирования первичного списания с параметрами: {1} В процессе создания процесса свободного редактирования первичного списания: &quot;{0}&quot;.
        /// </summary>
        internal static string InitialDischargeEdit_Start {
            get {
                return ResourceManager.GetString("InitialDischargeEdit_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string InitialDischargeEdit_UserCancel {
            get {
                return ResourceManager.GetString("InitialDischargeEdit_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено создание драйвера по причине: {1}.
        /// </summary>
        internal static string InstallAiki_Error {
            get {
                return ResourceManager.GetString("InstallAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string InstallAiki_Exception {
            get {
                return ResourceManager.GetString("InstallAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание драйвера успешно выполнено.
        /// </summary>
        internal static string InstallAiki_Finish {
            get {
                return ResourceManager.GetString("InstallAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало создания драйвера с параметрами: {1}.
        /// </summary>
        internal static string InstallAiki_Start {
            get {
                return ResourceManager.GetString("InstallAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string InstallAiki_UserCancel {
            get {
                return ResourceManager.GetString("InstallAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено создание драйвера по причине: {1}.
        /// </summary>
        internal static string InstallAikiOnAiki_Error {
            get {
                return ResourceManager.GetString("InstallAikiOnAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string InstallAikiOnAiki_Exception {
            get {
                return ResourceManager.GetString("InstallAikiOnAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Создание драйвера успешно выполнено.
        /// </summary>
        internal static string InstallAikiOnAiki_Finish {
            get {
                return ResourceManager.GetString("InstallAikiOnAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало создания драйвера с параметрами: {1}.
        /// </summary>
        internal static string InstallAikiOnAiki_Start {
            get {
                return ResourceManager.GetString("InstallAikiOnAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string InstallAikiOnAiki_UserCancel {
            get {
                return ResourceManager.GetString("InstallAikiOnAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Отмена пользователем.
        /// </summary>
        internal static string InteractiveProcessPlanning_Cancel {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanning_Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс интерактивного планирования по причине: {1}
        /// </summary>
        internal static string InteractiveProcessPlanning_Error {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanning_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string InteractiveProcessPlanning_Exception {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanning_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс интерактивного планирования в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string InteractiveProcessPlanning_Finish {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanning_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса интерактивного планирования InteractiveProcessPlanningProcess с параметрами: {1} В процессе создания AircraftPlanningProcess: &quot;{0}&quot;.
        /// </summary>
        internal static string InteractiveProcessPlanning_Start {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanning_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Завершена запись данных о планировании TOiR в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string InteractiveProcessPlanningSavingData_Finish {
            get {
                return ResourceManager.GetString("InteractiveProcessPlanningSavingData_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не объединены детали в процессе &quot;{0}&quot; по причине: {1}
        /// </summary>
        internal static string JoinProcesses_Error {
            get {
                return ResourceManager.GetString("JoinProcesses_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string JoinProcesses_Exception {
            get {
                return ResourceManager.GetString("JoinProcesses_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Объединены детали в процессе &quot;{0}&quot;.
        /// </summary>
        internal static string JoinProcesses_Finish {
            get {
                return ResourceManager.GetString("JoinProcesses_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало объединения деталей в процессе &quot;{0}&quot; с параметрами: {1}.
        /// </summary>
        internal static string JoinProcesses_Start {
            get {
                return ResourceManager.GetString("JoinProcesses_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string JoinProcesses_UserCancel {
            get {
                return ResourceManager.GetString("JoinProcesses_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс объединения дубликатов выполнен неуспешно по причине: {1}.
        /// </summary>
        internal static string MergeDuplicates_Error {
            get {
                return ResourceManager.GetString("MergeDuplicates_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении процесса объединения дубликатов произошло исключение: {1}.
        /// </summary>
        internal static string MergeDuplicates_Exception {
            get {
                return ResourceManager.GetString("MergeDuplicates_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс объединения дубликатов выполнен успешно.
        /// </summary>
        internal static string MergeDuplicates_Finish {
            get {
                return ResourceManager.GetString("MergeDuplicates_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса объединения дубликатов: {1}.
        /// </summary>
        internal static string MergeDuplicates_Start {
            get {
                return ResourceManager.GetString("MergeDuplicates_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнение процесса объединения дубликатов отменено пользователем (прерывание).
        /// </summary>
        internal static string MergeDuplicates_UserCancel {
            get {
                return ResourceManager.GetString("MergeDuplicates_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено перемещение АИКа на склад по причине: {1}
        /// </summary>
        internal static string MoveAikiToWarehouse_Error {
            get {
                return ResourceManager.GetString("MoveAikiToWarehouse_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string MoveAikiToWarehouse_Exception {
            get {
                return ResourceManager.GetString("MoveAikiToWarehouse_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс перемещения АИКа на склад &quot;{0}&quot;.
        /// </summary>
        internal static string MoveAikiToWarehouse_Finish {
            get {
                return ResourceManager.GetString("MoveAikiToWarehouse_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса перемещения АИКов на склад с параметрами: {1}.
        /// </summary>
        internal static string MoveAikiToWarehouse_Start {
            get {
                return ResourceManager.GetString("MoveAikiToWarehouse_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string MoveAikiToWarehouse_UserCancel {
            get {
                return ResourceManager.GetString("MoveAikiToWarehouse_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс работы с реальными деталями по причине: {1}
        /// </summary>
        internal static string RealDetailsEdit_Error {
            get {
                return ResourceManager.GetString("RealDetailsEdit_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string RealDetailsEdit_Exception {
            get {
                return ResourceManager.GetString("RealDetailsEdit_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс работы с реальными деталями &quot;{0}&quot;.
        /// </summary>
        internal static string RealDetailsEdit_Finish {
            get {
                return ResourceManager.GetString("RealDetailsEdit_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса работы с реальными деталями RealDetailsEdit с параметрами: {1} В процессе создания RealDetailsEdit: &quot;{0}&quot;.
        /// </summary>
        internal static string RealDetailsEdit_Start {
            get {
                return ResourceManager.GetString("RealDetailsEdit_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string RealDetailsEdit_UserCancel {
            get {
                return ResourceManager.GetString("RealDetailsEdit_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс обновления стандартной структуры по причине: {1}
        /// </summary>
        internal static string RefreshStandardStructure_Error {
            get {
                return ResourceManager.GetString("RefreshStandardStructure_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string RefreshStandardStructure_Exception {
            get {
                return ResourceManager.GetString("RefreshStandardStructure_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс обновления стандартной структуры &quot;{0}&quot;.
        /// </summary>
        internal static string RefreshStandardStructure_Finish {
            get {
                return ResourceManager.GetString("RefreshStandardStructure_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса обновления стандартной структуры <see langword="RefreshStandardStructureProcess" /> с параметрами: {1} В процессе создания <see langword="RefreshStandardStructureProcess" />: &quot;{0}&quot;.
        /// </summary>
        internal static string RefreshStandardStructure_Start {
            get {
                return ResourceManager.GetString("RefreshStandardStructure_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string RefreshStandardStructure_UserCancel {
            get {
                return ResourceManager.GetString("RefreshStandardStructure_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено отменить перемещение по причине: {1}
        /// </summary>
        internal static string RevertAikiMovement_Error {
            get {
                return ResourceManager.GetString("RevertAikiMovement_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string RevertAikiMovement_Exception {
            get {
                return ResourceManager.GetString("RevertAikiMovement_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс RevertAikiMovement &quot;{0}&quot;.
        /// </summary>
        internal static string RevertAikiMovement_Finish {
            get {
                return ResourceManager.GetString("RevertAikiMovement_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса: RevertAikiMovement с параметрами: {1}.
        /// </summary>
        internal static string RevertAikiMovement_Start {
            get {
                return ResourceManager.GetString("RevertAikiMovement_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string RevertAikiMovement_UserCancel {
            get {
                return ResourceManager.GetString("RevertAikiMovement_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено оформление отказа сдачи по ОРВД по причине: {1}
        /// </summary>
        internal static string RevertFlexibleCertificate_Error {
            get {
                return ResourceManager.GetString("RevertFlexibleCertificate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string RevertFlexibleCertificate_Exception {
            get {
                return ResourceManager.GetString("RevertFlexibleCertificate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформления отказа сдачи по ОРВД &quot;{0}&quot;/&quot;{1}&quot; выполнено успешно.
        /// </summary>
        internal static string RevertFlexibleCertificate_Finish {
            get {
                return ResourceManager.GetString("RevertFlexibleCertificate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Старт процесса &quot;{0}&quot;/&quot;{1}&quot; из документа (id: {2}): {3}.
        /// </summary>
        internal static string RevertFlexibleCertificate_Start {
            get {
                return ResourceManager.GetString("RevertFlexibleCertificate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string RevertFlexibleCertificate_UserCancel {
            get {
                return ResourceManager.GetString("RevertFlexibleCertificate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено оформление отказа от сдачи по причине: {1}
        /// </summary>
        internal static string RevertFlyingCertificate_Error {
            get {
                return ResourceManager.GetString("RevertFlyingCertificate_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string RevertFlyingCertificate_Exception {
            get {
                return ResourceManager.GetString("RevertFlyingCertificate_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Оформление отказа сдачи по формуляру успешно в процессе: &quot;{0}&quot;.
        /// </summary>
        internal static string RevertFlyingCertificate_Finish {
            get {
                return ResourceManager.GetString("RevertFlyingCertificate_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало оформления отказа сдачи по формуляру с параметрами: {1} В процессе оформления сдачи с AircraftDate: &quot;{0}&quot;.
        /// </summary>
        internal static string RevertFlyingCertificate_Start {
            get {
                return ResourceManager.GetString("RevertFlyingCertificate_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string RevertFlyingCertificate_UserCancel {
            get {
                return ResourceManager.GetString("RevertFlyingCertificate_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнена отправка Формуляра на доработку по причине: {1}
        /// </summary>
        internal static string SendCertificateToRework_Error {
            get {
                return ResourceManager.GetString("SendCertificateToRework_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string SendCertificateToRework_Exception {
            get {
                return ResourceManager.GetString("SendCertificateToRework_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс отправки формуляра на доработку &quot;{0}&quot;.
        /// </summary>
        internal static string SendCertificateToRework_Finish {
            get {
                return ResourceManager.GetString("SendCertificateToRework_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса отправки формуляра на доработку с параметрами: {1} В процессе создания процесса отправки формуляра на доработку: &quot;{0}&quot;.
        /// </summary>
        internal static string SendCertificateToRework_Start {
            get {
                return ResourceManager.GetString("SendCertificateToRework_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string SendCertificateToRework_UserCancel {
            get {
                return ResourceManager.GetString("SendCertificateToRework_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс оформления ГСМ по причине: {1}
        /// </summary>
        internal static string SpecifyGsm_Error {
            get {
                return ResourceManager.GetString("SpecifyGsm_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string SpecifyGsm_Exception {
            get {
                return ResourceManager.GetString("SpecifyGsm_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс оформления ГСМ &quot;{0}&quot;.
        /// </summary>
        internal static string SpecifyGsm_Finish {
            get {
                return ResourceManager.GetString("SpecifyGsm_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса оформления ГСМ с параметрами: {1} В процессе создания процесса оформления ГСМ: &quot;{0}&quot;.
        /// </summary>
        internal static string SpecifyGsm_Start {
            get {
                return ResourceManager.GetString("SpecifyGsm_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string SpecifyGsm_UserCancel {
            get {
                return ResourceManager.GetString("SpecifyGsm_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс работы со стандартными деталями по причине: {1}
        /// </summary>
        internal static string StandardDetailsEdit_Error {
            get {
                return ResourceManager.GetString("StandardDetailsEdit_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string StandardDetailsEdit_Exception {
            get {
                return ResourceManager.GetString("StandardDetailsEdit_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс работы со стандартными деталями &quot;{0}&quot;.
        /// </summary>
        internal static string StandardDetailsEdit_Finish {
            get {
                return ResourceManager.GetString("StandardDetailsEdit_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса работы со стандартными деталями StandardDetailsEdit с параметрами: {1} В процессе создания StandardDetailsEdit: &quot;{0}&quot;.
        /// </summary>
        internal static string StandardDetailsEdit_Start {
            get {
                return ResourceManager.GetString("StandardDetailsEdit_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string StandardDetailsEdit_UserCancel {
            get {
                return ResourceManager.GetString("StandardDetailsEdit_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено удаление драйвера по причине: {1}.
        /// </summary>
        internal static string UninstallAiki_Error {
            get {
                return ResourceManager.GetString("UninstallAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string UninstallAiki_Exception {
            get {
                return ResourceManager.GetString("UninstallAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление драйвера успешно выполнено.
        /// </summary>
        internal static string UninstallAiki_Finish {
            get {
                return ResourceManager.GetString("UninstallAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало удаления драйвера с параметрами: {1}.
        /// </summary>
        internal static string UninstallAiki_Start {
            get {
                return ResourceManager.GetString("UninstallAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string UninstallAiki_UserCancel {
            get {
                return ResourceManager.GetString("UninstallAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнено удаление драйвера по причине: {1}.
        /// </summary>
        internal static string UninstallAikiFromAiki_Error {
            get {
                return ResourceManager.GetString("UninstallAikiFromAiki_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на При выполнении &quot;{0}&quot; произошло исключение: {1}.
        /// </summary>
        internal static string UninstallAikiFromAiki_Exception {
            get {
                return ResourceManager.GetString("UninstallAikiFromAiki_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Удаление драйвера успешно выполнено.
        /// </summary>
        internal static string UninstallAikiFromAiki_Finish {
            get {
                return ResourceManager.GetString("UninstallAikiFromAiki_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало удаления драйвера с параметрами: {1}.
        /// </summary>
        internal static string UninstallAikiFromAiki_Start {
            get {
                return ResourceManager.GetString("UninstallAikiFromAiki_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string UninstallAikiFromAiki_UserCancel {
            get {
                return ResourceManager.GetString("UninstallAikiFromAiki_UserCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Не выполнен процесс работы с ЗПН по причине: {1}
        /// </summary>
        internal static string ZadaniePlanovoyNarabotkiEdit_Error {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В процессе &quot;{0}&quot; произошло исключение: {1}
        /// </summary>
        internal static string ZadaniePlanovoyNarabotkiEdit_Exception {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_Exception", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Выполнен процесс работы с ЗПН &quot;{0}&quot;.
        /// </summary>
        internal static string ZadaniePlanovoyNarabotkiEdit_Finish {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_Finish", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало процесса работы с ЗПН ZadaniePlanovoyNarabotkiEdit с параметрами: {1} В процессе создания ZadaniePlanovoyNarabotkiEdit: &quot;{0}&quot;.
        /// </summary>
        internal static string ZadaniePlanovoyNarabotkiEdit_Start {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_Start", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Процесс &quot;{0}&quot; прерван пользователем.
        /// </summary>
        internal static string ZadaniePlanovoyNarabotkiEdit_UserCancel {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEdit_UserCancel", resourceCulture);
            }
        }
    }
}
