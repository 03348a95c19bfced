/*
 * Names the four sources an expression error can come from, each member tagged with a
 * LocalizedDescription key and the flag false.
 */
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter;
using System;
using Dalritor.Core.DataStruct.Editors.Expressions;

namespace Dalritor.Core.Expressions {
    /// <summary>
    /// Syntax is the zero value and so the default source.
    /// </summary>
    public enum ExpressionErrorSource  {
        /// <summary>
        /// Each key is the enum name, an underscore and the member name.
        /// </summary>
        [LocalizedDescription("ExpressionErrorSource_Syntax",false)]
        Syntax,
        [LocalizedDescription("ExpressionErrorSource_Semantic",false)]
        Semantic,
        [LocalizedDescription("ExpressionErrorSource_Performance",false)]
        Performance,
        [LocalizedDescription("ExpressionErrorSource_Obsolete",false)]
        Obsolete
    }
}
