/*
 * Function node giving the extension of an attached file's name as a string. It takes exactly one
 * argument, typed as a file. Clone builds the copy from CloneArguments, while Copy wraps the given
 * nodes directly.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions
{
    /// <summary>
    /// The extension of an attached file's name.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FileExtension")]
    [LocalizedDescription("ExpressionDescription_FileExtension", true)]
    [LocalizedDescriptionList("ExpressionArg_FileExtension_1")]
    public class FileExtensionExpression : FunctionExpression
    {
        public FileExtensionExpression(params Expression[] arguments) : base(arguments)
        {
        }

        public FileExtensionExpression(Expression file) : this(new[] { file })
        {
        }

        /// <summary>
        /// The attached file.
        /// </summary>
        public Expression File => Arguments[0];

        /// <summary>
        /// A single argument, the file whose name's extension is read.
        /// </summary>
        protected override int ArgumentsCount => 1;

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// The index is not checked; the one parameter, the file, gets the file type.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetFileType(typeContext.Model);
        }

        /// <summary>
        /// A fixed code, unlike DisplayOperationCode, which comes from the resources and is meant
        /// for display.
        /// </summary>
        public static string OperationCode => "fileExtension";

        public static string DisplayOperationCode => Resources.Expressions_FileExtension;

        public override object Clone()
        {
            return new FileExtensionExpression(CloneArguments());
        }

        /// <summary>
        /// Dispatches to the visitor's overload for this exact class.
        /// </summary>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new FileExtensionExpression(args);
        }
    }
}
