using Dalritor.Core.Common;
using Dalritor.Core.Security;

namespace Dalritor.Wpf.Controls.Security
{
    /// <summary>
    /// Rights of one user or group (Sid) on the selected object, kept as personal and inherited
    /// allow/deny combos.
    /// </summary>
    public class ObjectSecurityInfo
    {
        public readonly IUniqueIdentifier Sid;
        public SecurityRightCombo InheritedRight;
        public SecurityRightCombo PersonalRight;
        /// <summary>
        /// The edited object these rights were read from; null for an owner added in the editor,
        /// whose rights go to every edited object.
        /// </summary>
        public object SecuredObject;

        public ObjectSecurityInfo(IUniqueIdentifier sid, ObjectSecurityInfoState state, SecurityRightCombo personalRight, SecurityRightCombo inheritedRight)
        {
            Sid = sid;
            State = state;
            PersonalRight = personalRight;
            InheritedRight = inheritedRight;
        }

        public ObjectSecurityInfoState State;

        /// <summary>
        /// Counts as assigned only when the personal right holds some allow or deny flag and
        /// differs from the inherited right; a personal right equal to the inherited one is treated
        /// as not set here.
        /// </summary>
        public bool IsAssignedToSelectedObject => (PersonalRight.Allowed.Rights != SecurityRightTypes.Nothing ||
                                                   PersonalRight.Denied.Rights != SecurityRightTypes.Nothing) &&
                                                  !PersonalRight.Equals(InheritedRight);
    }
}
