/*
 * Function node giving the time an attached file was stored, typed as a date. It takes exactly one
 * argument, typed as a file. Clone goes through CloneArguments, while Copy reuses the given nodes.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions
{
    /// <summary>
    /// The time when an attached file was put in the storage.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FileCreatedAt")]
    [LocalizedDescription("ExpressionDescription_FileCreatedAt", true)]
    [LocalizedDescriptionList("ExpressionArg_FileCreatedAt_1")]
    public class FileCreatedAtExpression : FunctionExpression
    {
        public FileCreatedAtExpression(params Expression[] arguments) : base(arguments)
        {
        }

        public FileCreatedAtExpression(Expression file) : this(new[] { file })
        {
        }

        /// <summary>
        /// The attached file.
        /// </summary>
        public Expression File => Arguments[0];

        /// <summary>
        /// One argument: the file whose storage time is read.
        /// </summary>
        protected override int ArgumentsCount => 1;

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            // The result is a date, so it can be compared with other date values in a filter.
            return ExpressionType.GetDateType(typeContext.Model);
        }

        /// <summary>
        /// Any index gets the file type; with a single argument, that covers the file.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetFileType(typeContext.Model);
        }

        /// <summary>
        /// A fixed code, distinct from the display code taken from the resources below.
        /// </summary>
        public static string OperationCode => "fileCreatedAt";

        public static string DisplayOperationCode => Resources.Expressions_FileCreatedAt;

        public override object Clone()
        {
            return new FileCreatedAtExpression(CloneArguments());
        }

        /// <summary>
        /// This selects the visitor's overload for this class; other node types have their own.
        /// </summary>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new FileCreatedAtExpression(args);
        }
    }
}
