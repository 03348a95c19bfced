using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
	/// <summary>
	/// Выражение проверяющее, что выражение содержит одно из переданных значений. С синтаксической точки зрения эквивалентно конструкции 'x == v1 || x == v2 || x == v3'.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_In")]
	[LocalizedDescription("ExpressionDescription_In", true)]
	[LocalizedDescriptionList("ExpressionArg_In_1")]
	public class InExpression : Expression
	{
		/// <summary>
		/// Возвращает выражение значения.
		/// </summary>
		/// <value>
		/// Значение.
		/// </value>
		public Expression Value { get; }

		/// <summary>
		/// Возвращает значения.
		/// </summary>
		/// <value>
		/// Значения.
		/// </value>
		public ConstantExpression[] InValues { get; }

		/// <summary>
		/// Инициализирует новый экземпляр <see cref="InExpression" /> указанными параметрами.
		/// </summary>
		/// <param name="value">Значение.</param>
		/// <param name="inValues">Значения.</param>
		public InExpression(Expression value, params ConstantExpression[] inValues)
		{
			// Both null checks run before any property is set, so an instance never holds a null
			// Value or a null InValues array; an empty InValues array is still accepted.
			AssertHelper.AssertNotNull(value, nameof(value));
			AssertHelper.AssertNotNull(inValues, nameof(inValues));

			// The inValues array is stored as given, not copied, so a caller that keeps the array
			// and changes an element changes this expression too.
			Value = value;
			InValues = inValues;
		}

		/// <summary>
		/// Argument order matters here: the first element becomes Value and every later element is
		/// cast to ConstantExpression, so a non-constant in any later position throws
		/// InvalidCastException. For example, with { x, c1, c2 }, Value is x and InValues is { c1,
		/// c2 }.
		/// </summary>
		private InExpression(params Expression[] values) :
			this(values[0], values.Skip(1).Cast<ConstantExpression>().ToArray())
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
			return ExpressionType.EntityType(typeContext.Model.GetEntityType("Boolean"));
		}

		/// <summary>
		/// Возвращает код отображаемой операции.
		/// </summary>
		/// <value>
		/// Код операции.
		/// </value>
		public static string DisplayOperationCode
		{
			get { return Resources.Expressions_In; }
		}

		/// <summary>
		/// Возвращает код операции.
		/// </summary>
		/// <value>
		/// Код операции.
		/// </value>
		public static string OperationCode
		{
			get { return "in"; }
		}

		/// <summary>
		/// Возвращает вложенные выражения.
		/// </summary>
		public override IEnumerable<Expression> GetSubExpressions()
		{
			// The constants come first and Value is added last, so a visitor that walks
			// sub-expressions in order sees the compared value after the list.
			return new List<Expression>(InValues) { Value };
		}

		/// <summary>
		/// Возвращает объект, который является копией выражения.
		/// </summary>
		public override object Clone()
		{
			// Each constant is cloned separately so the copy shares no nodes with the original; a
			// Clone result that is not a ConstantExpression becomes null through the 'as' cast.
			var values = new List<ConstantExpression>();
			foreach (var value in InValues)
				values.Add(value.Clone() as ConstantExpression);

			return new InExpression((Expression)Value.Clone(), values.ToArray());
		}

		/// <summary>
		/// Собирает все используемые типы.
		/// </summary>
		/// <param name="entityTypes">Контекст типов сущностей.</param>
		/// <param name="result">Набор, в который нужно собрать типы.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
		{
			// Only Value is searched for types; the constants carry none of their own.
			Value?.CollectUsedTypes(entityTypes, result, entityManager);
		}

		/// <summary>
		/// Собирает все используемые свойства.
		/// </summary>
		/// <param name="entityTypes">Контекст типов сущностей.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		/// <returns>Набор собранных свойств.</returns>
		protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
		{
			var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();

			// As with the types, only Value can contribute entity properties.
			if (Value != null)
				result.AddTargetSiteRangeDistinct(Value.CollectUsedProperties(entityTypes, entityManager));

			return result;
		}

		/// <summary>
		/// Получить список объединенной информации о свойстве.
		/// </summary>
		/// <param name="entityTypes">Типы сущностей, в контексте которых рассматриваются свойства CombinedEntityPropertyInfos</param>
		/// <param name="model">Модель</param>
		/// <returns>Список объединенной информации о свойстве</returns>
		protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
		{
			List<CombinedEntityPropertyInfo> result = new List<CombinedEntityPropertyInfo>();

			if (Value != null)
				result.AddRangeDistinct(Value.GetCombinedEntityPropertyInfos(entityTypes, model));

			return result;
		}

		/// <summary>
		/// Оптимизировать выражение.
		/// </summary>
		/// <param name="context">Контекст оптимизации.</param>
		/// <returns>Оптимизированное выражение.</returns>
		public override Expression Optimize(EntityTypeContext context)
		{
			// A single candidate is rewritten as a plain equality: in(x, 5) becomes x == 5. A list
			// of zero or two or more values is left to the base optimization.
			if (InValues.Length == 1)
				return Expression.Equal(Value, InValues[0]);
			return base.Optimize(context);
		}

		/// <summary>
		/// Возвращает строковое представление объекта.
		/// </summary>
		/// <returns>Строковое представление объекта.</returns>
		public override string ToString()
		{
			var sb = new StringBuilder();
			// The text form is "in ( x, v1, v2 )", with Value first and then each constant
			// prefixed by ", ".
			sb.AppendFormat("{0} ( {1}", OperationCode, Value);
			foreach (ConstantExpression item in InValues)
			{
				sb.AppendFormat(", {0}", item);
			}
			sb.Append(" )");
			return sb.ToString();
		}

		/// <summary>
		/// Возвращает строковое представление объекта для отображения пользователю.
		/// </summary>
		/// <param name="entityTypes">Типы сущностей.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		/// <param name="expressionConverter">Конвертер объектов.</param>
		/// <param name="entityIconTable">Таблица иконок сущностей.</param>
		/// <returns>Строковое представление объекта.</returns>
		public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
		{
			var sb = new StringBuilder();
			// This follows the same layout as ToString but uses the localized operation name and
			// the display form of each part.
			sb.AppendFormat("{0} ( {1}", DisplayOperationCode, Value.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable));
			foreach (ConstantExpression item in InValues)
			{
				sb.AppendFormat(", {0}", item.GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable));
			}
			sb.Append(" )");
			return sb.ToString();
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
			// This goes through the private constructor, so args[0] must be the value and every
			// remaining argument must be a constant.
			return new InExpression(args);
		}
	}
}
