using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.Expressions;
using System;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
	/// <summary>
	/// Проверяет входит ли результат выполнения первого аргумента во множество объектов второго аргумента.
	/// </summary>
	/// <example>
	/// InList_Select(StorageName, Select(AllStorages, CreateDate, ID))
	/// </example>
	[LocalizedDisplayName("ExpressionName_InList")]
	[LocalizedDescription("ExpressionDescription_InList", true)]
	[LocalizedDescriptionList("ExpressionArg_InList_1", "ExpressionArg_InList_2")]
	public class InListFunction : FunctionExpression
	{
		/// <summary>
		/// Инициализирует новый экземпляр <see cref="InListFunction" /> и параметрами.
		/// </summary>
		/// <param name="standard">Эталонное.</param>
		/// <param name="values">Значения.</param>
		public InListFunction(Expression standard, Expression values) : this(new Expression[] { standard, values })
		{
		}

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="InListFunction" /> и параметрами.
		/// </summary>
		/// <param name="arguments">Аргументы.</param>
		public InListFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Возвращает возвращаемый тип конструкции.
		/// </summary>
		/// <param name="typeContext">Контекст типа.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		/// <returns>Возвращаемый тип.</returns>
		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			// The result is always Boolean, whatever the types of the two arguments.
			return ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		/// <summary>
		/// Возвращает код функции.
		/// </summary>
		public static string OperationCode
		{
			get
			{
				return "InList";
			}
		}

		/// <summary>
		/// Возвращает код видимой функции.
		/// </summary>
		public static string DisplayOperationCode
		{
			get
			{
				return Resources.Expressions_InList;
			}
		}

		/// <summary>
		/// Возвращает входит ли результат.
		/// </summary>
		public Expression Standard
		{
			// The argument order is fixed: the value to test comes first and the set comes second.
			get { return Arguments[0]; }
		}

		/// <summary>
		/// Возвращает множество значений.
		/// </summary>
		public MultyListExpression Values
		{
			// This is a direct cast, so it throws when the second argument is not a
			// MultyListExpression, even though the constructors accept any Expression there.
			get { return (MultyListExpression)Arguments[1]; }
		}

		/// <summary>
		/// Возвращает объект, который является копией выражения.
		/// </summary>
		public override object Clone()
		{
			return new InListFunction(CloneArguments());
		}

		/// <summary>
		/// Возвращает количество аргументов.
		/// </summary>
		protected override int ArgumentsCount
		{
			// Exactly two arguments are expected: the tested value and the list.
			get { return 2; }
		}

		/// <summary>
		/// Оптимизировать выражение.
		/// </summary>
		/// <param name="context">Контекст оптимизации.</param>
		/// <returns>Оптимизированное выражение.</returns>
		public override Expression Optimize(EntityTypeContext context)
		{
			// No rewriting of its own is done; only the generic optimization of the base class
			// applies.
			return base.Optimize(context);
		}

		#region IVisitable

		/// <summary>
		/// Выполняет посетитель, который вернет значения выражения.
		/// </summary>
		/// <typeparam name="T">Тип результата выражения.</typeparam>
		/// <param name="visitor">Посетитель.</param>
		/// <returns>Результат выполнения посетителя.</returns>
		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		#endregion

		/// <summary>
		/// Скопировать текущее выражение с новыми агрументами
		/// </summary>
		/// <param name="args">Новые аргументы, при пустом списке, будет возвращен тот же экземпляр (this)</param>
		/// <returns>Скопированный объект с новыми аргументами</returns>
		public override Expression Copy(params Expression[] args)
		{
			return new InListFunction(args);
		}
	}
}
