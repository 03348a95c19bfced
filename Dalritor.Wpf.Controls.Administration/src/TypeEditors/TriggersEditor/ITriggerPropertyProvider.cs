/*
 * Pairs a combined entity property with an expression value converter, both read-only.
 */
using Dalritor.Wpf.Controls.Expressions;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public interface ITriggerPropertyProvider
    {
        CombinedEntityPropertyInfo Property { get; }
        IExpressionValueConverter ExpressionConverter { get; }
    }
}
