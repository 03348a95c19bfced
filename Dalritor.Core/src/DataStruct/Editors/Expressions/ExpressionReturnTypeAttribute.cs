/*
 * Marks a property with the Type its expression should return; the attribute only stores that Type
 * and exposes it.
 */
using System;

namespace Dalritor.Core.DataStruct.Editors.Expressions
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ExpressionReturnTypeAttribute : Attribute
    {
        readonly Type _returnType;

        public ExpressionReturnTypeAttribute(Type returnType)
        {
            _returnType = returnType;
        }

        public Type ReturnType => _returnType;
    }
}
