/*
 * A one-argument function expression that reads a file-typed value and is typed as a string; the
 * static OperationCode "fileName" and a localized DisplayOperationCode identify it, Accept passes
 * it to the visitor's Visit overload for this class, and Clone and Copy rebuild the same class
 * from new arguments.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions
{
    /// <summary>
    /// The name of an attached file.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FileName")]
    [LocalizedDescription("ExpressionDescription_FileName", true)]
    [LocalizedDescriptionList("ExpressionArg_FileName_1")]
    public class FileNameExpression : FunctionExpression
    {
        public FileNameExpression(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Wraps the single file in an argument array for the params constructor.
        /// </summary>
        public FileNameExpression(Expression file) : this(new[] { file })
        {
        }

        /// <summary>
        /// The attached file.
        /// </summary>
        public Expression File => Arguments[0];

        protected override int ArgumentsCount => 1;

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// Every position is typed as a file; i is not read.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetFileType(typeContext.Model);
        }

        public static string OperationCode => "fileName";

        public static string DisplayOperationCode => Resources.Expressions_FileName;

        /// <summary>
        /// Builds the copy from CloneArguments rather than from this instance's own argument array.
        /// </summary>
        public override object Clone()
        {
            return new FileNameExpression(CloneArguments());
        }

        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Unlike Clone, the given arguments are used as they are, not cloned.
        /// </summary>
        public override Expression Copy(params Expression[] args)
        {
            return new FileNameExpression(args);
        }
    }
}
