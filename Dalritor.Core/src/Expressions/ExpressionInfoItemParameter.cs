/*
 * Describes one named parameter of an expression rule. Its type is always held as a callback
 * taking the parse tree element and the type context: the fixed-type constructor wraps the type in
 * a lambda that ignores both arguments, while the other constructor takes a context-dependent
 * function. Required defaults to true.
 */
using System;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Core.Expressions
{

    public class ExpressionInfoItemParameter
    {
        public ExpressionInfoItemParameter(string name, string description, ExpressionType type, bool required= true)
        {
            Name = name;
            Description = description;
            Type = ((element, context) => type);
            Required = required;
        }
        public ExpressionInfoItemParameter(string name, string description, Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> type, bool required = true)
        {
            Name = name;
            Description = description;
            Type = type;
            Required = required;
        }
        public string Name { get; }
        public string Description { get; }
        public Func<ParserStack.RulePareserTreeElement, EntityTypeContext, ExpressionType> Type { get; }
        public bool Required { get; }
    }
}
