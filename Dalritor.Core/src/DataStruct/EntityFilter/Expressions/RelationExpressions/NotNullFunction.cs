using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions
{
	/// <summary>
	/// Выражение проверяющее поле или выражение на то, что они не равны Null.
	/// </summary>
	[LocalizedDisplayName("ExpressionName_NotNull")]
	[LocalizedDescription("ExpressionDescription_NotNull", true)]
	[LocalizedDescriptionList("ExpressionArg_NotNull_1")]
	public class NotNullFunction : FunctionExpression
	{
		/// <summary>
		/// Создает экземпляр <see cref="NotNullFunction" /> с выражениями.
		/// </summary>
		/// <param name="arguments">Выражения.</param>
		public NotNullFunction(params Expression[] arguments) : base(arguments)
		{
		}

		/// <summary>
		/// Создает экземпляр <see cref="NotNullFunction" />.
		/// </summary>
		/// <param name="argument">Проверяемое выражение.</param>
		public NotNullFunction(Expression argument) : this(new Expression[] { argument })
		{
		}

		/// <summary>
		/// Создает экземпляр <see cref="NotNullFunction" />.
		/// </summary>
		/// <param name="field">Проверяемое поле.</param>
		public NotNullFunction(EntityPropertyExpression field) : this(new Expression[] { field })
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
		/// Возвращает поле.
		/// </summary>
		/// <value>
		/// Поле.
		/// </value>
		public EntityPropertyExpression Field
		{
			// This is null when the argument is not a property reference; CollectUsedTypes relies
			// on that null to choose its branch.
			get { return Arguments[0] as EntityPropertyExpression; }
		}

		/// <summary>
		/// Возвращает константу.
		/// </summary>
		/// <value>
		/// Константа.
		/// </value>
		public ConstantExpression Const
		{
			// This is null unless the argument is a literal; Optimize relies on that null to
			// decide whether the result is known in advance.
			get { return Arguments[0] as ConstantExpression; }
		}

		/// <summary>
		/// Возвращает код операции.
		/// </summary>
		public static string OperationCode
		{
			get { return "NotNull"; }
		}

		/// <summary>
		/// Возвращает код видимой функции.
		/// </summary>
		public static string DisplayOperationCode
		{
			get { return Resources.Expressions_NotNull; }
		}

		/// <summary>
		/// Возвращает объект, который является копией выражения.
		/// </summary>
		public override object Clone()
		{
			return new NotNullFunction(CloneArguments());
		}

		/// <summary>
		/// Возвращает количество аргументов.
		/// </summary>
		protected override int ArgumentsCount
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Оптимизировать выражение.
		/// </summary>
		/// <param name="context">Контекст оптимизации.</param>
		/// <returns>Оптимизированное выражение.</returns>
		public override Expression Optimize(EntityTypeContext context)
		{
			if (Const != null)
			{
				// Both a CLR null and DBNull count as empty, so NotNull(null) and NotNull(DBNull)
				// both fold to false and any other literal folds to true.
				if (Const.Value == null || Const.Value == DBNull.Value)
				{
					return new ConstantExpression(false);
				}
				else
				{
					return new ConstantExpression(true);
				}
			}
			else if (Arguments[0] is NullFunction)
			{
				// An explicit null argument can never be non-null, so the whole check becomes the
				// constant false.
				return new ConstantExpression(false);
			}
			else if (Arguments[0] is ListContainsFunction)
			{
				// A list-contains argument is treated as never null, so the check becomes the
				// constant true.
				return new ConstantExpression(true);
			}
			// For any other argument the check is returned unchanged; unlike the other expressions
			// here, the base optimization is not called.
			return this;
		}

		/// <summary>
		/// Собирает все используемые типы.
		/// </summary>
		/// <param name="entityTypes">Контекст типов сущностей.</param>
		/// <param name="result">Набор, в который нужно собрать типы.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
		{
			// A property argument gets the type walk below, which also follows embedded
			// properties; any other argument collects its types itself.
			if (Field != null)
				InternalCollectUsedTypes(entityTypes, result);
			else
				Arguments[0].CollectUsedTypes(entityTypes, result, entityManager);
		}

		private void InternalCollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result)
		{
			var property = Field.GetProperty(entityTypes);
			if (property != null)
			{
				// The membership test keeps each type from being added twice; the HashSet alone
				// would already ignore duplicates.
				if (!result.Contains(property.PropertyType))
				{
					result.Add(property.PropertyType);
				}

				// For an embedded property, the reference-typed properties of the embedded type
				// are collected as well, so the types they point to count as used.
				if (MetaPropertyHelper.IsEmbeddedProperty(property))
				{
					foreach (var refType in property.PropertyType.GetProperties(true, null).Where(prop => prop.PropertyType.IsReferenceType))
					{
						// A type is descended into only the first time it is added, which keeps
						// cyclic references between types from recursing without end.
						if (!result.Contains(refType.PropertyType))
						{
							result.Add(refType.PropertyType);
							FillReferancedTypes(refType.PropertyType, result);
						}
					}
				}
			}
		}

		private void FillReferancedTypes(EntityType entityType, HashSet<EntityType> result)
		{
			foreach (var propertyInfo in entityType.GetProperties(true, null).Where(prop => prop.PropertyType.IsReferenceType))
			{
				if (!result.Contains(propertyInfo.PropertyType))
				{
					result.Add(propertyInfo.PropertyType);
					// The referenced type is walked in turn, so the types it references are
					// collected as well.
					FillReferancedTypes(propertyInfo.PropertyType, result);
				}
			}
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
			return new NotNullFunction(args);
		}
	}
}
