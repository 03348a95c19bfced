/*
 * Turns a filter expression tree back into source text through double dispatch: each Visit
 * overload renders one node type and calls Accept on its children, so the output is built
 * bottom-up as nested strings. Operator nodes look at each child's runtime type to decide whether
 * to wrap it in brackets, so the printed text keeps the grouping of the tree. Many keywords are
 * looked up in the lexer vocabulary by token code instead of being written inline. A single
 * mutable counter, _indent, spreads conditionals, switches and list chains over several lines.
 * List-creation visits raise it and the enclosing list function lowers it, so the two must be
 * visited together for the depth to return to its starting value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Dalritor.Core.Common;
using Dalritor.Core.Expressions;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using ListAllFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListAllFunction;
using ListAnyFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListAnyFunction;
using ListAverageFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListAverageFunction;
using ListBaseDoubleFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseDoubleFunction;
using ListBaseSingleFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseSingleFunction;
using ListBaseTripleFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListBaseTripleFunction;
using ListCountFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListCountFunction;
using ListFirstFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListFirstFunction;
using ListFirstItemFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListFirstItemFunction;
using ListLastFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListLastFunction;
using ListLastItemFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListLastItemFunction;
using ListMaxFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListMaxFunction;
using ListMinFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListMinFunction;
using ListNextFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListNextFunction;
using ListPrevFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListPrevFunction;
using ListStartFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListStartFunction;
using ListSumFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListSumFunction;
using ListToDescriptionFunction = Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions.ListToDescriptionFunction;
using StringContainsIgnoreCaseExpression = Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions.StringContainsIgnoreCaseExpression;
using StringIncludeExpression = Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions.StringIncludeExpression;
using StringLikeExpression = Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions.StringLikeExpression;
using AggregateArgumentExpression = Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions.AggregateArgumentExpression;

namespace Dalritor.Core.Expressions
{
	/// <summary>
	/// Stateful visitor whose result type is string. Because _indent lives on the instance, calls
	/// that raise or lower it without a matching partner carry the changed depth into later
	/// serializations made by the same object, and concurrent use of one instance would interleave
	/// those depth changes.
	/// </summary>
	public class ExpressionSerializerVisitor : VisitorBase<string>
	{
		#region Fields

		/// <summary>
		/// Maps a node's CLR type to a lexer token code for generic function calls in
		/// Visit(FunctionExpression); it is not checked for null here.
		/// </summary>
		private readonly IExpressionsInfoService _infoService;

		/// <summary>
		/// Current nesting depth in tabs. It starts at 0 and is changed only by GetIncrementIndent
		/// and GetDecremntIndent, so every increment needs a matching decrement for the layout to
		/// stay aligned.
		/// </summary>
		private int _indent;

		#endregion

		#region Constructors and Destructors

		/// <summary>
		/// Stores the info service as given. The service is only needed once a FunctionExpression
		/// is visited.
		/// </summary>
		public ExpressionSerializerVisitor(IExpressionsInfoService infoService)
		{
			_infoService = infoService;
		}

		#endregion

		#region Visitor implementation

		/// <summary>
		/// The neutral partial result for this visitor. Concatenating it with any other result
		/// leaves that result unchanged.
		/// </summary>
		public override string Default => "";

		/// <summary>
		/// Combines two partial results by plain concatenation in the given order, so "a" followed
		/// by "b" yields "ab" with no separator added.
		/// </summary>
		public override string Aggregate(string aggregation, string next)
		{
			return aggregation + next;
		}

		/// <summary>
		/// Builds a line break followed by one tab per current nesting level without changing the
		/// level: at depth 2 it returns "\r\n\t\t". A depth of 0 or below gives just "\r\n" because
		/// the loop never runs.
		/// </summary>
		private string GetIndent()
		{
			var result = "\r\n";
			for (var i = 0; i < _indent; i++)
			{
				result += "\t";
			}
			return result;
		}

		/// <summary>
		/// Raises the depth first and then builds the break, so the returned text already uses the
		/// new level: from depth 0 it returns "\r\n\t" and leaves _indent at 1.
		/// </summary>
		private string GetIncrementIndent()
		{
			_indent++;
			var result = "\r\n";
			for (var i = 0; i < _indent; i++)
			{
				result += "\t";
			}
			return result;
		}

		/// <summary>
		/// Lowers the depth before building the break, so the text closes a block at the outer
		/// level: from depth 1 it returns "\r\n" and leaves _indent at 0. Nothing stops the depth
		/// from going below zero.
		/// </summary>
		private string GetDecremntIndent()
		{
			_indent--;
			var result = "\r\n";
			for (var i = 0; i < _indent; i++)
			{
				result += "\t";
			}
			return result;
		}

		/// <summary>
		/// Fallback for nodes with no more specific overload: the node's own ToString text is used
		/// unchanged.
		/// </summary>
		public override string Visit(DataStruct.EntityFilter.Expression node)
		{
			return node.ToString();
		}

		/// <summary>
		/// Writes the argument string as stored, with no spacing, brackets or encoding.
		/// </summary>
		public override string Visit(AggregateArgumentExpression node)
		{
			return node.Argument;
		}

		/// <summary>
		/// Wraps each dot-separated segment in square brackets, so "Owner.Name" becomes
		/// "[Owner].[Name]". Null or empty input is returned unchanged, and an empty segment such
		/// as the middle one in "a..b" becomes "[]".
		/// </summary>
		private string EncodeEntityProperty(string propertyPath)
		{
			if (string.IsNullOrEmpty(propertyPath))
				return propertyPath;
			var tokens = propertyPath.Split('.');
			return string.Join(".", tokens.Select(it => "[" + it + "]").ToArray());
		}

		/// <summary>
		/// Looks up the literal spelling of a lexer token by its code and removes every single
		/// quote from it, so the keyword is written bare. The result depends entirely on the
		/// vocabulary that DalritorLexer provides.
		/// </summary>
		private string GetLiteral(int code)
		{
			return DalritorLexer.DefaultVocabulary.GetLiteralName(code).Replace("'", "");
		}

		/// <summary>
		/// An empty field name and the name "UID" are handled the same way: only the container
		/// reference with its level is written. Any other field is appended after a dot in
		/// bracketed form. Note that the format arguments are reordered, with the level in slot {0}
		/// and the keyword in the last slot.
		/// </summary>
		public override string Visit(ArrayContainerPropertyExpression node)
		{
			if (string.IsNullOrEmpty(node.FieldName) || node.FieldName == "UID")
				return string.Format(" {1}({0}) ", node.Level, GetLiteral(162));
			return string.Format(" {2}({0}).{1} ", node.Level, EncodeEntityProperty(node.FieldName), GetLiteral(162));
		}

		/// <summary>
		/// The keyword is joined directly to the encoded path with no space or dot between them. An
		/// empty or null field name leaves only the keyword.
		/// </summary>
		public override string Visit(ArrayEntityPropertyExpression node)
		{
			return GetLiteral(219) + EncodeEntityProperty(node.FieldName);
		}

		/// <summary>
		/// The type and the condition are both rendered by their own visits and passed as two
		/// arguments to the keyword call.
		/// </summary>
		public override string Visit(CreateArrayByConditionFunction node)
		{
			return string.Format(" {0}( {1}, {2} ) ", GetLiteral(74), node.Type.Accept(this), node.Condition.Accept(this));
		}

		public override string Visit(ConstantExpression node)
		{
			// Numbers are written with the invariant culture, so 1.5 always prints as "1.5".
			if (node.Value is decimal)
				return ((decimal)node.Value).ToString(CultureInfo.InvariantCulture);

			if (node.Value is double)
				return ((double)node.Value).ToString(CultureInfo.InvariantCulture);

			// DateTime uses the "o" round-trip format, which keeps the full date, the time with
			// fractional seconds and the kind information, independent of culture.
			if (node.Value is DateTime)
				return ((DateTime)node.Value).ToString("o");

			// An entity constant is written as " {uid/TypeName} ", so an entity with UID 42 of
			// type Order prints " {42/Order} ". An entity whose UID is null is written as " Null()
			// " and its type is ignored.
			if (node.Value is IEntity)
			{
				var entity = (IEntity)node.Value;
				var id = entity.UID;
				return (id != null) ? " {" + id + "/" + entity.EntityType.Name + "} " : " Null() ";
			}

			// An entity array becomes the keyword followed by braces holding the type name and
			// then ", uid" for each item. Two items with UIDs 5 and 7 of type T give " K{ T, 5, 7}
			// ", where K is the keyword, and an empty array gives " K{ T} ".
			if (node.Value is IArrayType<IEntity>)
			{
				var at = (IArrayType<IEntity>)node.Value;
				return string.Format(" {0}{{ {1}{2}}} ", GetLiteral(207),
					at.EntityType.Name, string.Join("", at.Select(it => ", " + it.UID)));
			}

			// Uses the same layout as the entity array above, but takes the type name and the ids
			// directly from the wrapper and does not read any entity objects.
			if (node.Value is ArrayConstWrapper)
			{
				var at = (ArrayConstWrapper)node.Value;
				return string.Format(" {0}{{ {1}{2}}} ", GetLiteral(207),
					at.EntityTypeName, string.Join("", at.Ids.Select(it => ", " + it.ToString())));
			}

			// Any other constant type, including strings and booleans, falls back to the node's
			// own ToString.
			return node.ToString();
		}

		/// <summary>
		/// Arguments are joined with ", " and a single leading space is added only when at least
		/// one argument exists. Two arguments give " Name( a, b) " and none give " Name() ". The
		/// name comes from mapping the node's runtime type to a token code through the info
		/// service.
		/// </summary>
		public override string Visit(FunctionExpression node)
		{
			var args = "";
			for (var i = 0; i < node.Arguments.Length; i++)
			{
				if (i == 0) args = " ";
				args += node.Arguments[i].Accept(this);
				if (i != node.Arguments.Length - 1)
					args += ", ";
			}
			return " " + GetLiteral(_infoService.GetCode(node.GetType())) + "(" + args + ") ";
		}

		/// <summary>
		/// C# evaluates the format arguments from left to right, so the condition is rendered at
		/// the outer depth, the depth is raised before the then-branch, both branch markers share
		/// that deeper line start, and the depth is lowered after the else-branch. This keeps the
		/// counter balanced. A condition that is itself an if gets round brackets so its ? and : do
		/// not merge with this one.
		/// </summary>
		public override string Visit(IfFunction node)
		{
			return string.Format(" {0} {1}? {2} {3}: {4} {5} ",
				node.Condition is IfFunction ? "( " + node.Condition.Accept(this) + " )" : node.Condition.Accept(this),
				GetIncrementIndent(),
				node.ThenExpression.Accept(this), GetIndent(), node.ElseExpression.Accept(this),
				GetDecremntIndent());
		}

		/// <summary>
		/// The left side is bracketed when it is an if or another ??, but the right side only when
		/// it is an if. So ??(??(a,b),c) prints "( a ?? b ) ?? c", while ??(a,??(b,c)) prints "a ??
		/// b ?? c".
		/// </summary>
		public override string Visit(NullCoalescingFunction node)
		{
			return string.Format(
				" {0} ?? {1} ",
				(node.BaseExpression is IfFunction || node.BaseExpression is NullCoalescingFunction)
					? "( " + node.BaseExpression.Accept(this) + " )"
					: node.BaseExpression.Accept(this),
				node.DefaultValue is IfFunction ? "( " + node.DefaultValue.Accept(this) + " )" : node.DefaultValue.Accept(this));
		}

		/// <summary>
		/// The left side is bracketed for if, ?? and another or, while the right side is bracketed
		/// only for if and ??. So Or(Or(a,b),c) prints " ( a or b ) or c" and Or(a,Or(b,c)) prints
		/// "a or b or c" without brackets. And nodes are never bracketed here.
		/// </summary>
		public override string Visit(OrOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} or {1} ", value1, value2);
		}

		/// <summary>
		/// This follows the same pattern as or, one level tighter. On the left an or or an and is
		/// bracketed. On the right an or is bracketed but a nested and is not, so And(a,And(b,c))
		/// prints without brackets.
		/// </summary>
		public override string Visit(AndOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} and {1} ", value1, value2);
		}

		/// <summary>
		/// Equality brackets every looser construct and any nested = or &lt;&gt; on both sides, so
		/// a = b = c cannot be printed without brackets. Relational, arithmetic and string
		/// operators are left unbracketed.
		/// </summary>
		public override string Visit(EqualOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} = {1} ", value1, value2);
		}

		/// <summary>
		/// Uses the same bracketing set as equality and differs only in the "&lt;&gt;" operator
		/// text.
		/// </summary>
		public override string Visit(NotEqualOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} <> {1} ", value1, value2);
		}

		/// <summary>
		/// Adds the four relational operators to the bracketing set on both sides, so
		/// Less(Less(a,b),c) prints " ( a &lt; b ) &lt; c". Arithmetic operands are written without
		/// brackets.
		/// </summary>
		public override string Visit(LessOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} < {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing set is identical to Less, so only the operator text "&lt;=" differs.
		/// </summary>
		public override string Visit(LessOrEqualOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} <= {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing set is identical to Less, so only the operator text "&gt;" differs.
		/// </summary>
		public override string Visit(MoreOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} > {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing set is identical to Less, so only the operator text "&gt;=" differs.
		/// </summary>
		public override string Visit(MoreOrEqualOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} >= {1} ", value1, value2);
		}

		/// <summary>
		/// A + or - is bracketed on the left but not on the right, so Add(Sub(a,b),c) prints " ( a
		/// - b ) + c" and Add(a,Add(b,c)) prints "a + b + c". Multiplicative and string operands
		/// are not bracketed.
		/// </summary>
		public override string Visit(AddOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} + {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing rules are the same as for Add, and a +/- operand on the right is bracketed
		/// too, so Sub(a,Sub(b,c)) prints " a - ( b - c ) ".
		/// </summary>
		public override string Visit(SubOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} - {1} ", value1, value2);
		}

		/// <summary>
		/// The left side also brackets *, / and %, while the right side stops at + and -. So
		/// Mul(Mul(a,b),c) prints " ( a * b ) * c" and Mul(a,Div(b,c)) prints "a * b / c".
		/// </summary>
		public override string Visit(MulOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} * {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing rules are the same as for Mul, and a * / or % on the right side is
		/// bracketed too.
		/// </summary>
		public override string Visit(DivOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression ||
						  node.Value2 is MulOpExpression || node.Value2 is DivOpExpression || node.Value2 is MathModFunction)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} / {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing rules are the same as for Div.
		/// </summary>
		public override string Visit(MathModFunction node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression ||
						  node.Value2 is MulOpExpression || node.Value2 is DivOpExpression || node.Value2 is MathModFunction)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} % {1} ", value1, value2);
		}

		/// <summary>
		/// String operators bracket every operator node listed above on both sides, including other
		/// string operators. Plain functions, constants and properties are written as they are.
		/// </summary>
		public override string Visit(StringContainsIgnoreCaseExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction ||
						  node.Value1 is StringContainsIgnoreCaseExpression || node.Value1 is StringIncludeExpression ||
						  node.Value1 is StringLikeExpression || node.Value1 is OktmoIncludesExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression || node.Value2 is MulOpExpression ||
						  node.Value2 is DivOpExpression || node.Value2 is MathModFunction ||
						  node.Value2 is StringContainsIgnoreCaseExpression || node.Value2 is StringIncludeExpression ||
						  node.Value2 is StringLikeExpression || node.Value2 is OktmoIncludesExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} ContainsIgnoreCase {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing set is identical to ContainsIgnoreCase, so only the keyword "Include" in
		/// the output differs.
		/// </summary>
		public override string Visit(StringIncludeExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction ||
						  node.Value1 is StringContainsIgnoreCaseExpression || node.Value1 is StringIncludeExpression ||
						  node.Value1 is StringLikeExpression || node.Value1 is OktmoIncludesExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression || node.Value2 is MulOpExpression ||
						  node.Value2 is DivOpExpression || node.Value2 is MathModFunction ||
						  node.Value2 is StringContainsIgnoreCaseExpression || node.Value2 is StringIncludeExpression ||
						  node.Value2 is StringLikeExpression || node.Value2 is OktmoIncludesExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} Include {1} ", value1, value2);
		}

		/// <summary>
		/// The bracketing set is identical to ContainsIgnoreCase, so only the keyword "Like" in the
		/// output differs.
		/// </summary>
		public override string Visit(StringLikeExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction ||
						  node.Value1 is StringContainsIgnoreCaseExpression || node.Value1 is StringIncludeExpression ||
						  node.Value1 is StringLikeExpression || node.Value1 is OktmoIncludesExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression || node.Value2 is MulOpExpression ||
						  node.Value2 is DivOpExpression || node.Value2 is MathModFunction ||
						  node.Value2 is StringContainsIgnoreCaseExpression || node.Value2 is StringIncludeExpression ||
						  node.Value2 is StringLikeExpression || node.Value2 is OktmoIncludesExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);

			return string.Format(" {0} Like {1} ", value1, value2);
		}

		/// <summary>
		/// Both operands are bracketed exactly as in the other string operators before the output
		/// is assembled.
		/// </summary>
		public override string Visit(OktmoIncludesExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction ||
						  node.Value1 is StringContainsIgnoreCaseExpression || node.Value1 is StringIncludeExpression ||
						  node.Value1 is StringLikeExpression || node.Value1 is OktmoIncludesExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			var value2 = (node.Value2 is IfFunction || node.Value2 is NullCoalescingFunction ||
						  node.Value2 is OrOpExpression || node.Value2 is AndOpExpression ||
						  node.Value2 is EqualOpExpression || node.Value2 is NotEqualOpExpression ||
						  node.Value2 is LessOpExpression || node.Value2 is LessOrEqualOpExpression ||
						  node.Value2 is MoreOpExpression || node.Value2 is MoreOrEqualOpExpression ||
						  node.Value2 is AddOpExpression || node.Value2 is SubOpExpression || node.Value2 is MulOpExpression ||
						  node.Value2 is DivOpExpression || node.Value2 is MathModFunction ||
						  node.Value2 is StringContainsIgnoreCaseExpression || node.Value2 is StringIncludeExpression ||
						  node.Value2 is StringLikeExpression || node.Value2 is OktmoIncludesExpression)
				? " ( " + node.Value2.Accept(this) + " ) "
				: node.Value2.Accept(this);
			// The operands are swapped in the output: value2 comes first, and value1 is passed
			// through [dbo].[fn_trimOktmo] with '%' appended to form the Like pattern. So Value1=x
			// and Value2=y give " y Like [dbo].[fn_trimOktmo](x) + '%' ".
			return string.Format(" {0} Like [dbo].[fn_trimOktmo]({1}) + '%' ", value2, value1);
		}

		/// <summary>
		/// Only Value1 is used. It is bracketed when it is any operator node in the string-level
		/// set, so not(a and b) prints " not  ( a and b ) ", while a property or function call
		/// follows "not" directly.
		/// </summary>
		public override string Visit(NotOpExpression node)
		{
			var value1 = (node.Value1 is IfFunction || node.Value1 is NullCoalescingFunction ||
						  node.Value1 is OrOpExpression || node.Value1 is AndOpExpression ||
						  node.Value1 is EqualOpExpression || node.Value1 is NotEqualOpExpression ||
						  node.Value1 is LessOpExpression || node.Value1 is LessOrEqualOpExpression ||
						  node.Value1 is MoreOpExpression || node.Value1 is MoreOrEqualOpExpression ||
						  node.Value1 is AddOpExpression || node.Value1 is SubOpExpression || node.Value1 is MulOpExpression ||
						  node.Value1 is DivOpExpression || node.Value1 is MathModFunction ||
						  node.Value1 is StringContainsIgnoreCaseExpression || node.Value1 is StringIncludeExpression ||
						  node.Value1 is StringLikeExpression || node.Value1 is OktmoIncludesExpression)
				? " ( " + node.Value1.Accept(this) + " ) "
				: node.Value1.Accept(this);
			return string.Format(" not {0} ", value1);
		}

		/// <summary>
		/// Every operand is bracketed unconditionally and the whole list gets an outer pair, so
		/// three operands a, b and c give " (  ( a )  and  ( b )  and  ( c )  ) ". An empty operand
		/// array gives just " (  ) ".
		/// </summary>
		public override string Visit(MultyAndExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(" ( " + node.Operands[i].Accept(this) + " ) ");
				if (i != node.Operands.Length - 1)
				{
					sb.Append(" and ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// This has the same structure as the n-ary and, joined with " or ".
		/// </summary>
		public override string Visit(MultyOrExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(" ( " + node.Operands[i].Accept(this) + " ) ");
				if (i != node.Operands.Length - 1)
				{
					sb.Append(" or ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// This has the same structure as the n-ary and, joined with " + ".
		/// </summary>
		public override string Visit(MultyAddExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(" ( " + node.Operands[i].Accept(this) + " ) ");
				if (i != node.Operands.Length - 1)
				{
					sb.Append(" + ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// This has the same structure as the n-ary and, joined with " * ".
		/// </summary>
		public override string Visit(MultyMulExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(" ( " + node.Operands[i].Accept(this) + " ) ");
				if (i != node.Operands.Length - 1)
				{
					sb.Append(" * ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// Each operand is wrapped in a ToString( ) call and the results are joined with " + ".
		/// This turns concatenation into string addition with every part converted explicitly.
		/// </summary>
		public override string Visit(MultyConcatStringExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(" ToString( " + node.Operands[i].Accept(this) + ") ");
				if (i != node.Operands.Length - 1)
				{
					sb.Append(" + ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// The generic n-ary form writes the node's SystemOpCode followed by the operands joined by
		/// ", " inside " ( ... ) ". No brackets are added around individual operands.
		/// </summary>
		public override string Visit(MultyExpression node)
		{
			var sb = new StringBuilder();
			sb.Append(node.SystemOpCode);
			sb.Append(" ( ");
			for (var i = 0; i < node.Operands.Length; i++)
			{
				sb.Append(node.Operands[i].Accept(this));
				if (i != node.Operands.Length - 1)
				{
					sb.Append(", ");
				}
			}
			sb.Append(" ) ");
			return sb.ToString();
		}

		/// <summary>
		/// A field name of exactly "." refers to the current item and becomes the keyword call with
		/// no path.
		/// </summary>
		public override string Visit(EntityPropertyExpression node)
		{
			if (node.FieldName == ".")
				return string.Format(" {0}() ", GetLiteral(163));

			// A name starting with ".." is treated as a path relative to that same keyword call:
			// "..Name" has two characters removed and becomes " K().[Name] ", where K is the
			// keyword.
			if (node.FieldName.StartsWith(".."))
				return string.Format(" {0}().{1} ", GetLiteral(163), EncodeEntityProperty(node.FieldName.Substring(2)));

			// Every other name is bracketed segment by segment from the node's own ToString text.
			return EncodeEntityProperty(node.ToString());
		}

		/// <summary>
		/// Link properties are written using their own ToString, with no bracket encoding.
		/// </summary>
		public override string Visit(LinkEntityPropertyExpression node)
		{
			return node.ToString();
		}

		/// <summary>
		/// Report parameters are written using their own ToString, with no bracket encoding.
		/// </summary>
		public override string Visit(ReportParameterPropertyExpression node)
		{
			return node.ToString();
		}

		public override string Visit(ValueFromChildFunction node)
		{
			// The property suffix is left out when Property is a NullFunction, which gives "Cast(
			// v as T ) ". Otherwise ".prop" is appended directly after the closing bracket. Unlike
			// most visits, this output has no leading space.
			return string.Format("Cast( {0} as {1} ){2} ", node.Value.Accept(this), node.Type.Accept(this), node.Property is NullFunction ? "" : "." + node.Property.Accept(this));
		}

		/// <summary>
		/// Starts a method chain and raises the depth without lowering it here. Each later segment
		/// ends with a line break at that raised depth, and the list function that consumes this
		/// list lowers the depth again.
		/// </summary>
		public override string Visit(CreateArrayListFunction node)
		{
			var sb = new StringBuilder(string.Format(" {0}( {1} ){2}", GetLiteral(76), node.ArrayProperty.ArrayPropertyName, GetIncrementIndent()));

			// Child types are rendered by their own visit, then every ";" becomes "," and every
			// double quote is removed, so a rendered "A;B" becomes A,B in the call.
			if (node.ChildTypes != null && !(node.ChildTypes is NullFunction))
			{
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(188), node.ChildTypes.Accept(this).Replace(";", ",").Replace("\"", ""), GetIndent()));
			}

			// The condition segment is skipped for null, NullFunction, EmptyExpression and a
			// constant true, because filtering by true would keep every item. A constant false or
			// any other expression is still written.
			if (node.Condition != null && !(node.Condition is NullFunction) && !(node.Condition is EmptyExpression))
			{
				var isTrue = (node.Condition is ConstantExpression) && ((ConstantExpression)node.Condition).Value is bool &&
							(bool)((ConstantExpression)node.Condition).Value;
				if (!isTrue)
				{
					sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(77), node.Condition.Accept(this), GetIndent()));
				}
			}

			// Sorting is skipped for null, NullFunction, EmptyExpression and a constant empty
			// string. Every ";" becomes ",", every "-" becomes a space and quotes are removed,
			// then one trailing comma is cut off: "Name;-Date;" turns into "Name, Date".
			if (node.Sorting != null && !(node.Sorting is NullFunction) && !(node.Sorting is EmptyExpression) && !(node.Sorting is ConstantExpression && ((ConstantExpression)node.Sorting).Value as string == string.Empty))
			{
				var sortString = node.Sorting.Accept(this).Replace(";", ",").Replace("-", " ").Replace("\"", "");
				if (sortString.Length > 0 && sortString.Last() == ',')
				{
					sortString = sortString.Substring(0, sortString.Length - 1);
				}
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(78), sortString, GetIndent()));
			}
			// The item-property segment appears only when a name is set, and it is bracket-encoded
			// like any other property path.
			if (!string.IsNullOrEmpty(node.ArrayProperty.ItemPropertyName))
			{
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(79), EncodeEntityProperty(node.ArrayProperty.ItemPropertyName), GetIndent()));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Uses the same chain layout and depth rules as the array list, but starts from the
		/// visited type property and has no item-property segment.
		/// </summary>
		public override string Visit(CreateByTypeListFunction node)
		{
			var sb = new StringBuilder(string.Format(" {0}( {1} ){2}", GetLiteral(75), node.TypeProperty.Accept(this), GetIncrementIndent()));

			if (node.ChildTypes != null && !(node.ChildTypes is NullFunction))
			{
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(188), node.ChildTypes.Accept(this).Replace(";", ",").Replace("\"", ""), GetIndent()));
			}

			if (node.Condition != null && !(node.Condition is NullFunction) && !(node.Condition is EmptyExpression))
			{
				var isTrue = (node.Condition is ConstantExpression) && ((ConstantExpression)node.Condition).Value is bool &&
							(bool)((ConstantExpression)node.Condition).Value;
				if (!isTrue)
				{
					sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(77), node.Condition.Accept(this), GetIndent()));
				}
			}

			if (node.Sorting != null && !(node.Sorting is NullFunction) && !(node.Sorting is EmptyExpression) && !(node.Sorting is ConstantExpression && ((ConstantExpression)node.Sorting).Value as string == string.Empty))
			{
				var sortString = node.Sorting.Accept(this).Replace(";", ",").Replace("-", " ").Replace("\"", "");
				if (sortString.Length > 0 && sortString.Last() == ',')
				{
					sortString = sortString.Substring(0, sortString.Length - 1);
				}
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(78), sortString, GetIndent()));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Unlike the other list builders, this one always writes a condition segment. The given
		/// condition (if any, and not constant true) is and-ed with an equality that links the
		/// referenced property to the container at level 1.
		/// </summary>
		public override string Visit(CreateReferencedListFunction node)
		{
			var sb = new StringBuilder(string.Format(" {0}( {1} ){2}", GetLiteral(75), node.ReferenceProperty.TypeName, GetIncrementIndent()));

			if (node.ChildTypes != null && !(node.ChildTypes is NullFunction))
			{
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(188), node.ChildTypes.Accept(this).Replace(";", ",").Replace("\"", ""), GetIndent()));
			}

			Expression ands;
			if (node.Condition != null && !(node.Condition is NullFunction) &&
				!(node.Condition is ConstantExpression && ((ConstantExpression)node.Condition).Value is bool && (bool)((ConstantExpression)node.Condition).Value))
				ands = node.Condition;
			else
				ands = Expression.Empty;

			// When RootPropertyName is set, the container reference points at that root property.
			// Otherwise it refers to the level-1 container itself, which
			// ArrayContainerPropertyExpression prints without a field.
			Expression property = Expression.EntityProperty(node.ReferenceProperty.PropertyName);
			Expression container = Expression.ArrayContainerPropertyExpression(1);
			if (!string.IsNullOrEmpty(node.ReferenceProperty.RootPropertyName))
				container = Expression.ArrayContainerPropertyExpression(node.ReferenceProperty.RootPropertyName, 1);
			ands = ands.And(Expression.Equal(property, container));

			sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(77), ands.Accept(this), GetIndent()));

			// Sorting follows the same skip rules and text cleanup as in the other list builders.
			if (node.Sorting != null && !(node.Sorting is NullFunction) && !(node.Sorting is EmptyExpression) && !(node.Sorting is ConstantExpression && ((ConstantExpression)node.Sorting).Value as string == string.Empty))
			{
				var sortString = node.Sorting.Accept(this).Replace(";", ",").Replace("-", " ").Replace("\"", "");
				if (sortString.Length > 0 && sortString.Last() == ',')
				{
					sortString = sortString.Substring(0, sortString.Length - 1);
				}
				sb.Append(string.Format(".{0}( {1} ){2}", GetLiteral(78), sortString, GetIndent()));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Sibling lists are written using their own ToString and do not touch the depth, which
		/// matches the early return in the double-argument list function below.
		/// </summary>
		public override string Visit(CreateSiblingListFunction node)
		{
			return node.ToString();
		}

		/// <summary>
		/// Sibling-list sources return ToString directly, so the depth is not lowered for a list
		/// that never raised it. Otherwise the keyword is chosen by the node's runtime type, and a
		/// subtype not in the switch leaves the name empty.
		/// </summary>
		public override string Visit(ListBaseDoubleFunction node)
		{
			if (node.List is CreateSiblingListFunction)
				return node.ToString();
			var funcName = "";
			switch (node)
			{
				case ListFirstFunction _:
					funcName = GetLiteral(101);
					break;
				case ListLastFunction _:
					funcName = GetLiteral(102);
					break;
				case ListNextFunction _:
					funcName = GetLiteral(103);
					break;
				case ListPrevFunction _:
					funcName = GetLiteral(104);
					break;
				case ListStartFunction _:
					funcName = GetLiteral(105);
					break;
				case ListMaxFunction _:
					funcName = GetLiteral(128);
					break;
				case ListMinFunction _:
					funcName = GetLiteral(130);
					break;
			}
			// Argument order matters here: the list is visited first and raises the depth, the
			// item expression is rendered at that deeper level, and the final decrement closes the
			// chain the list opened.
			return string.Format(" {0}.{1}( {2} ){3} ", node.List.Accept(this), funcName, node.ItemExpression.Accept(this), GetDecremntIndent());
		}

		/// <summary>
		/// The call takes no arguments. Because the list is visited before the decrement, the depth
		/// raised by the list builder returns to its previous value.
		/// </summary>
		public override string Visit(ListBaseSingleFunction node)
		{
			var funcName = "";
			switch (node)
			{
				case ListFirstItemFunction _:
					funcName = GetLiteral(106);
					break;
				case ListLastItemFunction _:
					funcName = GetLiteral(107);
					break;
				case ListCountFunction _:
					funcName = GetLiteral(109);
					break;
				case ListItemPositionFunction _:
					funcName = GetLiteral(110);
					break;
				case ListContainsFunction _:
					funcName = GetLiteral(108);
					break;
			}
			return string.Format(" {0}.{1}(){2} ", node.List.Accept(this), funcName, GetDecremntIndent());
		}

		/// <summary>
		/// Item and default expressions are both visited after the list and before the decrement,
		/// so they render at the list's deeper level. An unlisted subtype leaves the name empty.
		/// </summary>
		public override string Visit(ListBaseTripleFunction node)
		{
			var funcName = "";
			switch (node)
			{
				case ListAllFunction _:
					funcName = GetLiteral(111);
					break;
				case ListAnyFunction _:
					funcName = GetLiteral(112);
					break;
				case ListAverageFunction _:
					funcName = GetLiteral(115);
					break;
				case ListSumFunction _:
					funcName = GetLiteral(114);
					break;
			}
			return string.Format(" {0}.{1}( {2}, {3} ){4} ", node.List.Accept(this), funcName, node.ItemExpression.Accept(this), node.DefaultExpression.Accept(this), GetDecremntIndent());
		}

		/// <summary>
		/// Same closing pattern as the other list functions, with three arguments: the property
		/// list, the property separator and the entity separator, in that order.
		/// </summary>
		public override string Visit(ListToDescriptionFunction node)
		{
			var funcName = GetLiteral(113);
			return string.Format(" {0}.{1}( {2}, {3}, {4} ){5} ", node.List.Accept(this), funcName, node.PropertyList.Accept(this), node.PropertySeparator.Accept(this), node.EntitySeparator.Accept(this), GetDecremntIndent());
		}

		/// <summary>
		/// The depth is raised after the switched value is rendered, so each case starts on a
		/// deeper line. The default result is rendered before the depth is lowered, which returns
		/// the counter to its starting value.
		/// </summary>
		public override string Visit(SwitchFunction node)
		{
			var sb = new StringBuilder();
			sb.Append(string.Format(" Switch ({0},{1} ", node.Value.Accept(this), GetIncrementIndent()));
			foreach (Expression casex in node.Cases.Operands)
			{
				sb.Append(casex.Accept(this));
			}
			sb.Append(string.Format(" Default : {0} ){1}", node.DefaultResult.Accept(this), GetDecremntIndent()));
			return sb.ToString();
		}

		/// <summary>
		/// This has the same layout as Switch but has no switched value. The cases themselves carry
		/// the conditions.
		/// </summary>
		public override string Visit(SwitchSearchFunction node)
		{
			var sb = new StringBuilder();
			sb.Append("SwitchSearch (" + GetIncrementIndent());
			foreach (Expression casex in node.Cases.Operands)
			{
				sb.Append(casex.Accept(this));
			}
			sb.Append(string.Format(" Default : {0} ){1}", node.DefaultResult.Accept(this), GetDecremntIndent()));
			return sb.ToString();
		}

		/// <summary>
		/// Every option except the last is followed by a line break at the current depth. The last
		/// option raises the depth so the result sits one level deeper, and the final decrement
		/// restores it. Options x and y at depth 1 give "Case x :\r\n\tCase y :\r\n\t\t" + result +
		/// ", \r\n\t".
		/// </summary>
		public override string Visit(CaseFunction node)
		{
			var sb = new StringBuilder();
			for (var i = 0; i < node.Options.Operands.Length; i++)
			{
				var par = node.Options.Operands[i];
				sb.Append(string.Format("Case {0} :", par.Accept(this)));
				sb.Append(i != node.Options.Operands.Length - 1 ? GetIndent() : GetIncrementIndent());
			}
			return string.Format("{0}{1}, {2}", sb, node.Result.Accept(this), GetDecremntIndent());
		}

		/// <summary>
		/// Builds an interpolated-style template: constant arguments are appended as their raw
		/// value with no quoting, and every other argument is rendered and wrapped in braces. A
		/// constant "Total: " followed by expression X gives ` $("Total: {X}") `.
		/// </summary>
		public override string Visit(PatternFunction node)
		{
			var sb = new StringBuilder();
			sb.Append(" $(\"");
			foreach (Expression expression in node.Arguments)
			{
				if (expression is ConstantExpression)
				{
					sb.Append(((ConstantExpression)expression).Value);
				}
				else
				{
					sb.Append("{" + expression.Accept(this) + "}");
				}
			}
			sb.Append("\") ");
			return sb.ToString();
		}
		#endregion
	}
}
