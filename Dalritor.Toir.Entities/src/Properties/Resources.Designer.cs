namespace Dalritor.Toir.Entities.Properties {
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или заново постройте свой проект VS.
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
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalritor.Toir.Entities.Properties.Resources", typeof(Resources).Assembly);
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
        
        public static string aiki_completness {
            get {
                return ResourceManager.GetString("aiki_completness", resourceCulture);
            }
        }
        
        public static string aiki_create {
            get {
                return ResourceManager.GetString("aiki_create", resourceCulture);
            }
        }
        
        public static string aiki_delete {
            get {
                return ResourceManager.GetString("aiki_delete", resourceCulture);
            }
        }
        
        public static string aiki_exchange {
            get {
                return ResourceManager.GetString("aiki_exchange", resourceCulture);
            }
        }
        
        public static string aiki_install {
            get {
                return ResourceManager.GetString("aiki_install", resourceCulture);
            }
        }
        
        public static string aiki_install_on_aiki {
            get {
                return ResourceManager.GetString("aiki_install_on_aiki", resourceCulture);
            }
        }
        
        public static string aiki_move_to_warehouse {
            get {
                return ResourceManager.GetString("aiki_move_to_warehouse", resourceCulture);
            }
        }
        
        public static string aiki_revert_movement_history {
            get {
                return ResourceManager.GetString("aiki_revert_movement_history", resourceCulture);
            }
        }
        
        public static string aiki_specification_v2 {
            get {
                return ResourceManager.GetString("aiki_specification_v2", resourceCulture);
            }
        }
        
        public static string aiki_specify {
            get {
                return ResourceManager.GetString("aiki_specify", resourceCulture);
            }
        }
        
        public static string aiki_std_completness {
            get {
                return ResourceManager.GetString("aiki_std_completness", resourceCulture);
            }
        }
        
        public static string aiki_uninstall {
            get {
                return ResourceManager.GetString("aiki_uninstall", resourceCulture);
            }
        }
        
        public static string aircraft_certificate_create {
            get {
                return ResourceManager.GetString("aircraft_certificate_create", resourceCulture);
            }
        }
        
        public static string aircraft_detail_edit_rec_start_date {
            get {
                return ResourceManager.GetString("aircraft_detail_edit_rec_start_date", resourceCulture);
            }
        }
        
        public static string aircraft_detail_edit_structure {
            get {
                return ResourceManager.GetString("aircraft_detail_edit_structure", resourceCulture);
            }
        }
        
        public static string aircraft_detail_finalize_specification {
            get {
                return ResourceManager.GetString("aircraft_detail_finalize_specification", resourceCulture);
            }
        }
        
        public static string aircraft_specification_gsm {
            get {
                return ResourceManager.GetString("aircraft_specification_gsm", resourceCulture);
            }
        }
        
        public static string aircraft_standart_detail_edit_structure {
            get {
                return ResourceManager.GetString("aircraft_standart_detail_edit_structure", resourceCulture);
            }
        }
        
        public static string aircraftModfication_rndGenAircrafts {
            get {
                return ResourceManager.GetString("aircraftModfication_rndGenAircrafts", resourceCulture);
            }
        }
        
        public static string aircraftModfication_rndGenStructure {
            get {
                return ResourceManager.GetString("aircraftModfication_rndGenStructure", resourceCulture);
            }
        }
        
        public static string automatic_planning {
            get {
                return ResourceManager.GetString("automatic_planning", resourceCulture);
            }
        }
        
        public static string automatic_planning_new5 {
            get {
                return ResourceManager.GetString("automatic_planning_new5", resourceCulture);
            }
        }
        
        public static string automatic_standard_planning_new {
            get {
                return ResourceManager.GetString("automatic_standard_planning_new", resourceCulture);
            }
        }
        
        public static string certificate_edit {
            get {
                return ResourceManager.GetString("certificate_edit", resourceCulture);
            }
        }
        
        public static string certificate_view {
            get {
                return ResourceManager.GetString("certificate_view", resourceCulture);
            }
        }
        
        public static string certificates_full_deliver {
            get {
                return ResourceManager.GetString("certificates_full_deliver", resourceCulture);
            }
        }
        
        public static string close_accounting_period {
            get {
                return ResourceManager.GetString("close_accounting_period", resourceCulture);
            }
        }
        
        public static string close_accounting_period2 {
            get {
                return ResourceManager.GetString("close_accounting_period2", resourceCulture);
            }
        }
        
        public static string CommandDescription_EditInteractiveProcessPlanArk {
            get {
                return ResourceManager.GetString("CommandDescription_EditInteractiveProcessPlanArk", resourceCulture);
            }
        }
        
        public static string CommandDescription_EditInteractiveProcessPlanAtk {
            get {
                return ResourceManager.GetString("CommandDescription_EditInteractiveProcessPlanAtk", resourceCulture);
            }
        }
        
        public static string CommandDescription_EditInteractiveProcessPlanLsto {
            get {
                return ResourceManager.GetString("CommandDescription_EditInteractiveProcessPlanLsto", resourceCulture);
            }
        }
        
        public static string CommandDescription_EditInteractiveProcessPlanVls {
            get {
                return ResourceManager.GetString("CommandDescription_EditInteractiveProcessPlanVls", resourceCulture);
            }
        }
        
        public static string CommandDescription_ShowInteractiveProcessPlanArk {
            get {
                return ResourceManager.GetString("CommandDescription_ShowInteractiveProcessPlanArk", resourceCulture);
            }
        }
        
        public static string CommandDescription_ShowInteractiveProcessPlanAtk {
            get {
                return ResourceManager.GetString("CommandDescription_ShowInteractiveProcessPlanAtk", resourceCulture);
            }
        }
        
        public static string CommandPath_Toir {
            get {
                return ResourceManager.GetString("CommandPath_Toir", resourceCulture);
            }
        }
        
        public static string create_technology_doc {
            get {
                return ResourceManager.GetString("create_technology_doc", resourceCulture);
            }
        }
        
        public static string create_technology_instruction_doc {
            get {
                return ResourceManager.GetString("create_technology_instruction_doc", resourceCulture);
            }
        }
        
        public static string create_tehnologicheskoe_ukazanie_doc {
            get {
                return ResourceManager.GetString("create_tehnologicheskoe_ukazanie_doc", resourceCulture);
            }
        }
        
        public static string delete_movement_history {
            get {
                return ResourceManager.GetString("delete_movement_history", resourceCulture);
            }
        }
        
        public static string edit_std_certificate {
            get {
                return ResourceManager.GetString("edit_std_certificate", resourceCulture);
            }
        }
        
        public static string financials {
            get {
                return ResourceManager.GetString("financials", resourceCulture);
            }
        }
        
        public static string flexible_spravka_deliver {
            get {
                return ResourceManager.GetString("flexible_spravka_deliver", resourceCulture);
            }
        }
        
        public static string flexible_spravka_revert {
            get {
                return ResourceManager.GetString("flexible_spravka_revert", resourceCulture);
            }
        }
        
        public static string get_standard_detail_duplicates {
            get {
                return ResourceManager.GetString("get_standard_detail_duplicates", resourceCulture);
            }
        }
        
        public static string import_data_from_alfa_salary {
            get {
                return ResourceManager.GetString("import_data_from_alfa_salary", resourceCulture);
            }
        }
        
        public static string ImportDataFromAlfaSalaryCommandCaptionShort {
            get {
                return ResourceManager.GetString("ImportDataFromAlfaSalaryCommandCaptionShort", resourceCulture);
            }
        }
        
        public static string interactive_plan {
            get {
                return ResourceManager.GetString("interactive_plan", resourceCulture);
            }
        }
        
        public static string interactive_process_planning {
            get {
                return ResourceManager.GetString("interactive_process_planning", resourceCulture);
            }
        }
        
        public static string JoinProcessesCommand_Caption {
            get {
                return ResourceManager.GetString("JoinProcessesCommand_Caption", resourceCulture);
            }
        }
        
        public static string MakeIzdelieAsResursnoe_СhangeTypeOfIzdelie {
            get {
                return ResourceManager.GetString("MakeIzdelieAsResursnoe_СhangeTypeOfIzdelie", resourceCulture);
            }
        }
        
        public static string open_accounting_period {
            get {
                return ResourceManager.GetString("open_accounting_period", resourceCulture);
            }
        }
        
        public static string open_accounting_period2 {
            get {
                return ResourceManager.GetString("open_accounting_period2", resourceCulture);
            }
        }
        
        public static string processes_join {
            get {
                return ResourceManager.GetString("processes_join", resourceCulture);
            }
        }
        
        public static string prolong_resources {
            get {
                return ResourceManager.GetString("prolong_resources", resourceCulture);
            }
        }
        
        public static string ResourceTypeEnum_ConductPlace {
            get {
                return ResourceManager.GetString("ResourceTypeEnum_ConductPlace", resourceCulture);
            }
        }
        
        public static string ResourceTypeEnum_Detail {
            get {
                return ResourceManager.GetString("ResourceTypeEnum_Detail", resourceCulture);
            }
        }
        
        public static string ResourceTypeEnum_Location {
            get {
                return ResourceManager.GetString("ResourceTypeEnum_Location", resourceCulture);
            }
        }
        
        public static string SchedulerViewTypeEnum_FullWeek {
            get {
                return ResourceManager.GetString("SchedulerViewTypeEnum_FullWeek", resourceCulture);
            }
        }
        
        public static string SchedulerViewTypeEnum_Month {
            get {
                return ResourceManager.GetString("SchedulerViewTypeEnum_Month", resourceCulture);
            }
        }
        
        public static string SchedulerViewTypeEnum_Timeline {
            get {
                return ResourceManager.GetString("SchedulerViewTypeEnum_Timeline", resourceCulture);
            }
        }
        
        public static string SchedulerViewTypeEnum_WorkWeek {
            get {
                return ResourceManager.GetString("SchedulerViewTypeEnum_WorkWeek", resourceCulture);
            }
        }
        
        public static string show_interactive_plan_of_repairs {
            get {
                return ResourceManager.GetString("show_interactive_plan_of_repairs", resourceCulture);
            }
        }
        
        public static string show_interactive_plan_of_technical_inspections {
            get {
                return ResourceManager.GetString("show_interactive_plan_of_technical_inspections", resourceCulture);
            }
        }
        
        public static string show_interactive_process_plan_ark {
            get {
                return ResourceManager.GetString("show_interactive_process_plan_ark", resourceCulture);
            }
        }
        
        public static string show_interactive_process_plan_atk {
            get {
                return ResourceManager.GetString("show_interactive_process_plan_atk", resourceCulture);
            }
        }
        
        public static string show_interactive_process_plan_lsto {
            get {
                return ResourceManager.GetString("show_interactive_process_plan_lsto", resourceCulture);
            }
        }
        
        public static string show_interactive_process_plan_vls {
            get {
                return ResourceManager.GetString("show_interactive_process_plan_vls", resourceCulture);
            }
        }
        
        public static string standard_structure_recalculate {
            get {
                return ResourceManager.GetString("standard_structure_recalculate", resourceCulture);
            }
        }
        
        public static string StartDateStatusEnum_NotViolated {
            get {
                return ResourceManager.GetString("StartDateStatusEnum_NotViolated", resourceCulture);
            }
        }
        
        public static string StartDateStatusEnum_Violated {
            get {
                return ResourceManager.GetString("StartDateStatusEnum_Violated", resourceCulture);
            }
        }
        
        public static string tmp_changeTypeOfIzdelie {
            get {
                return ResourceManager.GetString("tmp_changeTypeOfIzdelie", resourceCulture);
            }
        }
    }
}
