/*
 * A one-argument function expression that reads a file-typed value and is typed as a number; the
 * static OperationCode "fileSize" and a localized DisplayOperationCode identify it, Accept passes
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
    /// The size of an attached file in bytes.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FileSize")]
    [LocalizedDescription("ExpressionDescription_FileSize", true)]
    [LocalizedDescriptionList("ExpressionArg_FileSize_1")]
    public class FileSizeExpression : FunctionExpression
    {
        public FileSizeExpression(params Expression[] arguments) : base(arguments)
        {
        }

        /// <summary>
        /// Wraps the single file in an argument array for the params constructor.
        /// </summary>
        public FileSizeExpression(Expression file) : this(new[] { file })
        {
        }

        /// <summary>
        /// The attached file.
        /// </summary>
        public Expression File => Arguments[0];

        protected override int ArgumentsCount => 1;

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetNumberType(typeContext.Model);
        }

        /// <summary>
        /// Every position is typed as a file; i is not read.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetFileType(typeContext.Model);
        }

        public static string OperationCode => "fileSize";

        public static string DisplayOperationCode => Resources.Expressions_FileSize;

        /// <summary>
        /// Builds the copy from CloneArguments rather than from this instance's own argument array.
        /// </summary>
        public override object Clone()
        {
            return new FileSizeExpression(CloneArguments());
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
            return new FileSizeExpression(args);
        }
    }
}
