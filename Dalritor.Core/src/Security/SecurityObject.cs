using System.Collections.Generic;

namespace Dalritor.Core.Security
{
    /// <summary>
    /// Объект безопасности: то, на что назначаются права. Права объекта наследуются по его иерархии.
    /// </summary>
    public abstract class SecurityObject
    {
        /// <summary>
        /// Таблица, в которой хранятся права объекта
        /// </summary>
        public enum SecurityTable
        {
            /// <summary>
            /// Права на системные (именованные) объекты
            /// </summary>
            SecurityRight,

            /// <summary>
            /// Права на записи и типы сущностей
            /// </summary>
            SecurityRightEntities
        }

        #region Predefined security objects

        // Parents are registered before their children.
        public static readonly SecurityObject SecuritySO = Add("Security", null, "Безопасность", SecurityRightTypes.All);
        public static readonly SecurityObject SecurityConfigurationSO = Add("Security.Configuration", SecuritySO, "Настройки конфигурации", SecurityRightTypes.ReadWrite);
        public static readonly SecurityObject SecurityDataSO = Add("SecurityData", null, "Данные", SecurityRightTypes.ReadWrite);
        public static readonly SecurityObject CopyDataSO = Add("SecurityData.CopyData", SecurityDataSO, "Копирование данных", SecurityRightTypes.Execute);
        public static readonly SecurityObject SearchEntitiesSO = Add("SecurityData.SearchEntities", SecurityDataSO, "Поиск объектов", SecurityRightTypes.Execute);
        public static readonly SecurityObject ObjectVersionManagementGroupSO = Add("SecurityData.ObjectVersionManagement", SecurityDataSO, "Управление версиями объектов", SecurityRightTypes.ReadWrite);
        public static readonly SecurityObject ModulesSO = Add("Modules", null, "Модули", SecurityRightTypes.Execute);
        public static readonly SecurityObject ProfilesSO = Add("Profiles", null, "Профили", SecurityRightTypes.ReadWrite);
        public static readonly SecurityObject ReportsSO = Add("Reports", null, "Отчёты", SecurityRightTypes.ReadWrite);
        public static readonly SecurityObject HomepagesSO = Add("Homepages", null, "Рабочие столы", SecurityRightTypes.All);
        public static readonly SecurityObject AdministrationSO = Add("Administration", null, "Администрирование", SecurityRightTypes.All);
        public static readonly SecurityObject ModelStructureSO = Add("Administration.ModelStructure", AdministrationSO, "Структура модели", SecurityRightTypes.Execute);
        public static readonly SecurityObject MetaPropertiesSO = Add("Administration.MetaProperties", AdministrationSO, "Метасвойства", SecurityRightTypes.Execute);
        public static readonly SecurityObject ProfilesEditorSO = Add("Administration.ProfilesEditor", AdministrationSO, "Редактор профилей", SecurityRightTypes.Execute);
        public static readonly SecurityObject ReportsEditorSO = Add("Administration.ReportsEditor", AdministrationSO, "Редактор отчётов", SecurityRightTypes.All);
        public static readonly SecurityObject HomepagesEditorSO = Add("Administration.HomepagesEditor", AdministrationSO, "Редактор рабочих столов", SecurityRightTypes.All);
        public static readonly SecurityObject EditFormDesignerSO = Add("Administration.EditFormDesigner", AdministrationSO, "Дизайнер форм редактирования", SecurityRightTypes.Execute);
        public static readonly SecurityObject EditFormListsSO = Add("Administration.EditFormLists", AdministrationSO, "Настройка списков", SecurityRightTypes.Execute);
        public static readonly SecurityObject EditFormTriggersSO = Add("Administration.EditFormTriggers", AdministrationSO, "Триггеры", SecurityRightTypes.Execute);
        public static readonly SecurityObject FindBrokenEntitiesSO = Add("Administration.FindBrokenEntities", AdministrationSO, "Поиск повреждённых объектов", SecurityRightTypes.Execute);
        public static readonly SecurityObject GenerateCodeSO = Add("Administration.GenerateCode", AdministrationSO, "Генерация кода", SecurityRightTypes.Execute);

        private static SecurityObject Add(string soid, SecurityObject parent, string description, SecurityRightTypes types)
        {
            return CustomSecurityObject.AddSecurityObject(soid, parent?.SOID, description, types);
        }

        #endregion

        /// <summary>
        /// Идентификатор объекта безопасности
        /// </summary>
        public abstract string SOID { get; }

        /// <summary>
        /// Описание
        /// </summary>
        public abstract string Description { get; }

        /// <summary>
        /// Группа, к которой относится объект
        /// </summary>
        public virtual string Group
        {
            get { return null; }
        }

        /// <summary>
        /// Типы прав, поддерживаемые объектом
        /// </summary>
        public abstract SecurityRightTypes Types { get; }

        /// <summary>
        /// Имя автора объекта (для авторских прав)
        /// </summary>
        public virtual string AuthorName
        {
            get { return null; }
        }

        /// <summary>
        /// Нужно ли учитывать авторские права
        /// </summary>
        public virtual bool NeedToCheckAuthorRights
        {
            get { return false; }
        }

        /// <summary>
        /// Таблица хранения прав
        /// </summary>
        public virtual SecurityTable Table
        {
            get { return SecurityTable.SecurityRight; }
        }

        /// <summary>
        /// Права, которые действуют для объекта независимо от назначенных; null - права вычисляются
        /// </summary>
        public virtual SecurityRightCombo ForcedRightCombo
        {
            get { return null; }
        }

        /// <summary>
        /// Иерархия объектов, от которых наследуются права: сначала сам объект, затем его предки
        /// </summary>
        public virtual IEnumerable<SecurityObject> GetHierarchy()
        {
            return new[] { this };
        }

        /// <summary>
        /// Объект безопасности для объекта доступа: сам объект безопасности, либо объект, выданный
        /// поставщиком, указанным атрибутом <see cref="SecurityObjectProviderAttribute"/> на типе объекта.
        /// </summary>
        public static SecurityObject GetSecurityObject(object obj)
        {
            if (obj == null)
            {
                return null;
            }

            var securityObject = obj as SecurityObject;
            if (securityObject != null)
            {
                return securityObject;
            }

            var soid = obj as string;
            if (soid != null)
            {
                return CustomSecurityObject.GetSecurityObjectBySoid(soid);
            }

            var provider = SecurityObjectProvider.GetProvider(obj.GetType());
            return provider?.GetSecurityObject(obj);
        }

        public override string ToString()
        {
            return SOID;
        }
    }
}
