using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
	/// <summary>
	/// Выражение возвращающее первый аргумент если он не равен NULL или второй аргумент в противном случае.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_NullCoalescing")]
	[LocalizedDescription("ExpressionDescription_NullCoalescing", true)]
	[LocalizedDescriptionList("ExpressionArg_NullCoalescing_1", "ExpressionArg_NullCoalescing_2")]
	public class NullCoalescingFunction : FunctionExpression
	{
		/// <summary>
		/// Создает экземпляр <see cref="NullCoalescingFunction" /> с массивом аргументов.
		/// </summary>
		/// <param name="arguments">Аргументы.</param>
		public NullCoalescingFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Создает экземпляр <see cref="NullCoalescingFunction" /> с массивом аргументов.
		/// </summary>
		/// <param name="baseExpression">Выражение.</param>
		/// <param name="defaultValue">Значения по умолчанию.</param>
		public NullCoalescingFunction(Expression baseExpression, Expression defaultValue) : this(new[] { baseExpression, defaultValue })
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
			// A missing argument falls back to an empty type, which is not regular, so the result
			// becomes the base type.
			var baseExprType = BaseExpression?.GetExpressionType(typeContext, entityManager) ?? ExpressionType.Empty();
			var defaultValueExprType = DefaultValue?.GetExpressionType(typeContext, entityManager) ?? ExpressionType.Empty();

			if (baseExprType.IsRegular && defaultValueExprType.IsRegular)
			{
				// A common type is computed only when both sides are all reference types. For
				// example, two different entity types give their common type, while value types
				// keep the type of the first argument.
				if (baseExprType.All(t => t.IsReferenceType)
					&& defaultValueExprType.All(t => t.IsReferenceType))
				{
					var commonType = baseExprType.Union(defaultValueExprType).GetCommonType();
					return ExpressionType.EntityType(commonType);
				}
			}

			return baseExprType;
		}

		/// <summary>
		/// Возвращает код функции.
		/// </summary>
		public static string OperationCode
		{
			get
			{
				return "NullCoalescing";
			}
		}

		/// <summary>
		/// Возвращает код функции.
		/// </summary>
		public static string DisplayOperationCode
		{
			get
			{
				return Resources.Expressions_NullCoalescing;
			}
		}

		/// <summary>
		/// Возвращает выражение.
		/// </summary>
		public Expression BaseExpression
		{
			// The argument order is fixed: the checked expression comes first and the fallback
			// second.
			get { return Arguments[0]; }
		}

		/// <summary>
		/// Возвращает выражения значения по умолчанию.
		/// </summary>
		public Expression DefaultValue
		{
			get { return Arguments[1]; }
		}

		/// <summary>
		/// Возвращает количество аргументов.
		/// </summary>
		protected override int ArgumentsCount
		{
			get { return 2; }
		}

		/// <summary>
		/// Возвращает объект, который является копией выражения.
		/// </summary>
		public override object Clone()
		{
			return new NullCoalescingFunction(CloneArguments());
		}

		/// <summary>
		/// Оптимизировать выражение.
		/// </summary>
		/// <param name="context">Контекст оптимизации.</param>
		/// <returns>Оптимизированное выражение.</returns>
		public override Expression Optimize(EntityTypeContext context)
		{
			var constExpression = this.BaseExpression as ConstantExpression;
			if (constExpression != null)
			{
				// Only a CLR null triggers the fallback; a DBNull constant is returned as it is,
				// unlike NotNullFunction, which treats DBNull as empty.
				if (constExpression.Value == null)
					return this.DefaultValue;
				else
					return constExpression;
			}
			else if (this.BaseExpression is NullFunction)
			{
				// An explicit null always yields the fallback, so the fallback is returned
				// directly.
				return this.DefaultValue;
			}
			else if (this.BaseExpression is ListContainsFunction)
				return BaseExpression;
			else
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
			return new NullCoalescingFunction(args);
		}
	}
}
