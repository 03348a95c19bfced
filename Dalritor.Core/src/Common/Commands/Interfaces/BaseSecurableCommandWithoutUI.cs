using System;
using System.Linq;
using System.Reflection;
using Dalritor.Core.Security;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// A command without its own UI whose execution right is checked under the SOID of its
    /// <see cref="SecurityCommandAttribute"/>.
    /// </summary>
    public abstract class BaseSecurableCommandWithoutUI
    {
        protected BaseSecurableCommandWithoutUI(ISecurityService securityService)
        {
            SecurityService = securityService;
        }

        protected ISecurityService SecurityService { get; }

        /// <summary>
        /// The SOID of this command.
        /// </summary>
        public string Soid
        {
            get { return GetSoid(GetType()); }
        }

        /// <summary>
        /// True when the current user has the execution right on this command.
        /// </summary>
        public bool CanExecute()
        {
            return SecurityService.IsSecurityAllowed(Soid, SecurityRightTypes.Execute);
        }

        public static string GetSoid<T>() where T : BaseSecurableCommandWithoutUI
        {
            return GetSoid(typeof(T));
        }

        /// <summary>
        /// The SOID of the command type, read once from its SecurityCommandAttribute.
        /// </summary>
        public static string GetSoid(Type commandType)
        {
            string soid;
            if (!SecurableGenericCommandCache.SoidsCache.TryGetValue(commandType, out soid))
            {
                soid = commandType.GetCustomAttribute<SecurityCommandAttribute>()?.Soid;
                SecurableGenericCommandCache.SoidsCache[commandType] = soid;
            }

            return soid;
        }

        /// <summary>
        /// Registers a security object for every command of the assembly: under its parent SOID when the
        /// attribute names one (the parent is added under the module's commands first when it is not
        /// registered yet), else under the module's commands.
        /// </summary>
        public static void RegisterSecurityObjects(Assembly assembly, string commandsSoid)
        {
            var commandTypes = assembly.GetTypes().Where(t => typeof(BaseSecurableCommandWithoutUI).IsAssignableFrom(t));
            foreach (var commandType in commandTypes)
            {
                var attr = commandType.GetCustomAttribute<SecurityCommandAttribute>(false);
                if (attr == null)
                    continue;

                var parentSoid = attr.ParentSoid ?? commandsSoid;
                if (CustomSecurityObject.GetSecurityObjectBySoid(parentSoid) == null)
                {
                    CustomSecurityObject.AddSecurityObject(parentSoid, commandsSoid,
                        GetResourceString(attr.ParentDescriptionResourceName ?? parentSoid), SecurityRightTypes.Execute);
                }

                CustomSecurityObject.AddSecurityObject(attr.Soid, parentSoid,
                    GetResourceString(attr.DescriptionResourceName ?? attr.Soid), SecurityRightTypes.Execute);
            }
        }

        private static string GetResourceString(string name)
        {
            return Dalritor.Common.Resource.Properties.Resources.ResourceManager.GetString(name) ?? name;
        }
    }
}
