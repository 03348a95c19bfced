using Dalritor.Core.Security;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// A securable command without UI that runs on a context of type T.
    /// </summary>
    public abstract class SecurableGenericCommandWithoutUI<T> : BaseSecurableCommandWithoutUI
    {
        protected SecurableGenericCommandWithoutUI(ISecurityService securityService)
            : base(securityService)
        {
        }

        public abstract void Execute(T context);
    }
}
