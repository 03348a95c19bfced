/*
 * A runtime trigger for reads, carrying two flags, Edit and Read, that are restored from and
 * written back to the stored parameters alongside the base settings.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct.EF;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.EntityTypeTriggers.Triggers
{
    public class ReadTrigger : RuntimeTrigger, IOnReadTrigger
    {
        #region Constructors (1)

        public ReadTrigger(EntityType entityType, IExpressionParsing expressionParsing)
            : base(entityType, expressionParsing)
        { }

        #endregion Constructors

		#region Public Static Fields (1)

		public static string TypeName = "Read";

       #endregion

        #region Public Properties (2)

        /// <summary>
        /// False unless a matching "Edit" parameter is restored.
        /// </summary>
        public bool Edit { get; set; }

        public bool Read { get; set; }

        #endregion Public Properties

        #region Public Methods (1)

        public override string GetTypeName()
        {
            return TypeName;
        }

        #endregion Public Methods

        #region Public Overrides (3)

        public override void RestoreParameters(List<TriggerParameter> triggerParameters)
        {
            base.RestoreParameters(triggerParameters);

            foreach (var setting in triggerParameters)
            {
                switch (setting.Type)
                {
                    case "Edit":
                        // A setting present with a null value counts as true, and an absent
                        // setting leaves the flag false. A non-boolean string makes bool.Parse
                        // throw FormatException.
                        Edit = setting.Value == null || bool.Parse(setting.Value);
                        break;
                    case "Read":
                         Read =  setting.Value == null || bool.Parse(setting.Value);
                        break;
                    default:
                        break;
                }
            }
        }
        public override Dictionary<string, string> GetParameters()
        {
            var parameters = base.GetParameters();
            // Flags are written as "True" or "False", which bool.Parse reads back without regard
            // to case, so a save followed by a restore keeps them.
            parameters.Add("Edit", Edit.ToString());
            parameters.Add("Read", Read.ToString());
            return parameters;
        }

        #endregion Public Overrides
    }
}
