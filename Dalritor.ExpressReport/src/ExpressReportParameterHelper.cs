using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.ExpressReport
{
    public static class ExpressReportParameterHelper
    {
        /// <summary>
        /// The type an expression for the parameter's value must have: the parameter's entity type,
        /// or an array of it for an array parameter. A type the model does not know gives an empty
        /// type.
        /// </summary>
        public static ExpressionType GetPropertyExpressionType(this ExpressReportParameter parameter, IModel model)
        {
            var type = ExpressionType.EntityType(model.GetEntityType(parameter.TypeName));
            return parameter.IsArray ? ExpressionType.ArrayEntityType(type) : type;
        }
    }
}
