using Dalritor.Core.Security;

namespace Dalritor.Core.Common.Commands.Interfaces
{
    /// <summary>
    /// A securable command without UI that runs without a context.
    /// </summary>
    public abstract class SecurableCommandWithoutUI : BaseSecurableCommandWithoutUI
    {
        protected SecurableCommandWithoutUI(ISecurityService securityService)
            : base(securityService)
        {
        }

        public abstract void Execute();
    }
}
