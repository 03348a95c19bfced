/*
 * Registers this module's custom security rights and exposes them through static properties.
 * InitSecurityObjects creates each right under a parent identifier taken from a command type or
 * from the module, skipping any property already set. It then moves two existing command rights
 * under the modules node. Until it runs, every property here is null.
 */
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Security;
using Dalritor.Toir.Entities.Commands;
using Dalritor.Toir.Entities.Properties;

namespace Dalritor.Toir.Entities
{
    /// <summary>
    /// Holds the rights created by InitSecurityObjects; the setters are private, so that method is
    /// the only place that assigns them.
    /// </summary>
    public static class SecurityObjects
    {
        /// <summary>
        /// Право на выполнение команды EditDetailStructureDeleteAikisCommand
        /// </summary>
        public static SecurityObject EditDetailStructureDeleteAikisSO { get; private set; }

        /// <summary>
        /// Право на добавление АиКИ, кроме относящихся ко 1-й группе безопасности
        /// </summary>
        public static SecurityObject EditDetailStructureAddAikisSO { get; private set; }

        /// <summary>
        /// Право на добавление АиКИ любой группы безопасности
        /// </summary>
        public static SecurityObject EditDetailStructureAddAikisWithFirstSecurityGroupSO { get; private set; }

        /// <summary>
        /// Право на просмотр и рукдактирование счётчиков и ресурсов
        /// </summary>
        public static SecurityObject EditDetailStructureCountersAndResourcesSO { get; private set; }

        /// <summary>
        /// Право на просмотр и рукдактирование счетчиков и ресурсов в стандартной структуре изделий
        /// </summary>
        public static SecurityObject EditStandardDetailStructureCountersAndResourcesSO { get; private set; }
        
        /// <summary>
        /// Право на выполнение команды заполнения начальных наработок
        /// </summary>
        public static SecurityObject EditInitialDischargesSO { get; private set; }

        /// <summary>
        /// Must run before any property is read. The null checks mean repeated calls leave the six
        /// properties unchanged, but the final block re-fetches and re-parents two command rights
        /// on every call.
        /// </summary>
        public static void InitSecurityObjects(ToirEntitiesModule toirEntitiesModule)
        {
            // Parent identifier shared by the four rights nested under the detail-structure
            // editing command; it is computed before the checks, even when all four are already
            // set.
            string editDetailStructureSoid = BaseSecurableCommandWithoutUI.GetSoid<EditDetailStructureCommand>();
            if (EditDetailStructureDeleteAikisSO == null)
            {
                // Each right gets a dotted key, its parent identifier, a display caption and a
                // right type.
                EditDetailStructureDeleteAikisSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditDetailStructure.DeleteAikis", editDetailStructureSoid, "Удаление АиКИ",
                    SecurityRightTypes.Execute);
            }
            if (EditDetailStructureAddAikisSO == null)
            {
                EditDetailStructureAddAikisSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditDetailStructure.AddAikis", editDetailStructureSoid, "Добавление АиКИ, кроме АиКИ 1-й группы безопасности",
                    SecurityRightTypes.Execute);
            }
            if (EditDetailStructureAddAikisWithFirstSecurityGroupSO == null)
            {
                EditDetailStructureAddAikisWithFirstSecurityGroupSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditDetailStructure.AddAikisWithFirstSecurityGroup", editDetailStructureSoid, "Добавление любых АиКИ",
                    SecurityRightTypes.Execute);
            }
            if (EditDetailStructureCountersAndResourcesSO == null)
            {
                // This one is a Read right, unlike the Execute rights above.
                EditDetailStructureCountersAndResourcesSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditDetailStructure.CnR", editDetailStructureSoid, "Счётчики и ресурсы",
                    SecurityRightTypes.Read);
            }
            if (EditStandardDetailStructureCountersAndResourcesSO == null)
            {
                // The standard-structure right hangs under a different command, so its parent is
                // looked up only inside this branch; its caption matches the one above, but its
                // key differs.
                string editStandardDetailStructureSoid = BaseSecurableCommandWithoutUI.GetSoid<EditStandardDetailStructureCommand>();
                EditStandardDetailStructureCountersAndResourcesSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditStandardDetailStructure.CnR", editStandardDetailStructureSoid, "Счётчики и ресурсы",
                    SecurityRightTypes.Read);
            }
            if (EditInitialDischargesSO == null)
            {
                // Unlike the others, this right is parented to the module's command identifier
                // rather than to one command's identifier.
                EditInitialDischargesSO = CustomSecurityObject.AddSecurityObject(
                    "Toir.EditInitialDischarges", toirEntitiesModule.ComandsSoid, "Редактор начальных наработок",
                    SecurityRightTypes.Execute);
            }
            // Looks up the existing right of the import command, puts it under the modules node
            // and gives it a short caption from resources.
            CustomSecurityObject securityObject = CustomSecurityObject.GetSecurityObjectBySoid(BaseSecurableCommandWithoutUI.GetSoid<DataIntegrationImportDataFromAlfaSalaryCommand>());
            securityObject.Parent = SecurityObject.ModulesSO;
            securityObject.SetDescription(Resources.ImportDataFromAlfaSalaryCommandCaptionShort);
            // The interactive plan command's right is moved the same way but keeps its
            // description.
            CustomSecurityObject interactiveCommand = CustomSecurityObject.GetSecurityObjectBySoid(BaseSecurableCommandWithoutUI.GetSoid<ShowInteractivePlanOfTechnicalInspectionsCommand>());
            interactiveCommand.Parent = SecurityObject.ModulesSO;
        }
    }
}
