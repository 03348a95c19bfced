/*
 * Trigger action data that holds a user, a security right and an Allowed flag that defaults to
 * true. GetParameters saves the user and the right as text, and RestoreParameters rebuilds them:
 * the user through the security service and the right by enum parsing. It reports use of the
 * SysUser type only and no property use.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Security;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Actions
{
    public class SetUserPermissionAction : TriggerAction
    {
        public static string TypeName = "SetUserPermission";

        public UserInfo User { get; set; }

        public SecurityRightTypes Right { get; set; }

        public bool Allowed { get; set; } = true;

        private readonly ISecurityService _securityService;

        public SetUserPermissionAction(ITrigger trigger, ISecurityService securityService)
            : base(trigger)
        {
            _securityService = securityService;
        }

        public override string GetUsedTypes(EntityType type, IEntityManager entityManager)
        {
            // Matching is by type name only; a type named SysUser gets a 'Пользователь' line, and
            // any other type gets null.
            if (type.Name == "SysUser")
            {
                return string.Format("\t\t\t\tДействие:{0}\r\n", Name) + "\t\t\t\t\tПользователь\r\n";
            }
            return null;
        }

        public override string GetUsedProperties(IRuntimePropertyInfo property, IEntityManager entityManager)
        {
            return "";
        }

        public override string GetTypeName()
        {
            return TypeName;
        }

        public override void RestoreParameters(List<TriggerActionParameter> actionsParameter)
        {
            base.RestoreParameters(actionsParameter);
            foreach (TriggerActionParameter parameter in actionsParameter)
            {
                switch (parameter.Type)
                {
                    case "User":
                        // The stored text is the user's UID as written by GetParameters, and the
                        // security service resolves it to user info.
                        User =_securityService.GetUserInfo(parameter.Value);
						break;
                    case "Right":
                        // Enum.Parse accepts the numeric text that GetParameters writes as well as
                        // member names, and throws ArgumentException on text that is neither.
                        // Example: the stored text "2" becomes (SecurityRightTypes)2.
                        Right = (SecurityRightTypes)SecurityRightTypes.Parse(typeof(SecurityRightTypes), parameter.Value);
                        break;
                }
            }
        }

        public override Dictionary<string, string> GetParameters()
        {
            Dictionary<string, string> parameters = base.GetParameters();
            parameters.Add("User", (User != null) ? User.UID.ToString() : null);
            parameters.Add("Right", ((int)Right).ToString());
            return parameters;
        }

        public override IEnumerable<ValidationModelResult> Validate(IExpressionValidator expressionValidator)
        {
            return base.Validate(expressionValidator).ToList();
        }
    }
}
