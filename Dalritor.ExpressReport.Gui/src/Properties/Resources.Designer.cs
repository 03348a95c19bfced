namespace Dalritor.ExpressReport.Gui.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // посредством такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, используемый этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.ExpressReport.Gui.Properties.Resources", typeof(Resources).Assembly);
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
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Для отчета из-за отсутствия объектов места памяти оказалось недостаточно..
        /// </summary>
        public static string CreateReport_OutOfMemory {
            get {
                return ResourceManager.GetString("CreateReport_OutOfMemory", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Содержит.
        /// </summary>
        public static string GeneratedReportListControl_Contains {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_Contains", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Созданы с.
        /// </summary>
        public static string GeneratedReportListControl_CreatedAtFrom {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_CreatedAtFrom", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Созданы по.
        /// </summary>
        public static string GeneratedReportListControl_CreatedAtTill {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_CreatedAtTill", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Максимум.
        /// </summary>
        public static string GeneratedReportListControl_MaxCount {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_MaxCount", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Параметры.
        /// </summary>
        public static string GeneratedReportListControl_Parameters {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_Parameters", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Искать.
        /// </summary>
        public static string GeneratedReportListControl_Search {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_Search", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Пользователи.
        /// </summary>
        public static string GeneratedReportListControl_Users {
            get {
                return ResourceManager.GetString("GeneratedReportListControl_Users", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Объекты генерации отчетов не содержат источников данных..
        /// </summary>
        public static string ReportGeneration_DataSourceError {
            get {
                return ResourceManager.GetString("ReportGeneration_DataSourceError", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Ошибка.
        /// </summary>
        public static string ReportGeneration_Error {
            get {
                return ResourceManager.GetString("ReportGeneration_Error", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string ReportGenerationWindow_AllReports {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_AllReports", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Найдено.
        /// </summary>
        public static string ReportGenerationWindow_FoundReports {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_FoundReports", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Созданные.
        /// </summary>
        public static string ReportGenerationWindow_GeneratedReports {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_GeneratedReports", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Создать.
        /// </summary>
        public static string ReportGenerationWindow_GenerateReport {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_GenerateReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Объект.
        /// </summary>
        public static string ReportGenerationWindow_Object {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_Object", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Просмотр.
        /// </summary>
        public static string ReportGenerationWindow_ViewReport {
            get {
                return ResourceManager.GetString("ReportGenerationWindow_ViewReport", resourceCulture);
            }
        }

        /// <summary>
        ///   Ищет локализованную строку, похожую на Показать зависимые.
        /// </summary>
        public static string ReportListControl_ShowDependencies {
            get {
                return ResourceManager.GetString("ReportListControl_ShowDependencies", resourceCulture);
            }
        }
    }
}
