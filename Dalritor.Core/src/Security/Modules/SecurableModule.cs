using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.Module;

namespace Dalritor.Core.Security.Modules
{
    /// <summary>
    /// Модуль, доступ к которому определяется правами: при инициализации модуль регистрирует свой
    /// объект безопасности (в разделе модулей) и объект безопасности своих команд.
    /// </summary>
    public abstract class SecurableModule : ModuleBase
    {
        protected SecurableModule(ISecurityService securityService)
        {
            SecurityService = securityService;
        }

        protected ISecurityService SecurityService { get; }

        /// <summary>
        /// Идентификатор объекта безопасности команд модуля
        /// </summary>
        public string ComandsSoid
        {
            get { return ModuleInfo.Name + ".Commands"; }
        }

        /// <summary>
        /// Registers the module under the modules node and its commands under the module, so that
        /// the module's own security objects can be added below them.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            CustomSecurityObject.AddSecurityObject(ModuleInfo.Name, SecurityObject.ModulesSO.SOID, ModuleInfo.Title, SecurityRightTypes.Execute);
            CustomSecurityObject.AddSecurityObject(ComandsSoid, ModuleInfo.Name, "Команды: " + ModuleInfo.Title, SecurityRightTypes.Execute);
            BaseSecurableCommandWithoutUI.RegisterSecurityObjects(GetType().Assembly, ComandsSoid);
        }
    }
}
