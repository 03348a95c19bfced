/*
 * Function node giving the author of an attached file as a string. It takes exactly one argument,
 * which is typed as a file. Clone copies the node through CloneArguments, while Copy wraps the
 * nodes passed in.
 */
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.Expressions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions
{
    /// <summary>
    /// The author of an attached file: the user who put it in the storage.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_FileAuthor")]
    [LocalizedDescription("ExpressionDescription_FileAuthor", true)]
    [LocalizedDescriptionList("ExpressionArg_FileAuthor_1")]
    public class FileAuthorExpression : FunctionExpression
    {
        public FileAuthorExpression(params Expression[] arguments) : base(arguments)
        {
        }

        public FileAuthorExpression(Expression file) : this(new[] { file })
        {
        }

        /// <summary>
        /// The attached file.
        /// </summary>
        public Expression File => Arguments[0];

        /// <summary>
        /// Fixes the expected argument count at one, matching the single File argument.
        /// </summary>
        protected override int ArgumentsCount => 1;

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
        {
            return ExpressionType.GetStringType(typeContext.Model);
        }

        /// <summary>
        /// Every index gets the file type, which fits because the only argument is the file.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            return ExpressionType.GetFileType(typeContext.Model);
        }

        /// <summary>
        /// A fixed, unlocalized code, unlike DisplayOperationCode, which is read from the
        /// resources.
        /// </summary>
        public static string OperationCode => "fileAuthor";

        public static string DisplayOperationCode => Resources.Expressions_FileAuthor;

        public override object Clone()
        {
            return new FileAuthorExpression(CloneArguments());
        }

        /// <summary>
        /// Passing this selects the visitor's overload for this exact class, so each file function
        /// gets its own visit.
        /// </summary>
        public override T Accept<T>(IVisitor<T> visitor)
        {
            return visitor.Visit(this);
        }

        public override Expression Copy(params Expression[] args)
        {
            return new FileAuthorExpression(args);
        }
    }
}
