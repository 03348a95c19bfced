using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace Dalritor.Core.Extensions
{
    public static class ObjectExtension
    {
        /// <summary>
        /// Evaluates subject and returns some result derived from subject.
        /// If subject is invalid, method simply returns defaultResult without trying to evaluate it.
        /// </summary>
        /// <typeparam name="TSubject">Type of the subject being evaluated</typeparam>
        /// <typeparam name="TResult">Type of the evaluation result</typeparam>
        /// <param name="subject">Subject being evaluated</param>
        /// <param name="resultGetter">Lambda creating evaluation result from subject</param>
        /// <param name="defaultResult">A value returned if the subject is considered invalid by either default rule
        /// (null subject) or invalidSubjectDetector function.
        /// Defaults to default(TResult) if ommited.</param>
        /// <param name="invalidSubjectDetector">Delegate to determine whether subject is invalid or not.
        /// Overrides default null-subject check if specified. Defaults to null.</param>
        /// <returns>result of the evaluation of subject or defaultResult if subject is invalid</returns>
        public static TResult Return<TSubject, TResult>(
            this TSubject subject,
            Func<TSubject, TResult> resultGetter,
            TResult defaultResult = default(TResult),
            Func<TSubject, bool> invalidSubjectDetector = null)
        {
            // A supplied detector replaces the null check entirely. A detector that ignores null
            // lets resultGetter receive a null subject.
            var isInvalid = invalidSubjectDetector == null
                            ? subject == null
                            : invalidSubjectDetector(subject);
            return isInvalid
                     ? defaultResult
                     : resultGetter(subject);
        }

        /// <summary>
        /// Walks a chain of property accesses and returns default(TResult) at the first null
        /// instead of throwing.
        /// </summary>
        public static TResult ReturnIfExists<TSubject, TResult>(this TSubject subject, Expression<Func<TSubject, TResult>> expression) where TSubject:class
        {
            var memberExp = expression.Body as MemberExpression;
            // Anything other than a plain member-access body is compiled and invoked as is, with
            // no null protection.
            if (expression.NodeType != ExpressionType.Lambda || expression.TailCall || memberExp == null) return expression.Compile().Invoke(subject);
            var result = (object)subject;
            var chain = new Stack<MemberExpression>();
            while (memberExp != null)
            {
                chain.Push(memberExp);
                // The walk stops once the member is applied directly to the lambda parameter.
                if (memberExp.Expression.NodeType == ExpressionType.Parameter) break;
                memberExp = memberExp.Expression as MemberExpression;
            }

            if (memberExp == null) return default(TResult);
            foreach (var step in chain)
            {
                // Only property members are supported. For any other member kind the cast yields
                // null and the call fails.
                result = (step.Member as PropertyInfo).GetValue(result, null);
                // A null at any step ends the walk with default(TResult).
                if (result == null) return default(TResult);
            }

            return (TResult)result;
        }

        /// <summary>
        /// "as" operator analog, allows (<code>x.As&lt;T&gt;().Method()</code>) syntax.
        /// </summary>
        /// <typeparam name="TResult">converting type</typeparam>
        /// <param name="o">type converting object</param>
        /// <returns>new reference having TResult type or null if o isn't of the TResult type</returns>
        public static TResult As<TResult>(this object o) where TResult: class
        {
            return o as TResult;
        }
        
        /// <summary>
        /// Smart cast operator extension method for fluent API syntax.
        /// 
        /// Allows A.CastTo&lt;T&gt;() instead of (T)A syntax.
        /// </summary>
        /// <typeparam name="TResult">converting type</typeparam>
        /// <param name="o">source object</param>
        /// <returns>TResult object</returns>
        public static TResult CastTo<TResult>(this object o) where TResult: class
        {
            // Unlike As, a type mismatch throws InvalidCastException; a null input passes through
            // as null.
            return (TResult)o;
        }

        /// <summary>
        /// Passes object to action as argument and returns object itself.
        /// This method exist for improvement of fluentAPI support for object methods which return void.
        /// 
        /// Let's consider an example:
        /// 
        ///     public Form CreateForm()
        ///     {
        ///         var form = new Form();
        ///         form.SetProperties();
        ///         return form;
        ///     }
        /// 
        /// Body of the method can be written this way with this extension method:
        /// 
        ///     return new Form().Do(f=>f.SetProperties());
        /// 
        /// </summary>
        /// <typeparam name="TInput">Type of the input object</typeparam>
        /// <param name="input">Object to pass to action</param>
        /// <param name="action">Action to take object</param>
        public static TInput Do<TInput>(this TInput input, Action<TInput> action)
            where TInput: class
        {
            // The action runs before the return, so the next call in the chain sees any changes it
            // made.
            action(input);
            return input;
        }
    }
}
