namespace Dalritor.DataIntegration.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и т.д.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.DataIntegration.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   поисков ресурсов с помощью этого класса ресурса со строгой типизацией.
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
        ///   Ищет локализованную строку, похожую на Базовый объект учета {0} из {1} по полному пути {2} успешно импорнирован.&lt;br/&gt;Ошибок: {3}&lt;br/&gt;Предупреждений: {4}..
        /// </summary>
        internal static string Import_BaseOrganizationImportedSuccessfully {
            get {
                return ResourceManager.GetString("Import_BaseOrganizationImportedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Страна {0} из {1} по полному пути {2} успешно импорнирована.&lt;br/&gt;Ошибок: {3}&lt;br/&gt;Предупреждений: {4}..
        /// </summary>
        internal static string Import_CountryObjectImportedSuccessfully {
            get {
                return ResourceManager.GetString("Import_CountryObjectImportedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Результат загрузки.
        /// </summary>
        internal static string Import_ResultFileName {
            get {
                return ResourceManager.GetString("Import_ResultFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка базового объекта учета {0} из {1} по полному пути {2} не выполнена.&lt;br/&gt;Ошибок: {3}&lt;br/&gt;Предупреждений: {4}&lt;br/&gt;Причина: {5}.
        /// </summary>
        internal static string Import_UnableImportBaseOrganization {
            get {
                return ResourceManager.GetString("Import_UnableImportBaseOrganization", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка страны {0} из {1} по полному пути {2} не выполнена.&lt;br/&gt;Ошибок: {3}&lt;br/&gt;Предупреждений: {4}&lt;br/&gt;Причина: {5}.
        /// </summary>
        internal static string Import_UnableImportCountry {
            get {
                return ResourceManager.GetString("Import_UnableImportCountry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Произошла ошибка при загрузке данных из файла.
        /// </summary>
        internal static string Message_Import_LoadDataFromFileFailed {
            get {
                return ResourceManager.GetString("Message_Import_LoadDataFromFileFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на В указанном файле отсутствуют данные для загрузки.
        /// </summary>
        internal static string Message_Import_NoDataInFile {
            get {
                return ResourceManager.GetString("Message_Import_NoDataInFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка объектов.
        /// </summary>
        internal static string MessageBox_ImportResult_Title {
            get {
                return ResourceManager.GetString("MessageBox_ImportResult_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Указанный файл данных не существует..
        /// </summary>
        internal static string Messages_FileNotExisted {
            get {
                return ResourceManager.GetString("Messages_FileNotExisted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Данные из файла успешно загружены.
        /// </summary>
        internal static string ProgressMessage_Import_DataFromFileLoadedSuccessfully {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_DataFromFileLoadedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузка данных из файла.
        /// </summary>
        internal static string ProgressMessage_Import_LoadingDataFromFile {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_LoadingDataFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Начало загрузки данных из файла.
        /// </summary>
        internal static string ProgressMessage_Import_LoadingDataFromFile_Begin {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_LoadingDataFromFile_Begin", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обработка загруженных данных.
        /// </summary>
        internal static string ProgressMessage_Import_ProcessingData {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_ProcessingData", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранение загруженных данных.
        /// </summary>
        internal static string ProgressMessage_Import_SavingDataToDb {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_SavingDataToDb", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Исходный файл.
        /// </summary>
        internal static string ProgressMessage_Import_SoureceFileDocumentCaption {
            get {
                return ResourceManager.GetString("ProgressMessage_Import_SoureceFileDocumentCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обновление всех вычисляемых характеристик объекта учета.
        /// </summary>
        internal static string ProgressMessage_UpdatingAllCalculatedProperties {
            get {
                return ResourceManager.GetString("ProgressMessage_UpdatingAllCalculatedProperties", resourceCulture);
            }
        }
    }
}
