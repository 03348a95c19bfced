/*
 * Wraps one ValidationModelResult for display and exposes its level both as the integer enum value
 * and as description text.
 */
using System;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.Extensions;

namespace Dalritor.Wpf.Controls.Validation
{
    public class ValidationResultItemViewModel
    {
        readonly ValidationModelResult _validationModel;

        public ValidationResultItemViewModel(ValidationModelResult validationModel)
        {
            _validationModel = validationModel;
            // Keeps the chain if it is already a string array, copies any other sequence, and uses
            // an empty array for null, so Groups and Group never fail.
            Groups = validationModel.ValidationGroupChain as string[] ?? validationModel.ValidationGroupChain?.ToArray() ?? new string[0];
        }

        public string Message => _validationModel.Message;
        public int Level => (int)_validationModel.Level;
        public string LevelText => _validationModel.Level.GetDescription();
        public string[] Groups { get; }

        public string Group => string.Join(" -> ", Groups);

        public string Object => _validationModel.Object;
    }
}
