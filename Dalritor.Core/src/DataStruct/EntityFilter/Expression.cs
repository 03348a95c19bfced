using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.ModelEntityManager;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter
{
	/// <summary>
	/// Сущность - выражение для фильтрации.
	/// Выражение вычисляется построением секции Where в sql-выражении.
	/// </summary>
	public abstract class Expression : ICloneable
	{
		public Position Position { get; internal set; }

		public EntityContext ContainerEntities { get; set; }

		/// <summary>
		/// Пустое выражение.
		/// </summary>
		public static Expression Empty => EmptyExpression.Instance;

		public bool IsEmpty()
		{
			return this == Empty;
		}

		/// <summary>
		/// Копировать выражение.
		/// </summary>
		/// <returns></returns>
		public abstract object Clone();

		public abstract Expression Copy(params Expression[] args);

		/// <summary>
		/// Добавить используемый в выражении тип в коллекцию.
		/// </summary>
		/// <param name="entityTypes">Контекст типов.</param>
		/// <param name="result">Коллекция добавляемых типов.</param>
		/// <param name="entityManager">Менеджер типов.</param>
		protected internal abstract void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager);

		/// <summary>
		/// Получить используемые в выражении типы.
		/// </summary>
		/// <param name="entityTypes">Контекст типов.</param>
		/// <param name="entityManager">Менеджер типов.</param>
		public IEnumerable<EntityType> GetUsedTypes(EntityTypeContext entityTypes, IEntityManager entityManager)
		{
			// The root type is always part of the result, even when the condition names no
			// property.
			var result = new HashSet<EntityType> { entityTypes.This };
			CollectUsedTypes(entityTypes, result, entityManager);
			return result;
		}

		/// <summary>
		/// Добавить используемое в выражении св-во в коллекцию.
		/// </summary>
		/// <param name="entityTypes">Контекст типов.</param>
		/// <param name="entityManager">Менеджер типов.</param>
		protected internal abstract Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager);

		/// <summary>
		/// Получить используемые в выражении свойства.
		/// </summary>
		/// <param name="entityTypes">Контекст типов.</param>
		/// <param name="entityManager">Менеджер типов.</param>
		public Dictionary<IRuntimePropertyInfo, TypeReferenceSite> GetUsedProperties(EntityTypeContext entityTypes, IEntityManager entityManager)
		{
			return CollectUsedProperties(entityTypes, entityManager);
		}

		/// <summary>
		///  ПолучитьКомбинированныеИнформацииОбСвойствахИспользуемыхВВыраженииТипов.
		/// </summary>
		/// <param name="entityTypeList">Список типов.</param>
		/// <param name="model">Модель.</param>
		protected internal abstract List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(List<EntityType> entityTypeList, IModel model);

		/// <summary>
		/// Получить комбинированные информации об свойствах используемых в выражении типов.
		/// </summary>
		/// <param name="entityTypes">Список типов.</param>
		/// <param name="model">Модель.</param>
		public List<CombinedEntityPropertyInfo> GetUsedCombinedEntityPropertyInfos(List<EntityType> entityTypes, IModel model)
		{
			return GetCombinedEntityPropertyInfos(entityTypes, model);
		}

		public abstract override string ToString();

		public abstract string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, Dalritor.Core.Common.Interfaces.IEntityIconTable entityIconTable);

		public abstract IEnumerable<Expression> GetSubExpressions();

		public virtual CustomType GetCustomType()
		{
			return new CustomType(GetType());
		}

		/// <inheritdoc />
		public override int GetHashCode()
		{
			// The hash is derived from the text form, so structurally equal conditions give the
			// same hash as long as ToString shows their full structure.
			return ToString().GetHashCode();
		}

		/// <summary>
		/// Вычислить значение выражения, при ошибке вернуть null.
		/// </summary>
		/// <param name="expr">Вычисляемое выражение.</param>
		/// <param name="context">Контекст вычисления.</param>
		protected static object SafeGetValue(Expression expr, ExpressionContext context)
		{
			object value;
			try
			{
				value = context.ExpressionEvaluator.Evaluate(context, expr);
				if (!context.IsCorrect)
				{
					return null;
				}
			}
			catch
			{
				value = null;
			}

			return value;
		}

		/// <summary>
		/// Логическое "и" с данным выражением.
		/// </summary>
		/// <param name="expression">Выражение для формирования логического "и".</param>
		/// <returns></returns>
		public Expression And(Expression expression)
		{
			if (this is EmptyExpression)
			{
				return expression;
			}

			// Null is treated like Empty here. Or below does not check for null, and passes it to
			// the static Or, which drops it.
			if (expression is EmptyExpression || expression == null)
			{
				return this;
			}

			return And(this, expression);
		}

		/// <summary>
		/// Логическое "или" с данным выражением.
		/// </summary>
		/// <param name="expression">Выражение для формирования логического "или".</param>
		/// <returns></returns>
		public Expression Or(Expression expression)
		{
			if (this is EmptyExpression)
			{
				return expression;
			}

			if (expression is EmptyExpression)
			{
				return this;
			}

			return Or(this, expression);
		}

		public static Expression ArrayContainerPropertyExpression()
		{
			return new ArrayContainerPropertyExpression("UID", 1);
		}

		public static Expression ArrayContainerPropertyExpression(int depth)
		{
			return new ArrayContainerPropertyExpression("UID", depth);
		}

		public static Expression ArrayContainerPropertyExpression(string propertyName, int depth)
		{
			return new ArrayContainerPropertyExpression(propertyName, depth);
		}

		/// <summary>
		/// Константа.
		/// </summary>
		/// <param name="value">Значение.</param>
		public static Expression Constant(object value)
		{
			return new ConstantExpression(value);
		}

		/// <summary>
		/// Выражение по бизнес-сущности.
		/// </summary>
		/// <param name="fieldName">Название поля.</param>
		public static Expression EntityProperty(string fieldName)
		{
			return new EntityPropertyExpression(fieldName);
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, Expression value2)
		{
			return new EqualOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, int value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, bool value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, string value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, IUniqueIdentifier value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, double value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, decimal value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, DateTime value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, object value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение равенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Equal(Expression value1, IEntity value2)
		{
			return new EqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, Expression value2)
		{
			return new NotEqualOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, int value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, string value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, IUniqueIdentifier value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, double value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, decimal value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, DateTime value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, IEntity value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение неравенства.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression NotEqual(Expression value1, bool value2)
		{
			return new NotEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Операция &amp;.
		/// </summary>
		/// <param name="left">левый операнд.</param>
		/// <param name="right">правый операнд.</param>
		/// <returns>Объект Expression который выполняет заданную операцию над левым и правым операндами.</returns>
		public static Expression operator &(Expression left, Expression right)
		{
			return And(left, right);
		}

		/// <summary>
		/// Операция ! (отрицание условия).
		/// </summary>
		/// <param name="value">Выражение для отрицания.</param>
		public static Expression operator !(Expression value)
		{
			return Not(value);
		}

		/// <summary>
		/// Создать выражение объединение условий по "&" из переданных выражений.
		/// </summary>
		/// <param name="expressions">Выражения.</param>
		public static Expression And(params Expression[] expressions)
		{
			var operands = new List<Expression>();
			// Null and empty operands are dropped, and nested AND operands are flattened one
			// level. Constant true operands are removed because they do not change the result.
			// With no operands left the result is Empty, and if every operand is a true constant
			// the result is Constant(true).
			var exprs = expressions.Where(e => e != null && e != Empty);
			foreach (var expression in exprs)
			{
				if (expression is MultyAndExpression andExpression)
				{
					operands.AddRange(andExpression.Operands);
				}
				else
				{
					operands.Add(expression);
				}
			}

			if (operands.Empty())
			{
				return Empty;
			}

			if (operands.All(IsTrueConstant))
			{
				return Constant(true);
			}

			var whereOperands = operands.Where(op => !IsTrueConstant(op)).ToArray();

			var result = new MultyAndExpression(whereOperands);
			// This check never fires, because the all-true case already returned. A single
			// remaining operand is returned on its own, without a wrapper.
			if (result.Operands.Length == 0) return Empty;
			if (result.Operands.Length != 1) return result;
			return result.Operands[0];
		}

		/// <summary>
		/// Операция |.
		/// </summary>
		/// <param name="left">левый операнд.</param>
		/// <param name="right">правый операнд.</param>
		/// <returns>Объект Expression который выполняет заданную операцию над левым и правым операндами.</returns>
		public static Expression operator |(Expression left, Expression right)
		{
			return Or(left, right);
		}

		/// <summary>
		/// Создать выражение объединение условий по "|" из переданных выражений.
		/// </summary>
		/// <param name="expressions">Выражения.</param>
		public static Expression Or(params Expression[] expressions)
		{
			var operands = new List<Expression>();
			// The mirror image of And: nested ORs are flattened, and false constants are removed
			// because they do not change the result. If every operand is false the result is
			// Constant(false), and a single operand is returned unwrapped.
			var exprs = expressions.Where(e => e != null && !(e is EmptyExpression));
			foreach (var expression in exprs)
			{
				if (expression is MultyOrExpression andExpression)
				{
					operands.AddRange(andExpression.Operands);
				}
				else
				{
					operands.Add(expression);
				}
			}

			if (operands.Empty()) return Empty;

			if (operands.All(IsFalseConstant)) return Constant(false);

			var whereOperands = operands.Where(op => !IsFalseConstant(op)).ToArray();

			var result = new MultyOrExpression(whereOperands);


			if (result.Operands.Length == 0) return Empty;
			if (result.Operands.Length != 1) return result;
			return result.Operands[0];
		}

		/// <summary>
		/// Выражение для условия "Не".
		/// </summary>
		/// <param name="value">Выражение для отрицания.</param>
		public static Expression Not(Expression value)
		{
			return new NotOpExpression(value);
		}

		/// <summary>
		/// Выражение для условия Значение ЕСТЬ NULL.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		public static Expression IsNull(Expression value)
		{
			return new NotOpExpression(new NotNullFunction(value));
		}

		/// <summary>
		/// Выражение для условия значение не null.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		public static Expression IsNotNull(Expression value)
		{
			return new NotNullFunction(value);
		}

		/// <summary>
		/// Выражение для условия больше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression MoreOrEqual(Expression value1, Expression value2)
		{
			return new MoreOrEqualOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение для условия больше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression MoreOrEqual(Expression value1, int value2)
		{
			return new MoreOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression MoreOrEqual(Expression value1, double value2)
		{
			return new MoreOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression MoreOrEqual(Expression value1, decimal value2)
		{
			return new MoreOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression MoreOrEqual(Expression value1, DateTime value2)
		{
			return new MoreOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression More(Expression value1, Expression value2)
		{
			return new MoreOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение для условия больше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression More(Expression value1, int value2)
		{
			return new MoreOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression More(Expression value1, double value2)
		{
			return new MoreOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression More(Expression value1, decimal value2)
		{
			return new MoreOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия больше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression More(Expression value1, DateTime value2)
		{
			return new MoreOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression LessOrEqual(Expression value1, Expression value2)
		{
			return new LessOrEqualOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение для условия меньше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression LessOrEqual(Expression value1, int value2)
		{
			return new LessOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression LessOrEqual(Expression value1, double value2)
		{
			return new LessOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression LessOrEqual(Expression value1, decimal value2)
		{
			return new LessOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше или равно.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression LessOrEqual(Expression value1, DateTime value2)
		{
			return new LessOrEqualOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Less(Expression value1, Expression value2)
		{
			return new LessOpExpression(value1, value2);
		}

		/// <summary>
		/// Выражение для условия меньше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Less(Expression value1, int value2)
		{
			return new LessOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Less(Expression value1, double value2)
		{
			return new LessOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Less(Expression value1, decimal value2)
		{
			return new LessOpExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Выражение для условия меньше.
		/// </summary>
		/// <param name="value1">Левое выражение.</param>
		/// <param name="value2">Правое выражение.</param>
		public static Expression Less(Expression value1, DateTime value2)
		{
			return new LessOpExpression(value1, Constant(value2));
		}

		public static Expression Between(Expression valueFrom, Expression valueTo, Expression value)
		{
			return new BetweenOpExpression(valueFrom, valueTo, value);
		}

		public static Expression Between(int valueFrom, int valueTo, Expression value)
		{
			return new BetweenOpExpression(Constant(valueFrom), Constant(valueTo), value);
		}

		public static Expression Between(double valueFrom, double valueTo, Expression value)
		{
			return new BetweenOpExpression(Constant(valueFrom), Constant(valueTo), value);
		}

		public static Expression Between(decimal valueFrom, decimal valueTo, Expression value)
		{
			return new BetweenOpExpression(Constant(valueFrom), Constant(valueTo), value);
		}

		public static Expression Between(DateTime valueFrom, DateTime valueTo, Expression value)
		{
			return new BetweenOpExpression(Constant(valueFrom), Constant(valueTo), value);
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value, params ConstantExpression[] inValues)
		{
			return new InExpression(value, inValues);
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value, params int[] inValues)
		{
			return new InExpression(value, Array.ConvertAll(inValues, delegate (int v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value1">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value1, params string[] inValues)
		{
			return new InExpression(value1, Array.ConvertAll(inValues, delegate (string v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value1">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value1, params IUniqueIdentifier[] inValues)
		{
			return new InExpression(value1, Array.ConvertAll(inValues, delegate (IUniqueIdentifier v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value1">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value1, params double[] inValues)
		{
			return new InExpression(value1, Array.ConvertAll(inValues, delegate (double v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value1">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value1, params decimal[] inValues)
		{
			return new InExpression(value1, Array.ConvertAll(inValues, delegate (decimal v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value1">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value1, params DateTime[] inValues)
		{
			return new InExpression(value1, Array.ConvertAll(inValues, delegate (DateTime v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value, params IEntity[] inValues)
		{
			return new InExpression(value, Array.ConvertAll(inValues, delegate (IEntity v) { return new ConstantExpression(v); }));
		}

		/// <summary>
		/// Выражение для условия Значение ВХОДИТ В.
		/// </summary>
		/// <param name="value">Проверяемое выражение.</param>
		/// <param name="inValues">Константы для сравнения.</param>
		public static Expression In(Expression value, IEnumerable<IEntity> inValues)
		{
			return new InExpression(value, inValues.Select(v => new ConstantExpression(v)).ToArray());
		}

		/// <summary>
		/// Выражение для условия Full включает в себя part.
		/// </summary>
		/// <param name="full">Строка в которой проверяется наличие вхождения.</param>
		/// <param name="part">Строка(подстрока) которая проверяется на вхождение.</param>
		public static Expression Include(Expression full, Expression part)
		{
			return new StringIncludeExpression(full, part);
		}

		/// <summary>
		/// Выражение для условия Full включает в себя part.
		/// </summary>
		/// <param name="full">Строка в которой проверяется наличие вхождения.</param>
		/// <param name="part">Строка(подстрока) которая проверяется на вхождение.</param>
		public static Expression Include(Expression full, string part)
		{
			return new StringIncludeExpression(full, Constant(part));
		}

		/// <summary>
		/// Выражение для условия Full включает в себя part, независимо от регистра строки.
		/// </summary>
		/// <param name="full">Строка в которой проверяется наличие вхождения.</param>
		/// <param name="part">Строка(подстрока) которая проверяется на вхождение.</param>
		public static Expression ContainsIgnoreCase(Expression full, Expression part)
		{
			return new StringContainsIgnoreCaseExpression(full, part);
		}

		/// <summary>
		/// Выражение для условия Full включает в себя part, независимо от регистра строки.
		/// </summary>
		/// <param name="full">Строка в которой проверяется наличие вхождения.</param>
		/// <param name="part">Строка(подстрока) которая проверяется на вхождение.</param>
		public static Expression ContainsIgnoreCase(Expression full, string part)
		{
			return new StringContainsIgnoreCaseExpression(full, Constant(part));
		}

		public static Expression OktmoIncludes(Expression childOktmo, Expression parentOktmo)
		{
			return new OktmoIncludesExpression(childOktmo, parentOktmo);
		}

		/// <summary>
		/// Выражение для условия массив включает в себя элемент.
		/// </summary>
		/// <param name="array">Массив в которой проверяется наличие вхождения.</param>
		/// <param name="item">Элемент(который проверяется на вхождение.</param>
		public static Expression ArrayContains(Expression array, Expression item)
		{
			return new ArrayContainsFunction(array, item);
		}

		/// <summary>
		/// Выражение для условия массив включает в себя элемент.
		/// </summary>
		/// <param name="array">Массив в которой проверяется наличие вхождения.</param>
		/// <param name="entities">Элемент(который проверяется на вхождение.</param>
		public static Expression ArrayContains(Expression array, params IEntity[] entities)
		{
			return new ArrayContainsFunction(array, Constant(entities));
		}

		/// <summary>
		/// Выражение для условия подобный (поиск по маске целой строки).
		/// </summary>
		/// <param name="value1">Строка по которой проверяется наличие вхождения.</param>
		/// <param name="value2">Параметры(маска) строки(подстроки) которая проверяется на вхождение.</param>
		public static Expression Like(Expression value1, Expression value2)
		{
			return new StringLikeExpression(value1, value2);
		}

		/// <summary>
		/// Выражение для условия подобный (поиск по маске целой строки).
		/// </summary>
		/// <param name="value1">Строка по которой проверяется наличие вхождения.</param>
		/// <param name="value2">Параметры(маска) строки(подстроки) которая проверяется на вхождение.</param>
		public static Expression Like(Expression value1, string value2)
		{
			return new StringLikeExpression(value1, Constant(value2));
		}

		/// <summary>
		/// Функция определения длины строки.
		/// </summary>
		/// <param name="value1">Строка длину которой необходимо определить.</param>
		public static Expression Length(Expression value1)
		{
			return new StringLengthFunction(value1);
		}


		/// <summary>
		/// Функция обрезания дробной части.
		/// </summary>
		/// <param name="datetimeProperty">Поле в котором нужно обрезать дробную часть.</param>
		public static Expression DropTimePartOfDateTime(Expression datetimeProperty)
		{
			// Counting whole days from 0 and adding them back to 0 leaves the date at midnight,
			// which drops the time of day.
			return new DateTimeAddDaysFunction(Constant(0), new DateTimeDayCountFunction(Constant(0), datetimeProperty), Constant(null));
		}

		private static bool IsTrueConstant(Expression e)
		{
			var c = e as ConstantExpression;
			return c?.Value is bool && (bool)c.Value;
		}

		private static bool IsFalseConstant(Expression e)
		{
			var c = e as ConstantExpression;
			return c?.Value is bool && !(bool)c.Value;
		}

		/// <summary>
		/// Collects the distinct constants seen for each field name. Callers treat a field as fixed
		/// only when exactly one value was collected. For example, "A = 1 AND A = 1" gives [1],
		/// while "A = 1 AND A = 2" gives [1, 2] and is ignored.
		/// </summary>
		private static void AddDefinintion(IDictionary<string, List<object>> definitions, EntityPropertyExpression propertyExpression,
			ConstantExpression constantExpression)
		{
			if (!definitions.ContainsKey(propertyExpression.FieldName))
			{
				definitions.Add(propertyExpression.FieldName, new List<object>());
			}

			if (!definitions[propertyExpression.FieldName].Contains(constantExpression.Value))
			{
				definitions[propertyExpression.FieldName].Add(constantExpression.Value);
			}
		}

		/// <summary>
		/// Walks the condition tree and records every field whose value the condition pins to a
		/// constant. These are the values used to pre-fill a new record. Any node type not handled
		/// here contributes nothing.
		/// </summary>
		private static void FindEqualExpressions(Expression expression, IEntityManager entityManager,
			IDictionary<string, List<object>> definitions)
		{
			var eq = expression as EqualOpExpression;
			var lo = expression as LessOrEqualOpExpression;
			var mo = expression as MoreOrEqualOpExpression;
			var op = expression as OperationExpression;
			var and = expression as MultyAndExpression;
			var or = expression as MultyOrExpression;
			var lcf = expression as ListContainsFunction;
			var arrFun = expression as ArrayContainsFunction;
			var not = expression as NotOpExpression;
			var prop = expression as EntityPropertyExpression;
			if (op != null)
			{
				// Equality, <= and >= each accept the constant itself, so the constant is a value
				// the field can take. The property may be on either side.
				if (eq != null || lo != null || mo != null)
				{
					if (op.Value1 is EntityPropertyExpression p1 && op.Value2 is ConstantExpression cv2)
					{
						AddDefinintion(definitions, p1, cv2);
					}
					else if (op.Value1 is ConstantExpression cv1 && op.Value2 is EntityPropertyExpression p2)
					{
						AddDefinintion(definitions, p2, cv1);
					}
				}
				else if (not != null)
				{
					if (not.Value1 is EntityPropertyExpression)
					{
						// A NOT over a bare property means the flag is false. The value is taken
						// from op.Value1, which for a NotOpExpression is the same operand as
						// not.Value1.
						AddDefinintion(definitions, op.Value1 as EntityPropertyExpression, new ConstantExpression(false));
					}
				}
				else
				{
					if (op is AndOpExpression)
					{
						FindEqualExpressions(op.Value1, entityManager, definitions);
						FindEqualExpressions(op.Value2, entityManager, definitions);
					}
					else if (op is OrOpExpression)
					{
						// As with MultyOrExpression, only the left branch of an OR is followed, so
						// the record gets the values of the first alternative.
						FindEqualExpressions(op.Value1, entityManager, definitions);
					}
				}
			}
			else if (lcf != null)
			{
				// Only a ListContainsFunction over a CreateArrayListFunction whose condition is
				// "UID = entity or guid" is read. The fixed value is that entity, recorded against
				// the array property it is listed in.
				var exist = (lcf.List as CreateArrayListFunction)?.Condition as EqualOpExpression;
				var arr = (lcf.List as CreateArrayListFunction)?.ArrayProperty;
				if (exist != null && arr != null)
				{
					var property = exist.Value1 as EntityPropertyExpression ?? exist.Value2 as EntityPropertyExpression;
					var uidPivot = exist.Value1 as ConstantExpression ?? exist.Value2 as ConstantExpression;
					if (property != null && property.FieldName == "UID" && uidPivot != null && uidPivot.IsEntityOrGuid)
					{
						// A Guid constant is resolved through the entity manager. If no entity
						// is found, nothing is recorded.
						var entity = uidPivot.Value as IEntity ??
							entityManager.GetEntity(UniqueIdentifierGuid.FromObject(uidPivot.Value), null);
						if (entity != null)
						{
							AddDefinintion(definitions, new EntityPropertyExpression(arr.ArrayPropertyName), new ConstantExpression(entity));
						}
					}
				}
			}
			else if (prop != null)
			{
				// A bare property used as a condition only holds when it is true, so it is
				// recorded as fixed to true.
				AddDefinintion(definitions, prop, new ConstantExpression(true));
			}
			else if (arrFun != null)
			{
				if (arrFun.Property is EntityPropertyExpression p && arrFun.Value is ConstantExpression cv)
				{
					var entity = cv.Value as IEntity ??
						entityManager.GetEntity(UniqueIdentifierGuid.FromObject(cv.Value), null);
					if (entity != null)
					{
						AddDefinintion(definitions, p, new ConstantExpression(entity));
					}
				}
			}
			else if (and != null)
			{
				foreach (var e in and.Operands)
				{
					FindEqualExpressions(e, entityManager, definitions);
				}
			}
			else if (or != null)
			{
				// Only the first operand of an OR is read: a record that satisfies the first
				// alternative satisfies the whole OR, so its values are used as defaults. A
				// MultyOrExpression with no operands would make First() throw.
				FindEqualExpressions(or.Operands.First(), entityManager, definitions);
			}
		}

		/// <summary>
		/// Применить заданное выражение к заданной бизнес-сущности (с помощью операций присваивания).
		/// </summary>
		/// <param name="entity">Заданная бизнес-сущность.</param>
		public void ApplyTo(IEntity entity)
		{
			if (entity == null) throw new ArgumentNullException("entity");
			// Pre-fills the record with every value this filter fixes. Calculated properties are
			// never written.
			foreach (var kv in GetDefinedPropertiesQueue(entity.EntityType, entity.EntityManager))
			{
				var propertyQueue = kv.Key;
				var value = kv.Value;

				if (MetaPropertyHelper.IsCalculatedProperty(propertyQueue.Last())) continue;

				if (MetaPropertyHelper.IsArrayTypeProperty(propertyQueue.Last()))
				{
					// For array properties the value is added to the collection rather than
					// assigned, so repeated calls append it again.
					var collection = (IArrayType<IEntity>)propertyQueue.Last().GetValue(entity);
					collection.Add(value as IEntity);
				}
				else
				{
					var containerEntity = entity;
					// Walks every property in the chain except the last, so the last one is
					// written on the innermost record reached. Steps that are not references are
					// dequeued without moving containerEntity.
					while (propertyQueue.Count > 1)
					{
						var prop = propertyQueue.Dequeue();
						if (prop.PropertyType.IsReferenceType)
						{
							var refEntity = prop.GetValue(containerEntity) as IEntity;
							if (refEntity == null)
							{
								// When an intermediate reference is empty, the first record of
								// that type is looked up whose remaining path equals the value. It
								// is attached, and the walk continues from it. Only the Name
								// property is loaded.
								var glFilter = Equal(EntityProperty(string.Join(".", propertyQueue.Select(p => p.Name))), value);
								var glOptions = new RetrieveOptions(prop.PropertyType)
								{
									Filter = glFilter,
									LoadAllProperties = false,
									PossibleChildTypes = DataMetaProperty.GetChildTypes(prop),
									Top = 1,
								};
								glOptions.PropertiesToLoad.Add(new RetrieveProperty(prop.PropertyType.GetProperty("Name", null), glOptions));
								refEntity = entity.EntityManager.GetEntities(glOptions).FirstOrDefault();
								if (refEntity == null)
								{
									// If no such record exists, the value cannot be placed
									// anywhere, and this field is skipped.
									containerEntity = null;
									break;
								}

								((IEntityPropertyInfo)prop).SetValue(containerEntity, refEntity, false);
							}

							containerEntity = refEntity;
						}
					}

					if (containerEntity != null)
					{
						var prop = propertyQueue.Dequeue();
						((IEntityPropertyInfo)prop).SetValue(containerEntity, value, false);
					}
				}
			}
		}

		public Dictionary<IRuntimePropertyInfo, object> GetDefinedProperties(EntityType entityType, IEntityManager entityManager)
		{
			var dict = new Dictionary<string, List<object>>();
			FindEqualExpressions(this, entityManager, dict);
			var res = new Dictionary<IRuntimePropertyInfo, object>();
			foreach (var kv in dict)
			{
				// A field with two or more different candidate values is not fixed, so it is
				// skipped rather than picking one of them.
				if (kv.Value.Count > 1) continue;
				var prop = entityType.GetProperty(kv.Key, null);
				if (prop == null) continue;
				var value = kv.Value[0];
				// Reference fields need an entity rather than an identifier, so identifier
				// constants are loaded through the entity manager. The loaded value may be null.
				if (prop.PropertyType.IsReferenceType && value is IUniqueIdentifier)
				{
					value = entityManager.GetEntity((IUniqueIdentifier)value, prop.PropertyType, true);
				}

				res.Add(prop, value);
			}

			return res;
		}

		/// <summary>
		/// Same as GetDefinedProperties, except each key is the chain of properties along a dotted
		/// field name, so ApplyTo can walk through references to the final property.
		/// </summary>
		public Dictionary<Queue<IRuntimePropertyInfo>, object> GetDefinedPropertiesQueue(EntityType entityType, IEntityManager entityManager)
		{
			var dict = new Dictionary<string, List<object>>();
			FindEqualExpressions(this, entityManager, dict);
			var res = new Dictionary<Queue<IRuntimePropertyInfo>, object>();
			foreach (var kv in dict)
			{
				if (kv.Value.Count > 1) continue;
				var queue = entityType.GetPropertyQueue(kv.Key);
				// A name that does not resolve to any property chain is skipped.
				if (queue.Empty()) continue;
				var value = kv.Value[0];
				var prop = queue.Last();
				if (prop.PropertyType.IsReferenceType)
				{
					if (value is IUniqueIdentifier guid)
					{
						var type = prop.PropertyType;
						// A model identifier may carry its own entity type, or the name of one.
						// That type is preferred over the declared property type so the entity is
						// loaded as its actual subtype.
						if (guid is ModelEntityUniqueIdentifierGuid modelGuid)
						{
							if (modelGuid.EntityType != null)
							{
								type = modelGuid.EntityType;
							}
							else if (modelGuid.EntityTypeName != null)
							{
								type = entityType.Model.GetEntityType(modelGuid.EntityTypeName);
							}
						}

						value = entityManager.GetEntity(guid, type, true);
					}
				}

				res.Add(queue, value);
			}

			return res;
		}

		/// <summary>
		/// Replaces context references, report parameters and container values with constants. The
		/// result is then simplified against the container's type, and only when a container is
		/// given.
		/// </summary>
		public Expression ApplyExtendedData(IEntity containerEntity, EntityType propertyType, Dictionary<string, object> parameters = null, bool isParametersPreview = false, int listLevel = 0)
		{
			var res = InternalApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel);
			if (containerEntity != null)
			{
				res = res.Optimize(new EntityTypeContext(containerEntity.EntityType));
			}

			return res;
		}

		public virtual Expression Optimize(EntityTypeContext context)
		{
			return this;
		}

		private Expression InternalApplyExtendedData(IEntity containerEntity, EntityType propertyType, Dictionary<string, object> parameters, bool isParametersPreview,
			int listLevel)
		{
			var arrCont = this as ArrayContainerPropertyExpression;
			var prop = this as EntityPropertyExpression;
			var reportParam = this as ReportParameterPropertyExpression;
			var link = this as LinkEntityPropertyExpression;
			var op = this as OperationExpression;
			var listB = this as ListBaseFunction;
			var funcProp = this as PropertyTypeFunction;
			var arrFunc = this as ArrayContainsFunction;
			var ptrn = this as PatternFunction;
			var func = this as FunctionExpression;
			var multy = this as MultyExpression;

			if (reportParam != null && parameters != null)
			{
				// A parameter counts as matching when the field name starts with its key. With no
				// match, the condition compares against null instead of failing.
				if (reportParam.FieldName == null || !parameters.Any(p => reportParam.FieldName.StartsWith(p.Key)))
				{
					return Constant(null);
				}

				if (isParametersPreview)
				{
					// In preview mode the parameter's own text stands in for its value, so the
					// condition can be displayed without real data.
					return Constant(reportParam.ToString());
				}

				var param = parameters.First(p => reportParam.FieldName.StartsWith(p.Key));
				var prName = reportParam.FieldName;
				// The key plus a dot is stripped to get the path inside the parameter value. For
				// example, the key "P" and the field "P.Org.Name" give "Org.Name". When the field
				// equals the key, the whole value is used.
				prName = prName == param.Key ? null : prName.Replace(param.Key + ".", "");
				var paramValue = param.Value;
				if (string.IsNullOrEmpty(prName))
				{
					return Constant(paramValue);
				}

				if (paramValue is IEntity ent)
				{
					return Constant(ent[prName]);
				}

				return Constant(null);
			}

			// A container reference only resolves at the list depth it names. Level 1 means the
			// current container when listLevel is 0. Deeper references stay unresolved until that
			// nesting level is reached.
			if (arrCont != null && arrCont.Level == listLevel + 1 && containerEntity != null)
			{
				if (!string.IsNullOrEmpty(arrCont.FieldName))
				{
					return Constant(containerEntity[arrCont.FieldName]);
				}

				return Constant(containerEntity);
			}

			if (link != null)
			{
				if (link.IsChild)
				{
					// "__this__" stands for the record itself. On the child side it becomes its
					// UID, and on the container side it becomes the container record.
					if (link.FieldName == "__this__")
					{
						return new EntityPropertyExpression("UID");
					}
					else
					{
						return new EntityPropertyExpression(link.FieldName);
					}
				}
				else
				{
					if (link.FieldName == "__this__") return Constant(containerEntity);
					return Constant(containerEntity[link.FieldName]);
				}
			}

			if (prop != null)
			{
				// "." is the container record itself, and a ".." prefix reads the named field from
				// the container. Any other property name is cloned unchanged.
				if (prop.FieldName == ".")
				{
					return Constant(containerEntity);
				}

				if (prop.FieldName.StartsWith(".."))
				{
					return Constant(containerEntity[prop.FieldName.Substring(2)]);
				}
			}
			else if (op != null)
			{
				return op.Copy(op.Value1.ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel),
					op.Value2.ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel));
			}
			else if (funcProp != null && containerEntity != null)
			{
				if (funcProp.Field == null)
				{
					return Constant(null);
				}

				var context = new EntityTypeContext(propertyType, containerEntity.EntityType);
				return Constant(funcProp.Field.GetPropertyType(context));
			}
			else if (arrFunc != null)
			{
				return new ArrayContainsFunction(arrFunc.Property.ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel),
					arrFunc.Value.ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel));
			}
			else if (ptrn != null)
			{
				return new PatternFunction(ptrn.Arguments.Select(it => it.ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel)).ToArray());
			}
			else if (func != null)
			{
				if (listB != null)
				{
					// Arguments of a list function are one list level deeper, which controls which
					// container references resolve inside them.
					listLevel += 1;
				}

				var pt = this as PropertyTypeFunction;
				var types = new Type[func.Arguments.Length];
				var expressions = new Expression[func.Arguments.Length];
				for (var i = 0; i < types.Length; i++)
				{
					types[i] = typeof(Expression);
					expressions[i] = func.Arguments[i].ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel);
					// A type function receives the type name rather than a resolved record, so
					// entity constants in its arguments are replaced by their type's name.
					if (pt != null && expressions[i] is ConstantExpression ce)
					{
						if (ce.Value is IEntity typeEntity)
						{
							expressions[i] = Constant(typeEntity.EntityType.Name);
						}
					}
				}

				return func.Copy(expressions);
			}
			else if (multy != null)
			{
				var operands = new Expression[multy.Operands.Length];
				for (var i = 0; i < multy.Operands.Length; i++)
				{
					operands[i] = multy.Operands[i].ApplyExtendedData(containerEntity, propertyType, parameters, isParametersPreview, listLevel);
				}

				return multy.Copy(operands);
			}

			// Node types that are not rewritten are returned as clones, so the caller never shares
			// nodes with the source condition.
			return (Expression)Clone();
		}

		/// <summary>
		/// Заменить все константы и имена свойств в выражении на True.
		/// </summary>
		/// <param name="entityType">Тип бизнес-сущности для проверки.</param>
		public Expression FixFilterValueExpressions(EntityType entityType)
		{
			var constant = this as ConstantExpression;
			var prop = this as EntityPropertyExpression;
			if (constant?.Value is bool)
			{
				return Equal(constant, true);
			}
			else if (prop != null && entityType.GetProperty(prop.FieldName, null)?.PropertyType.SystemType == typeof(bool))
			{
				return Equal(prop, true);
			}

			return InternalFixFilterValueExpressions();
		}

		private Expression InternalFixFilterValueExpressions()
		{
			var op = this as OperationExpression;
			var multy = this as MultyExpression;
			var func = this as FunctionExpression;
			if (func != null)
			{
				var types = new Type[func.Arguments.Length];
				var expressions = new Expression[func.Arguments.Length];
				for (var i = 0; i < types.Length; i++)
				{
					types[i] = typeof(Expression);
					expressions[i] = func.Arguments[i].InternalFixFilterValueExpressions();
				}

				return func.Copy(expressions);
			}
			else if (multy is MultyAndExpression || multy is MultyOrExpression)
			{
				var operands = new Expression[multy.Operands.Length];
				for (var i = 0; i < multy.Operands.Length; i++)
				{
					var e = multy.Operands[i];
					operands[i] =
						(e is ConstantExpression || e is EntityPropertyExpression) && !(e is PlainSqlExpression)
							? Equal(e, true)
							: e.InternalFixFilterValueExpressions();
				}

				return multy.Copy(operands);
			}
			else if (op != null)
			{
				if (op is OrOpExpression || op is AndOpExpression || op is NotOpExpression)
				{
					var left = op.Value1;
					var right = op.Value2;
					// Both sides are wrapped, including the unused right side of a NOT, and are
					// then passed to Copy.
					left = left is ConstantExpression || left is EntityPropertyExpression ? Equal(left, true) : left.InternalFixFilterValueExpressions();
					right = right is ConstantExpression || right is EntityPropertyExpression ? Equal(right, true) : right.InternalFixFilterValueExpressions();
					return op.Copy(left, right);
				}
				return op.Copy(op.Value1.InternalFixFilterValueExpressions(),
					op.Value2.InternalFixFilterValueExpressions());
			}

			return (Expression)Clone();
		}

		/// <summary>
		/// Выражение ParameterExpressionType.
		/// </summary>
		/// <param name="i">Пораметр номер.</param>
		/// <param name="typeContext">Контекст выражения.</param>
		public virtual ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
		{
			return ExpressionType.AnyType();
		}

		/// <summary>
		/// Выражение ExpressionType.
		/// </summary>
		/// <param name="typeContext">Контекст выражения.</param>
		/// <param name="entityManager">Менеджер сущностей.</param>
		public virtual ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			return ExpressionType.AnyType();
		}

		public virtual T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}
	}
}
