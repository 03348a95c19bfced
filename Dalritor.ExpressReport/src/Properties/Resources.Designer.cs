namespace Dalritor.ExpressReport.Properties {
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
    public class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.ExpressReport.Properties.Resources", typeof(Resources).Assembly);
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

        public static string Catalog_LinkNotSpecified {
            get {
                return ResourceManager.GetString("Catalog_LinkNotSpecified", resourceCulture);
            }
        }

        public static string DataSetName {
            get {
                return ResourceManager.GetString("DataSetName", resourceCulture);
            }
        }

        public static string EditPropertiesCaption {
            get {
                return ResourceManager.GetString("EditPropertiesCaption", resourceCulture);
            }
        }

        public static string ExpressReportCommonPropertyEditorForm_ArrayCaption {
            get {
                return ResourceManager.GetString("ExpressReportCommonPropertyEditorForm_ArrayCaption", resourceCulture);
            }
        }

        public static string ExpressReportCommonPropertyEditorForm_ReferenceCaption {
            get {
                return ResourceManager.GetString("ExpressReportCommonPropertyEditorForm_ReferenceCaption", resourceCulture);
            }
        }

        public static string ExpressReportDataSourceTabControl_Formula {
            get {
                return ResourceManager.GetString("ExpressReportDataSourceTabControl_Formula", resourceCulture);
            }
        }

        public static string ExpressReportIconSelectForm_FileFilter {
            get {
                return ResourceManager.GetString("ExpressReportIconSelectForm_FileFilter", resourceCulture);
            }
        }

        public static string ExpressReportIconSelectForm_ImageWillBeResized {
            get {
                return ResourceManager.GetString("ExpressReportIconSelectForm_ImageWillBeResized", resourceCulture);
            }
        }

        public static string FakeEntity_ToString {
            get {
                return ResourceManager.GetString("FakeEntity_ToString", resourceCulture);
            }
        }

        public static string FakeEntityPropertyInfo_ParametersCategory {
            get {
                return ResourceManager.GetString("FakeEntityPropertyInfo_ParametersCategory", resourceCulture);
            }
        }

        public static string FakeReportEntityType_DisplayName {
            get {
                return ResourceManager.GetString("FakeReportEntityType_DisplayName", resourceCulture);
            }
        }

        public static string Parameter_Array {
            get {
                return ResourceManager.GetString("Parameter_Array", resourceCulture);
            }
        }

        public static string Parameter_Group {
            get {
                return ResourceManager.GetString("Parameter_Group", resourceCulture);
            }
        }

        public static string Parameter_Name {
            get {
                return ResourceManager.GetString("Parameter_Name", resourceCulture);
            }
        }

        public static string RecursionPath_Catalog {
            get {
                return ResourceManager.GetString("RecursionPath_Catalog", resourceCulture);
            }
        }

        public static string RecursionPath_Reference {
            get {
                return ResourceManager.GetString("RecursionPath_Reference", resourceCulture);
            }
        }

        public static string RelationArray {
            get {
                return ResourceManager.GetString("RelationArray", resourceCulture);
            }
        }

        public static string RelationCatalog {
            get {
                return ResourceManager.GetString("RelationCatalog", resourceCulture);
            }
        }

        public static string RelationCustom {
            get {
                return ResourceManager.GetString("RelationCustom", resourceCulture);
            }
        }

        public static string ReportDesigner_Caption {
            get {
                return ResourceManager.GetString("ReportDesigner_Caption", resourceCulture);
            }
        }

        public static string ReportDesigner_UnsavedChanges {
            get {
                return ResourceManager.GetString("ReportDesigner_UnsavedChanges", resourceCulture);
            }
        }

        public static string ViewLink_Array {
            get {
                return ResourceManager.GetString("ViewLink_Array", resourceCulture);
            }
        }

        public static string ViewLink_Catalog {
            get {
                return ResourceManager.GetString("ViewLink_Catalog", resourceCulture);
            }
        }

        public static string ViewLink_CatalogByFilter {
            get {
                return ResourceManager.GetString("ViewLink_CatalogByFilter", resourceCulture);
            }
        }
    }
}
