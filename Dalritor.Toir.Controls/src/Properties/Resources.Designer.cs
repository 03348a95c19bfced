namespace Dalritor.Toir.Controls.Properties {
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
        ///   Возврат кэшированного экземпляра ResourceManager, используемого этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.Toir.Controls.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Переопределяет свойство CurrentUICulture текущего потока для всех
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
        
        public static string ActualWorkingTime_Loading {
            get {
                return ResourceManager.GetString("ActualWorkingTime_Loading", resourceCulture);
            }
        }
        
        public static string AiliResources {
            get {
                return ResourceManager.GetString("AiliResources", resourceCulture);
            }
        }
        
        public static string AircraftCommands_CreateCertificate_NoStandartCertificates_Caption {
            get {
                return ResourceManager.GetString("AircraftCommands_CreateCertificate_NoStandartCertificates_Caption", resourceCulture);
            }
        }
        
        public static string AircraftCommands_CreateCertificate_NoStandartCertificates_Message {
            get {
                return ResourceManager.GetString("AircraftCommands_CreateCertificate_NoStandartCertificates_Message", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_ConfirmDelete {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_ConfirmDelete", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_Deleting {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_Deleting", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_DeletingCaption {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_DeletingCaption", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_Loading {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_Loading", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_MoveCancelationError {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_MoveCancelationError", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditDetailStructure_Saving {
            get {
                return ResourceManager.GetString("AircraftCommands_EditDetailStructure_Saving", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditStandardDetailStructure_Loading {
            get {
                return ResourceManager.GetString("AircraftCommands_EditStandardDetailStructure_Loading", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditStandardDetailStructure_Saving {
            get {
                return ResourceManager.GetString("AircraftCommands_EditStandardDetailStructure_Saving", resourceCulture);
            }
        }
        
        public static string AircraftCommands_EditStandardDetailStructure_Title {
            get {
                return ResourceManager.GetString("AircraftCommands_EditStandardDetailStructure_Title", resourceCulture);
            }
        }
        
        public static string AircraftCommands_FullCertificatesDeliver_Title {
            get {
                return ResourceManager.GetString("AircraftCommands_FullCertificatesDeliver_Title", resourceCulture);
            }
        }
        
        public static string AircraftCommands_InitialDischargeEditorControl_Saving {
            get {
                return ResourceManager.GetString("AircraftCommands_InitialDischargeEditorControl_Saving", resourceCulture);
            }
        }
        
        public static string AircraftCommands_InitialDischargesEditorControl_Loading {
            get {
                return ResourceManager.GetString("AircraftCommands_InitialDischargesEditorControl_Loading", resourceCulture);
            }
        }
        
        public static string AircraftCommands_UninstallAiki_SelectDocument_Title {
            get {
                return ResourceManager.GetString("AircraftCommands_UninstallAiki_SelectDocument_Title", resourceCulture);
            }
        }
        
        public static string AircraftSelectView_Title {
            get {
                return ResourceManager.GetString("AircraftSelectView_Title", resourceCulture);
            }
        }
        
        public static string AircraftSelectView_Title_WithoutSubject {
            get {
                return ResourceManager.GetString("AircraftSelectView_Title_WithoutSubject", resourceCulture);
            }
        }
        
        public static string AlternativeViewModel_AlternativeViewModel_SelectMandatoryComponent {
            get {
                return ResourceManager.GetString("AlternativeViewModel_AlternativeViewModel_SelectMandatoryComponent", resourceCulture);
            }
        }
        
        public static string Assigned {
            get {
                return ResourceManager.GetString("Assigned", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BaseElementOfRealToirObjectStructureList_loading {
            get {
                return ResourceManager.GetString("BaseElementOfRealToirObjectStructureList_loading", resourceCulture);
            }
        }
        
        public static string BaseOrgStructureElementCommands_LineStationsSelectControl_Loading {
            get {
                return ResourceManager.GetString("BaseOrgStructureElementCommands_LineStationsSelectControl_Loading", resourceCulture);
            }
        }
        
        public static string BeforeFirstOfBetweenRepair {
            get {
                return ResourceManager.GetString("BeforeFirstOfBetweenRepair", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CannotSaveWhileHaveUnselectedComponents {
            get {
                return ResourceManager.GetString("CannotSaveWhileHaveUnselectedComponents", resourceCulture);
            }
        }
        
        public static string Certificate_Loading {
            get {
                return ResourceManager.GetString("Certificate_Loading", resourceCulture);
            }
        }
        
        public static string Certificate_Saving {
            get {
                return ResourceManager.GetString("Certificate_Saving", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_CreateModeTitle {
            get {
                return ResourceManager.GetString("CertificateEditorForm_CreateModeTitle", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_DeliverCertificateButton_Content {
            get {
                return ResourceManager.GetString("CertificateEditorForm_DeliverCertificateButton_Content", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_EditModeTitle {
            get {
                return ResourceManager.GetString("CertificateEditorForm_EditModeTitle", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_FutureGroup_Header {
            get {
                return ResourceManager.GetString("CertificateEditorForm_FutureGroup_Header", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_IncorrectStandartCertificateFormWarning {
            get {
                return ResourceManager.GetString("CertificateEditorForm_IncorrectStandartCertificateFormWarning", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_PastGroup_Header {
            get {
                return ResourceManager.GetString("CertificateEditorForm_PastGroup_Header", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_PresentGroup_Header {
            get {
                return ResourceManager.GetString("CertificateEditorForm_PresentGroup_Header", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_RefreshButton_Content {
            get {
                return ResourceManager.GetString("CertificateEditorForm_RefreshButton_Content", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_RevertCertificateButton_Content {
            get {
                return ResourceManager.GetString("CertificateEditorForm_RevertCertificateButton_Content", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_SaveButton_Content {
            get {
                return ResourceManager.GetString("CertificateEditorForm_SaveButton_Content", resourceCulture);
            }
        }
        
        public static string CertificateEditorForm_ViewModeTitle {
            get {
                return ResourceManager.GetString("CertificateEditorForm_ViewModeTitle", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string Counter {
            get {
                return ResourceManager.GetString("Counter", resourceCulture);
            }
        }
        
        public static string CounterAndResource_AddParentCounterButton_Content {
            get {
                return ResourceManager.GetString("CounterAndResource_AddParentCounterButton_Content", resourceCulture);
            }
        }
        
        public static string DeliverCertificateAfterSaveQuestion_caption {
            get {
                return ResourceManager.GetString("DeliverCertificateAfterSaveQuestion_caption", resourceCulture);
            }
        }
        
        public static string DeliverCertificateAfterSaveQuestion_message {
            get {
                return ResourceManager.GetString("DeliverCertificateAfterSaveQuestion_message", resourceCulture);
            }
        }
        
        public static string EditCountersAndResourcesForm_AddCounterCommand {
            get {
                return ResourceManager.GetString("EditCountersAndResourcesForm_AddCounterCommand", resourceCulture);
            }
        }
        
        public static string EditCountersAndResourcesForm_EditCounterCommand {
            get {
                return ResourceManager.GetString("EditCountersAndResourcesForm_EditCounterCommand", resourceCulture);
            }
        }
        
        public static string EditCountersAndResourcesForm_RemoveCounterCommand {
            get {
                return ResourceManager.GetString("EditCountersAndResourcesForm_RemoveCounterCommand", resourceCulture);
            }
        }
        
        public static string EditCountersAndResourcesForm_SetDefaultBaseDocument {
            get {
                return ResourceManager.GetString("EditCountersAndResourcesForm_SetDefaultBaseDocument", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_AddButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_AddButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_CheckCompletnessButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_CheckCompletnessButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_DeleteButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_DeleteButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_EditButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_EditButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_FlatStructureButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_FlatStructureButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_FolderStructureButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_FolderStructureButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_RefreshButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_RefreshButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_SaveButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_SaveButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_Title {
            get {
                return ResourceManager.GetString("EditDetailStructure_Title", resourceCulture);
            }
        }
        
        public static string EditDetailStructure_TreeStructureButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructure_TreeStructureButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructureViewModel_ConvertToResourceDetailButton_Content {
            get {
                return ResourceManager.GetString("EditDetailStructureViewModel_ConvertToResourceDetailButton_Content", resourceCulture);
            }
        }
        
        public static string EditDetailStructureViewModel_DetailConvertingMessage {
            get {
                return ResourceManager.GetString("EditDetailStructureViewModel_DetailConvertingMessage", resourceCulture);
            }
        }
        
        public static string EditDetailStructureViewModel_HideItemsWithoutResources {
            get {
                return ResourceManager.GetString("EditDetailStructureViewModel_HideItemsWithoutResources", resourceCulture);
            }
        }
        
        public static string EditDetailStructureViewModel_ShowAll {
            get {
                return ResourceManager.GetString("EditDetailStructureViewModel_ShowAll", resourceCulture);
            }
        }
        
        public static string EditRecordingStartDate_EndDateLableText {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_EndDateLableText", resourceCulture);
            }
        }
        
        public static string EditRecordingStartDate_NullText {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_NullText", resourceCulture);
            }
        }
        
        public static string EditRecordingStartDate_Title {
            get {
                return ResourceManager.GetString("EditRecordingStartDate_Title", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_CollapseAllButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_CollapseAllButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_ConvertQuestion_Caption {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_ConvertQuestion_Caption", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_ConvertQuestion_Text {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_ConvertQuestion_Text", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_DeleteButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_DeleteButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_EditButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_EditButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_ExpandAllButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_ExpandAllButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_InitialCalculationDateNotSet {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_InitialCalculationDateNotSet", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_RefreshButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_RefreshButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructure_ViewResourceHistoryButton_Content {
            get {
                return ResourceManager.GetString("EditStandardDetailStructure_ViewResourceHistoryButton_Content", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructureViewModel_RemoveAllMarks {
            get {
                return ResourceManager.GetString("EditStandardDetailStructureViewModel_RemoveAllMarks", resourceCulture);
            }
        }
        
        public static string EditStandardDetailStructureViewModel_SetAllMarks {
            get {
                return ResourceManager.GetString("EditStandardDetailStructureViewModel_SetAllMarks", resourceCulture);
            }
        }
        
        public static string Error_LineStationsIsNull_MessageText {
            get {
                return ResourceManager.GetString("Error_LineStationsIsNull_MessageText", resourceCulture);
            }
        }
        
        public static string Error_UnableToDefineInteractiveProcessPlanningViewType_MessageText {
            get {
                return ResourceManager.GetString("Error_UnableToDefineInteractiveProcessPlanningViewType_MessageText", resourceCulture);
            }
        }
        
        public static string Field {
            get {
                return ResourceManager.GetString("Field", resourceCulture);
            }
        }
        
        public static string Fields {
            get {
                return ResourceManager.GetString("Fields", resourceCulture);
            }
        }
        
        public static string FinalizeSpecification_EndDateLableText {
            get {
                return ResourceManager.GetString("FinalizeSpecification_EndDateLableText", resourceCulture);
            }
        }
        
        public static string FinalizeSpecification_NullText {
            get {
                return ResourceManager.GetString("FinalizeSpecification_NullText", resourceCulture);
            }
        }
        
        public static string FinalizeSpecification_Title {
            get {
                return ResourceManager.GetString("FinalizeSpecification_Title", resourceCulture);
            }
        }
        
        public static string GuaranteeData_colon {
            get {
                return ResourceManager.GetString("GuaranteeData_colon", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_CreatingReport {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_CreatingReport", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_Filter {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_Filter", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_ImportingData {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_ImportingData", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_PreparingData {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_PreparingData", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_ReportAddedNames {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_ReportAddedNames", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_ReportListSkipped {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_ReportListSkipped", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_ReportName {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_ReportName", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_SavingData {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_SavingData", resourceCulture);
            }
        }
        
        public static string ImportAircraftTypeModification_SavingReport {
            get {
                return ResourceManager.GetString("ImportAircraftTypeModification_SavingReport", resourceCulture);
            }
        }
        
        public static string InitialDischargeEditor_Title {
            get {
                return ResourceManager.GetString("InitialDischargeEditor_Title", resourceCulture);
            }
        }
        
        public static string InteractivePlan_Agregates {
            get {
                return ResourceManager.GetString("InteractivePlan_Agregates", resourceCulture);
            }
        }
        
        public static string InteractivePlan_AgregatesInStorage {
            get {
                return ResourceManager.GetString("InteractivePlan_AgregatesInStorage", resourceCulture);
            }
        }
        
        public static string InteractivePlan_Aircrafts {
            get {
                return ResourceManager.GetString("InteractivePlan_Aircrafts", resourceCulture);
            }
        }
        
        public static string InteractivePlan_OpenDetailCommand_Content {
            get {
                return ResourceManager.GetString("InteractivePlan_OpenDetailCommand_Content", resourceCulture);
            }
        }
        
        public static string LineStationsSelectEditor_Title {
            get {
                return ResourceManager.GetString("LineStationsSelectEditor_Title", resourceCulture);
            }
        }
        
        public static string LineStationsSelectEditor_Title_WithoutSubject {
            get {
                return ResourceManager.GetString("LineStationsSelectEditor_Title_WithoutSubject", resourceCulture);
            }
        }
        
        public static string LineStationsSelectEditor_Title_WithoutSubject_ForAtk {
            get {
                return ResourceManager.GetString("LineStationsSelectEditor_Title_WithoutSubject_ForAtk", resourceCulture);
            }
        }
        
        public static string MRR {
            get {
                return ResourceManager.GetString("MRR", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string NotMaintainable {
            get {
                return ResourceManager.GetString("NotMaintainable", resourceCulture);
            }
        }
        
        public static string NotSet {
            get {
                return ResourceManager.GetString("NotSet", resourceCulture);
            }
        }
        
        public static string NR {
            get {
                return ResourceManager.GetString("NR", resourceCulture);
            }
        }
        
        public static string ObjectTypesSelectView_Title {
            get {
                return ResourceManager.GetString("ObjectTypesSelectView_Title", resourceCulture);
            }
        }
        
        public static string ObjectTypesSelectView_Title_WithoutSubject {
            get {
                return ResourceManager.GetString("ObjectTypesSelectView_Title_WithoutSubject", resourceCulture);
            }
        }
        
        public static string PPR {
            get {
                return ResourceManager.GetString("PPR", resourceCulture);
            }
        }
        
        public static string ProcessTypesSelectView_Title {
            get {
                return ResourceManager.GetString("ProcessTypesSelectView_Title", resourceCulture);
            }
        }
        
        public static string ProcessTypesSelectView_Title_WithoutSubject {
            get {
                return ResourceManager.GetString("ProcessTypesSelectView_Title_WithoutSubject", resourceCulture);
            }
        }
        
        public static string ProductionControlDocumentation_loading {
            get {
                return ResourceManager.GetString("ProductionControlDocumentation_loading", resourceCulture);
            }
        }
        
        public static string ProlongResources_Title {
            get {
                return ResourceManager.GetString("ProlongResources_Title", resourceCulture);
            }
        }
        
        public static string ProlongResourcesViewModel_RemoveAllMarks {
            get {
                return ResourceManager.GetString("ProlongResourcesViewModel_RemoveAllMarks", resourceCulture);
            }
        }
        
        public static string ProlongResourcesViewModel_SetAllMarks {
            get {
                return ResourceManager.GetString("ProlongResourcesViewModel_SetAllMarks", resourceCulture);
            }
        }
        
        public static string Refresh {
            get {
                return ResourceManager.GetString("Refresh", resourceCulture);
            }
        }
        
        public static string Remainings {
            get {
                return ResourceManager.GetString("Remainings", resourceCulture);
            }
        }
        
        public static string Resource {
            get {
                return ResourceManager.GetString("Resource", resourceCulture);
            }
        }
        
        public static string ResourcesAccountingCard_Loading {
            get {
                return ResourceManager.GetString("ResourcesAccountingCard_Loading", resourceCulture);
            }
        }
        
        public static string SelectStandartCertificateForm_Title {
            get {
                return ResourceManager.GetString("SelectStandartCertificateForm_Title", resourceCulture);
            }
        }
        
        public static string SendCertificateToReworkForm_Title {
            get {
                return ResourceManager.GetString("SendCertificateToReworkForm_Title", resourceCulture);
            }
        }
        
        public static string ShowActualWorkingTimeForm_Title {
            get {
                return ResourceManager.GetString("ShowActualWorkingTimeForm_Title", resourceCulture);
            }
        }
        
        public static string SimpleWizard_Exception_UnknownCommand {
            get {
                return ResourceManager.GetString("SimpleWizard_Exception_UnknownCommand", resourceCulture);
            }
        }
        
        public static string SNE {
            get {
                return ResourceManager.GetString("SNE", resourceCulture);
            }
        }
        
        public static string StandardCertificateEditor_AddField_Content {
            get {
                return ResourceManager.GetString("StandardCertificateEditor_AddField_Content", resourceCulture);
            }
        }
        
        public static string StandardCertificateEditor_AutoGenerateFields_Content {
            get {
                return ResourceManager.GetString("StandardCertificateEditor_AutoGenerateFields_Content", resourceCulture);
            }
        }
        
        public static string StandardCertificateEditor_DeleteField_Content {
            get {
                return ResourceManager.GetString("StandardCertificateEditor_DeleteField_Content", resourceCulture);
            }
        }
        
        public static string StandardCertificateListViewEditor_IncorrectColumnWarning {
            get {
                return ResourceManager.GetString("StandardCertificateListViewEditor_IncorrectColumnWarning", resourceCulture);
            }
        }
        
        public static string TimeIntervalSelectView_Title {
            get {
                return ResourceManager.GetString("TimeIntervalSelectView_Title", resourceCulture);
            }
        }
        
        public static string TimeIntervalSelectView_Title_WithoutSubject {
            get {
                return ResourceManager.GetString("TimeIntervalSelectView_Title_WithoutSubject", resourceCulture);
            }
        }
        
        public static string Totals {
            get {
                return ResourceManager.GetString("Totals", resourceCulture);
            }
        }
        
        public static string UnsavedChanges {
            get {
                return ResourceManager.GetString("UnsavedChanges", resourceCulture);
            }
        }
        
        public static string WizardHelper_DataLoading_MessageText {
            get {
                return ResourceManager.GetString("WizardHelper_DataLoading_MessageText", resourceCulture);
            }
        }
        
        public static string ZadaniePlanovoyNarabotki_Loading {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotki_Loading", resourceCulture);
            }
        }
        
        public static string ZadaniePlanovoyNarabotkiEditor_Saving {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEditor_Saving", resourceCulture);
            }
        }
        
        public static string ZadaniePlanovoyNarabotkiEditor_Title {
            get {
                return ResourceManager.GetString("ZadaniePlanovoyNarabotkiEditor_Title", resourceCulture);
            }
        }
    }
}
