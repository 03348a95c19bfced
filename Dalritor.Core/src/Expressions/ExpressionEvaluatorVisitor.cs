using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Converters;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Arrays;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.AggregateExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ArrayExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions.Wrappers;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.DateTimeExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.FileExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.ListExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.LogicalExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MathExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.MultyExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.RelationExpressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.StringExpressions;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.DataStruct.Services;
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Core.Security;
using Dalritor.DataStruct;
using Dalritor.DataStruct.Durations;

namespace Dalritor.Core.Expressions
{
	/// <summary>
	///	Класс вычисляет выражения.
	/// </summary>
	public class ExpressionEvaluatorVisitor : VisitorBase<object>
	{
		/// <summary>
		/// Сообщение об имеющейся ошибки - невалидный операнд.
		/// </summary>
		public static readonly string ErrorInvalidOperand = Resources.ExpressionError_Operand;

		/// <summary>
		/// Сообщение об имеющейся ошибки - невалидное свойство.
		/// </summary>
		public static readonly string ErrorInvalidProperty = Resources.ExpressionError_Property;

		/// <summary>
		/// Сообщение об имеющейся ошибки - без знака равно.
		/// </summary>
		public static readonly string ErrorIncorrect = Resources.ExpressionError_Incorrect;

		/// <summary>
		/// Контекст вычисления.
		/// </summary>
		private readonly ExpressionContext _context;

		/// <summary>
		/// Менеджер сущностей
		/// </summary>
		private readonly IEntityManager _entityManager;

		/// <summary>
		/// Сервис работы с моделью
		/// </summary>
		private readonly IDataStructService _dataStructService;

		/// <summary>
		/// Сервис для работы с пользователями и их ролями
		/// </summary>
		private readonly ISecurityService _securityService;

		/// <summary>
		/// Таблица иконок
		/// </summary>
		private readonly IEntityIconTable _table;

		/// <summary>
		/// Настройки системы
		/// </summary>
		private readonly ISystemSettings _systemSettings;

		/// <summary>
		/// Класс вычисляет выражения.
		/// </summary>
		/// <param name="context">Контекст вычисления.</param>
		/// <param name="entityManager">Менеджер сущностей</param>
		/// <param name="dataStructService">Сервис работы с моделью</param>
		/// <param name="securityService">Сервис безопасности</param>
		/// <param name="table">Таблица иконок</param>
		/// <param name="systemSettings">Системные настройки</param>
		public ExpressionEvaluatorVisitor(ExpressionContext context,
			IEntityManager entityManager,
			IDataStructService dataStructService,
			ISecurityService securityService,
			IEntityIconTable table,
			ISystemSettings systemSettings)
		{
			_context = context;
			_entityManager = entityManager;
			_dataStructService = dataStructService;
			_securityService = securityService;
			_table = table;
			_systemSettings = systemSettings;
		}

		/// <summary>
		/// Безопасное посещение выражения.
		/// </summary>
		/// <param name="expr">Выражение.</param>
		/// <returns>Результат вычисления.</returns>
		/// <remarks>
		/// В случае исключения возвращает ошибку без ее всплытия.
		/// Считается, что если все вычисления происходят правильно,
		/// то и ошибок не возникает.
		/// </remarks>
		private object SafeGetValue(Expression expr)
		{
			object res;

			try
			{
				res = expr.Accept(this);

				// An error recorded in the context during evaluation turns the result into null,
				// even if Accept returned a value.
				if (!_context.IsCorrect)
				{
					return null;
				}
			}
			catch
			{
				// Ловим исключение
				res = null;
			}

			return res;
		}

		/// <summary>
		/// Привести к указанному типу.
		/// </summary>
		/// <typeparam name="T">Тип.</typeparam>
		/// <param name="expr">Выражение.</param>
		/// <returns>Результат вычисления.</returns>
		private T CastValue<T>(Expression expr)
		{
			// A missing expression and a null result are both reported as ErrorIncorrect. A value
			// of the wrong type is reported as ErrorInvalidOperand. Callers check
			// _context.IsCorrect, because default(T) can also be a valid value, such as 0 or
			// false.
			if (expr == null)
			{
				_context.ErrorMessage = ErrorIncorrect;
				return default(T);
			}

			var val = expr.Accept(this);

			if (!_context.IsCorrect)
			{
				return default(T);
			}

			if (val == null)
			{
				_context.ErrorMessage = ErrorIncorrect;
				return default(T);
			}

			// обрабатываем случай, когда нужно привести к типу сущности,
			// но как значение передан уникальный индентификатор
			if (val is IUniqueIdentifier && typeof(IEntity).IsAssignableFrom(typeof (T)))
			{
				val = _entityManager.GetEntity((val as IUniqueIdentifier));
			}

			// No numeric conversion is done here: asking for double with an int operand is an
			// error, because `is` compares the boxed type exactly.
			if (!(val is T))
			{
				_context.ErrorMessage = ErrorInvalidOperand;
				return default(T);
			}
			
			return (T)val;
		}

		/// <summary>
		/// Вычисление не нуллевого значения.
		/// </summary>
		/// <param name="expr">Выражение.</param>
		/// <returns>Результат вычисления.</returns>
		private object GetNotNullValue(Expression expr)
		{
			// Same rules as CastValue, but with no type check. After this call, a null result
			// always means the context holds an error.
			if (expr == null)
			{
				_context.ErrorMessage = ErrorIncorrect;
				return null;
			}

			var val = expr.Accept(this);

			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val == null)
			{
				_context.ErrorMessage = ErrorIncorrect;
				return null;
			}

			return val;
		}

		#region Обобщенное посещение

		/// <summary>
		/// Обобщенный метод посещения вершины.
		/// </summary>
		/// <param name="node">Редактируемый узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(Expression node)
		{
			return node.Accept(this);
		}

		#endregion

		#region Посещение вершин

		/// <summary>
		/// Метод посещения вершины.
		/// </summary>
		/// <param name="node">Редактируемый узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(EntityPropertyExpression node)
		{
			// This reads the field from the context entity. A missing field name depends on the
			// entity's indexer.
			return _context.Entity[node.FieldName];
		}

		/// <summary>
		/// Метод посещения вершины.
		/// </summary>
		/// <param name="node">Редактируемый узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(LinkEntityPropertyExpression node)
		{
			throw new InvalidOperationException(@"Expression is for filters only!");
		}

		/// <summary>
		/// Метод посещения вершины.
		/// </summary>
		/// <param name="node">Редактируемый узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ReportParameterPropertyExpression node)
		{
            throw new InvalidOperationException("Report parameter expression should be replaced with constant!");
        }

        /// <summary>
		/// Метод посещения вершины.
		/// </summary>
		/// <param name="node">Редактируемый узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(PatternFunction node)
		{
			var parts = new StringBuilder();

			foreach (var item in node.Arguments)
			{
				parts.Append(item.Accept(this));
			}

			return parts.ToString();
		}

		#endregion

		#region Array

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(AggregateArgumentExpression node)
		{
			return node.Accept(this);
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(AggregateTypeArgumentExpression node)
		{
			return _dataStructService.GetModel().GetEntityType(node.Argument);
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(AggregatePropertyArgumentExpression node)
		{
			return _dataStructService.GetModel().GetEntityType(node.TypeName).GetProperty(node.PropertyName);
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ArrayContainerPropertyExpression node)
		{
			// The container is taken at the node's nesting level. With no field name, the
			// container entity itself is returned.
			var entity = _context.ContainerEntities.ArrayContainer(node.Level);

			if (String.IsNullOrEmpty(node.FieldName))
			{
				return entity;
			}

			return entity[node.FieldName];
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ArrayContainsFunction node)
		{
			var arr = node.Property.Accept(this) as IArrayType<IEntity>;

			if (!_context.IsCorrect)
			{
				return null;
			}

			// A missing array or value gives false, not an error.
			if (arr == null)
			{
				return false;
			}

			var val = node.Value.Accept(this) as IEntity;

			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val == null)
			{
				return false;
			}

			return arr.Contains(val);
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ArrayEntityPropertyExpression node)
		{
			// Вершину не обходим дочерними. По идее такой вершины быть не может
			throw new ExpressionCalculationException("Invalid method call!");
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ArrayIntersectFunction node)
		{
			var array1 = SafeGetValue(node.Array1) as IArrayType<IEntity>;
			var array2 = SafeGetValue(node.Array2) as IArrayType<IEntity>;
			if (array1 == null || array2 == null)
			{
				// If either side fails or is not an entity array, no element type is passed on.
				return node.EvaluateIntersection(null, null);
			}

			EntityType itemType;

			// The element type of the result is the more general of the two element types. If
			// neither type is derived from the other, the method throws.
			if (array1.EntityType.SelfOrInheritsFrom(array2.EntityType))
			{
				itemType = array2.EntityType;
			}
			else if (array2.EntityType.SelfOrInheritsFrom(array1.EntityType))
			{
				itemType = array1.EntityType;
			}
			else
			{
				throw new InvalidOperationException("Invalid types of array elements!");
			}

			// Both inputs are turned into sets, so duplicates are removed, and the result keeps
			// the order of the first array.
			var hashSet1 = new HashSet<IEntity>(array1);
			var hashSet2 = new HashSet<IEntity>(array2);

			return node.EvaluateIntersection(hashSet1.Where(hashSet2.Contains), itemType);
		}

		/// <summary>
		/// Обработчик вершины арифметических операций с массивами.
		/// </summary>
		/// <param name="node">Вершина выражения.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(CreateArrayByConditionFunction node)
		{
			var entityType = _dataStructService.GetModel().GetEntityType(node.Type.Argument);

			if (entityType == null)
			{
				return null;
			}

			var array = new ListArrayType<IEntity>(entityType);

			// The condition is cloned before it is changed, so the shared tree stays untouched.
			// The container chain and extended data are set only on the copy.
			Expression condition = (Expression)node.Condition.Clone();
			condition.ContainerEntities = _context.ContainerEntities;
			condition = condition.ApplyExtendedData(_context.Entity, entityType);

			// The result is sorted by the type's default sort rules. A value of true means
			// ascending order.
			var sortRules = EntitySortUtils.GetSortRules(entityType).Select(pair => new Tuple<CombinedEntityPropertyInfo, bool>(new CombinedEntityPropertyInfo(entityType, pair.Key.Path), pair.Value == SortDirection.Ascending));

			var entities = _entityManager.GetEntities(new RetrieveOptions(entityType)
			{
				Filter = condition,
                OrderProperties = sortRules
			});

			array.AddRange(entities);

			return array;
		}

		#endregion

		#region CommonExpressions

		/// <summary>
		/// Обработчик - константа.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Объект, соответствующий атому Ф.</returns>
		public override object Visit(ConstantExpression node)
		{
			var objType = node.Value as EntityType;

			if (objType != null)
			{
				return objType;
			}

            // Colours are returned as their ARGB int, and TimeSpan and TimeClass values as total
            // seconds. This lets later arithmetic treat them as numbers.
            if (node.Value is Color color)
			{
				return color.ToArgb();
			}

			if (node.Value is TimeSpan)
			{
				var ts = (TimeSpan) node.Value;
				return ts.TotalSeconds;
			}

			if (node.Value is TimeClass)
			{
				var ts = (TimeClass)node.Value;
				return ts.TotalSeconds;
			}

            var id = node.Value as IUniqueIdentifier;
			// A constant identifier is loaded as the full entity on every evaluation.
			if (id != null)
			{
				return _entityManager.GetEntity(id);
			}

			if (node.Value is IArrayType<IEntity>)
			{
				return node.Value;
			}

            var wrapper = node.Value as IConstantExpressionWrapper;
            if (wrapper != null)
			{
                return wrapper.GetValue(_entityManager, _dataStructService.GetModel(), _table);
            }

            return node.Value;
		}

		/// <summary>
		/// Обработчик - Container.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(ContainerFunction node)
		{
			return _context.Entity;
		}

		/// <summary>
		/// Обработчик - CurrentUser.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(CurrentUserFunction node)
		{
			return SecurityHelper.GetCurrentUser(_securityService, _entityManager, _dataStructService.GetModel());
		}

		/// <summary>
		/// Обработчик - empty.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(EmptyExpression node)
		{
			return null;
		}

		/// <summary>
		/// Обработчик - EnumConstant.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(EnumConstantExpression node)
		{
			// The stored value is converted back to the node's enum type.
			return Enum.ToObject(node.EnumType, node.Value);
		}

		/// <summary>
		/// Обработчик - FromModel.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FromModelFunction node)
		{
			var argument = node.Argument.Accept(this);

			var entityTypeUid = argument as string;
			if (entityTypeUid != null)
			{
				// A string argument is treated as an entity type identifier. An unknown identifier
				// gives null.
				var entityType = _context.Model.GetEntityType(entityTypeUid);
				if (entityType == null)
				{
					return null;
				}

				return entityType.GetCaption();
			}

			var argEntityType = argument as EntityType;
			if (argEntityType != null)
			{
				return argEntityType.GetCaption();
			}

			return null;
		}

		/// <summary>
		/// Обработчик - IsUserInRole.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(IsUserInRoleFunction node)
		{
			var checkedUser = SafeGetValue(node.User) as SysUser;

			//если вторым аргументом передана роль, можно не проверять на существование/тип в модели
			if (checkedUser != null)
			{
				// If the role is a constant, it is checked directly against the user's roles, and
				// the role is not loaded through CastValue.
				var optimizationConstant = node.Role as ConstantExpression;
				if (optimizationConstant != null)
				{
					var constValue = optimizationConstant.Value;
					if (constValue != null)
					{
						//при такой оптимизации теряем проверку на то, что пользователь мог быть удалён. Если это настолько важно, можно вернуть проверку.
						if (constValue is IEntity)
						{
							return checkedUser.Roles.Contains(optimizationConstant.Value as IEntity);
						}

						if (constValue is IUniqueIdentifier)
						{
							return checkedUser.Roles.Any(r => Equals(r.UID, optimizationConstant.Value as IUniqueIdentifier));
						}
					}
				}
			}

			var role = CastValue<SecurityRole>(node.Role);
			// If the user or the role cannot be resolved, the result is null, not false.
			if((checkedUser == null) || (role == null) ) return null;
			return checkedUser.Roles.Contains(role);
		}

		/// <summary>
		/// Обработчик - null.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(NullFunction node)
		{
			return null;
		}

		/// <summary>
		/// Обработчик - ObjectTypeCurunit.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(ObjectTypeFunction node)
		{
			return _context.Entity.EntityType;
		}

		/// <summary>
		/// Обработчик - PropertyType.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(PropertyTypeFunction node)
		{
			var prop = _context.EntityType.GetProperty(node.Field.FieldName);
			// For a reference property with child types, the actual type of the stored value is
			// returned instead of the declared one.
			if (prop.PropertyType.IsReferenceType && prop.HasChildTypes())
			{
				// Если у свойства есть дочерние типы, то вычисляем фактический тип объекта.
				var val = _context.Entity[node.Field.FieldName];
				if (val is IEntity)
				{
					return ((IEntity) val).EntityType;
				}
			}

			return MetaPropertyHelper.GetDataType(prop);
		}

		/// <summary>
		/// Обработчик - ValueFromChild.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(ValueFromChildFunction node)
		{
			// Проверяем входной объект. Необходимо, чтобы это желательно была именно сущность.
			var entity = node.Value.Accept(this) as IEntity;
			if (entity == null)
			{
				return null;
			}

			// Получение типа, к которому приводить
			var typeUid = node.Type.Accept(this) as string;
			if (typeUid == null)
			{
				return null;
			}

			// Проверяем переданный тип на корректность.
			var type = _context.Model.GetEntityType(typeUid);
			if (type == null)
			{
				return null;
			}

			// Возвращаем пустое значение, если тип входного объекта не является потомком указанного и не равны между собой.
			if (!ReferenceEquals(entity.EntityType, type) && !entity.EntityType.InheritsFrom(type))
			{
				return null;
			}

            // A NullFunction as the property means the entity itself is returned.
            if (node.Property is NullFunction)
            {
                return entity;
            }

            if (!(node.Property is EntityPropertyExpression))
            {
                return null;
            }

			// Результатом возвращаем значение свойства.
			return entity[((EntityPropertyExpression) node.Property).FieldName];
		}

        /// <summary>
        /// Обработчик - возвращает html-ссылку на объект, заданный переданным в него выражением.
        /// </summary>
        /// <param name="node">Узел дерева.</param>
        /// <returns>Результат выполнения.</returns>
        public override object Visit(GetObjectLinkFunction node)
        {
            var entity = node.Entity.Accept(this) as IEntity;

            if (entity == null)
            {
                return null;
            }

            IEntity value = null;

            // The link points to the container itself, or to the value of the referenced property.
            // For any other expression, the result is null.
            if (node.Entity is ContainerFunction)
            {
                value = ((ContainerFunction) node.Entity).ContainerEntities.Container;
            }
            else if (node.Entity is EntityPropertyExpression)
            {
                value = Visit((EntityPropertyExpression)node.Entity) as IEntity;
            }

            if (value != null)
            {
	            string dalritorWebHostUrl = _systemSettings.GetValue("DalritorWebHostUrl");
	            // The link is built from this system setting, and the method throws if the setting
	            // is empty.
	            if (string.IsNullOrEmpty(dalritorWebHostUrl))
	            {
		            throw new Exception("Не задана системная настройка DalritorWebHostUrl - адрес хоста тонкого клиента СТАР");
	            }

	            // The trailing space after the anchor is part of the result. The presentation text
	            // is HTML-encoded.
	            return $"<a target=\"_blank\" href=\"{dalritorWebHostUrl}/entityTypes/{value.EntityType.Id}/entities/{value.UID}\">{System.Net.WebUtility.HtmlEncode(value.GetPresentationString())}</a> ";
            }

            return null;
        }

        #endregion

        #region DateTime

        /// <summary>
        /// Обработчик - DateTimeAddBase.
        /// </summary>
        /// <param name="node">Узел дерева.</param>
        /// <returns>Значение после применения операции.</returns>
        public override object Visit(DateTimeAddBaseFunction node)
		{
			var interval = node.Interval?.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// A missing or null interval falls back to the default interval.
			if (interval == null)
			{
				interval = GetNotNullValue(node.DefaultInterval);
				if (!_context.IsCorrect)
				{
					return null;
				}
			}

			double value;

			if (interval is double)
			{
				value = Convert.ToDouble(interval);
			}
			else if (interval is decimal)
			{
				value = Convert.ToDouble(Convert.ToDecimal(interval));
			}
			else if (interval is int)
			{
				value = Convert.ToInt32(interval);
			}
			else
			{
				return null;
			}

			var buffer = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return node.EvaluateDate(buffer, value);
		}

		/// <summary>
		/// Обработчик - DateTimeAddDuration.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeAddDurationFunction node)
		{
			// A result that is not an entity makes this cast throw.
			var dur = (IEntity)GetNotNullValue(node.Duration);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var buffer = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The parts are added from the largest unit down, so a month overflow is resolved
			// before days are added. Example: Jan 31 plus 1 month and 1 day gives Feb 29 or Feb
			// 28, plus 1 day.
			return buffer.AddYears(dur["YearsNumber"] as int? ?? 0)
				.AddMonths(dur["MonthsNumber"] as int? ?? 0)
				.AddDays(dur["DaysNumber"] as int? ?? 0)
				.AddHours(dur["HoursNumber"] as int? ?? 0)
				.AddMinutes(dur["MinutesNumber"] as int? ?? 0)
				.AddSeconds(dur["SecondsNumber"] as int? ?? 0);
		}

		/// <summary>
		/// Обработчик - DateTimeAddTimeInterval.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeAddTimeIntervalFunction node)
		{
			var interval = GetNotNullValue(node.TimeInterval);
			if (!_context.IsCorrect)
			{
				return null;
			}

			double value;

			if (interval is double)
			{
				value = Convert.ToDouble(interval);
			}
			else if (interval is decimal)
			{
				value = Convert.ToDouble(Convert.ToDecimal(interval));
			}
			else if (interval is int)
			{
				value = Convert.ToInt32(interval);
			}
			else
			{
				return null;
			}

			var buffer = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The interval is taken as seconds.
			var timeSpan = TimeSpan.FromSeconds(value);
			return buffer + timeSpan;
		}

		/// <summary>
		/// Обработчик - DateTimeAddWorkdays.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeAddWorkdaysFunction node)
		{
			var val = GetNotNullValue(node.Days);
			if (!_context.IsCorrect)
			{
				return null;
			}

			double days;

			if (val is double)
			{
				days = Convert.ToDouble(val);
			}
			else if (val is decimal)
			{
				days = Convert.ToDouble(Convert.ToDecimal(val));
			}
			else if (val is int)
			{
				days = Convert.ToInt32(val);
			}
			else
			{
				return null;
			}

			var buffer = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return DateUtils.AddWorkdays(buffer, days);
		}

		/// <summary>
		/// Обработчик - DateTimeAddYearsDuration.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeAddYearsDurationExpression node)
		{
			var dur = (IEntity)GetNotNullValue(node.Duration);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The date is read as a nullable type. CastValue still rejects null, so the HasValue
			// check below is only a guard.
			var buffer = CastValue<DateTime?>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (!buffer.HasValue)
			{
				return null;
			}

			if (dur == null)
			{
				return buffer;
			}

			return buffer.Value.AddYears(dur["YearsNumber"] as int? ?? 0)
				.AddMonths(dur["MonthsNumber"] as int? ?? 0)
				.AddDays(dur["DaysNumber"] as int? ?? 0);
		}

		/// <summary>
		/// Обработчик - DateTimeBaseDateOfInterval.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeBaseDateOfIntervalFunction node)
		{
			var buffer = CastValue<DateTime>(node.DateTime);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return node.EvaluateDate(buffer);
		}

		/// <summary>
		/// Обработчик - DateTimeDate.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeDateFunction node)
		{
			var buffer = CastValue<DateTime>(node.DateTime);

			if (!_context.IsCorrect)
			{
				return null;
			}

			return buffer.Date;
		}

		/// <summary>
		/// Обработчик - DateTimeDayCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeDayCountFunction node)
		{
			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return (toDate - fromDate).TotalDays;
		}

		/// <summary>
		/// Обработчик - DateTimeDayCountSpan.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeDayCountSpanFunction node)
		{
			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Days are converted to seconds. Example: 1.5 days give 129600.
			return (toDate - fromDate).TotalDays * 24 * 60 * 60;
		}

		/// <summary>
		/// Обработчик - DateTimeDay.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeDayFunction node)
		{
			var buffer = CastValue<DateTime>(node.DateTime);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return buffer.Day;
		}

		/// <summary>
		/// Обработчик - DateTimeDifference.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>
		/// Обработка ситуации, когда первый параметр дата больше второго.
		/// В этом случае мы возвращаем 0 - разница равна нулю.
		/// </remarks>
		public override object Visit(DateTimeDifferenceFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// If the start is not before the end, the result is 0, not a negative number.
			if (fromDate >= toDate)
			{
				return 0;
			}

			return (toDate - fromDate).TotalSeconds;
		}

		/// <summary>
		/// Обработчик - DateTimeHourCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeHourCountFunction node)
		{
			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return (toDate - fromDate).TotalHours;
		}

		/// <summary>
		/// Обработчик - DateTimeMonth.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeMonthFunction node)
		{
			var buffer = CastValue<DateTime>(node.DateTime);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return buffer.Month;
		}

		/// <summary>
		/// Обработчик - DateTimeNowDate.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeNowDateFunction node)
		{
			return DateTime.Today;
		}

		/// <summary>
		/// Обработчик - DateTimeNow.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeNowFunction node)
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Обработчик - DateTimeWorkdayCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeWorkdayCountFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return DateUtils.GetWorkdayCount(fromDate, toDate);
		}

		/// <summary>
		/// Обработчик - DateTimeWorkdayCountSpan.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeWorkdayCountSpanFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Workdays are converted to seconds at 86400 per day. Example: 5 workdays give 432000.
			return DateUtils.GetWorkdayCount(fromDate, toDate) * 24*60*60;
		}

		/// <summary>
		/// Обработчик - DateTimeYear.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeYearFunction node)
		{
			var buffer = CastValue<DateTime>(node.DateTime);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return buffer.Year;
		}

		/// <summary>
		/// Обработчик - DateTimeYearsCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeYearsCountFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (fromDate >= toDate)
			{
				return 0;
			}

			int res = toDate.Year - fromDate.Year;

			// Year count: first take the plain difference of calendar years, then step back one if
			// the anniversary has not been reached. Example: from 2010-06-15 to 2013-06-14 gives 3
			// - 0 years, the crossing date 2013-06-15 is after toDate, so the result is 2.
			var crossDate = fromDate.AddYears(res);

			if (toDate < crossDate)
			{
				res--;
			}

			return res;
		}

		/// <summary>
		/// Обработчик - DateTimeMonthsCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeMonthsCountFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (fromDate >= toDate)
			{
				return 0;
			}

			// Month count works the same way as the year count. Example: from 2020-01-31 to
			// 2020-03-30 gives 2 months. AddMonths(2) gives 2020-03-31, which is after toDate, so
			// the result is 1.
			int res = (toDate.Year - fromDate.Year) * 12 + toDate.Month - fromDate.Month;
			var crossDate = fromDate.AddMonths(res);

			if (toDate < crossDate)
			{
				res--;
			}

			return res;
		}

		/// <summary>
		/// Обработчик - DateTimeYearsCountSpan.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DateTimeYearsCountSpanFunction node)
		{
			var fromDate = CastValue<DateTime>(node.FromDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var toDate = CastValue<DateTime>(node.ToDate);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (fromDate >= toDate)
			{
				return 0;
			}

			int res = toDate.Year - fromDate.Year;

			var crossDate = fromDate.AddYears(res);

			if (toDate < crossDate)
			{
				res--;
			}

			// Whole years are turned into seconds using a flat 365-day year, with leap days
			// ignored. Example: 2 years give 2 * 86400 * 365 = 63072000. The product is int
			// arithmetic, so about 68 years or more overflow Int32.
			return res * 24 * 60 * 60 * 365;
		}

		/// <summary>
		/// Обработчик - DurationToSeconds.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(DurationToSecondsExpression node)
		{
			// A result that is not a HoursDuration makes this cast throw.
			var duration = (HoursDuration)GetNotNullValue(node.Duration);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return duration.TimeSpan.TotalSeconds;
		}

		/// <summary>
		/// Обработчик - TimeSpanOneParam.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(TimeSpanOneParamFunction node)
		{
			// Only a double is accepted here. An int operand fails the type check.
			var timeSpan = CastValue<double>(node.TimeSpanValue);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return node.Evaluate(TimeSpan.FromSeconds(timeSpan));
		}

		#endregion

		#region File

		/// <summary>
		/// Возвращает файл из выражения.
		/// </summary>
		private IAttachedFile GetFile(FunctionExpression node)
		{
			// The file is always the first argument. A value that is not a file gives null without
			// an error.
			var val = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return val as IAttachedFile;
		}

		/// <summary>
		/// Обработчик - fileAuthor.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileAuthorExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.CreatedBy;
		}

		/// <summary>
		/// Обработчик - fileCreatedAt.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileCreatedAtExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.CreatedAt;
		}

		/// <summary>
		/// Обработчик - fileExtension.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileExtensionExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.Extension;
		}

		/// <summary>
		/// Обработчик - fileMimeType.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileMimeTypeExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.MimeType;
		}

		/// <summary>
		/// Обработчик - fileName.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileNameExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.Name;
		}

		/// <summary>
		/// Обработчик - fileSize.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Погашающий атом.</returns>
		public override object Visit(FileSizeExpression node)
		{
			var file = GetFile(node);
			if (file == null)
			{
				return null;
			}

			return file.Size;
		}
		#endregion

		#region List

		/// <summary>
		/// Обработчик вершины "List" с аргументом "Condition"
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(CreateListBaseFunction node)
		{
			// Here -1 and false mean no top limit and no inversion.
			return node.EvaluateList(_context, -1, false);
		}

		/// <summary>
		/// Обработчик функций над списком.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(ListBaseFunction node)
		{
			// The list is evaluated with the node's own top count and inverse flag. The filtered
			// body is then passed to the node's own list evaluation.
			var body = node.List.EvaluateList(_context, node.GetTop(), node.GetIsInverse());
			if (body == null)
			{
				return null;
			}

			return node.EvaluateList(_context, body.ToArray(), _table);
		}

		/// <summary>
		/// Обработчик - ListCount.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(ListCountFunction node)
		{
			var list = node.List.Accept(this) as IEnumerable<IEntity>;
			if (list == null)
			{
				return null;
			}

			return list.Count();
		}

		#endregion

		#region Logical

		/// <summary>
		/// Обработчик - And.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(AndOpExpression node)
		{
			var val1 = CastValue<bool>(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Short circuit: if the first operand is false, the second one is never evaluated, so
			// errors in it cannot surface.
			if (!val1)
			{
				// ленивый И - если первый уже ложный, то второй не вычисляем.
				return false;
			}

			var val2 = CastValue<bool>(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return val2;
		}

		/// <summary>
		/// Обработчик - Or.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(OrOpExpression node)
		{
			var val1 = CastValue<bool>(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Short circuit: if the first operand is true, the second one is never evaluated.
			if (val1)
			{
				// ленивый ИЛИ - если первый уже истинный, то второй не вычисляем.
				return true;
			}

			var val2 = CastValue<bool>(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return val2;
		}

		/// <summary>
		/// Обработчик - Case.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>В нормальной ситуации данная функция не должна вычисляться.</remarks>
		public override object Visit(CaseFunction node)
		{
			throw new InvalidOperationException(@"Calculates in Switch function only!");
		}

		/// <summary>
		/// Обработчик - If.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(IfFunction node)
		{
			var val1 = node.Condition.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// A condition that is not a bool gives null, and neither branch is evaluated.
			if (!(val1 is bool))
			{
				return null;
			}

			return (bool)val1
				? node.ThenExpression.Accept(this)
				: node.ElseExpression.Accept(this);
		}

		/// <summary>
		/// Обработчик - Not.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(NotOpExpression node)
		{
			var val1 = CastValue<bool>(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return !val1;
		}

		/// <summary>
		/// Обработчик - Switch.
		/// <remarks>Нетонкий момент. из-за того, что когда у нас есть несколько правил с одинаковыми условиями,
		/// но разными результатами, выбраться должно то правило, которое выше всего. Оператор Case это сделает
		/// сам.</remarks>
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(SwitchFunction node)
		{
			var val = node.Value.Accept(this);

			// Cases are checked in order and the first match wins, so an earlier case takes
			// priority over a later duplicate.
			foreach (var option in node.Cases.Operands.OfType<CaseFunction>())
            {
				foreach (var opt in option.Options.Operands)
				{
					var val2 = opt.Accept(this);
					if (Equals(val, val2))
					{
						return option.Result.Accept(this);
					}
				}
			}

			// Нет возможных выборов - возвращаем значение по умолчанию.
			return node.DefaultResult.Accept(this);
		}

		/// <summary>
		/// Обработчик - SwitchSearch.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(SwitchSearchFunction node)
		{
			object val; 

			foreach (var option in node.Cases.Operands.OfType<CaseFunction>())
            {
				val = option.Option.Accept(this);
				// An option that is not a bool is treated as false, and the search moves on.
				bool hasValue = val is bool;

				if (hasValue && ((bool)val))
				{
					return option.Result.Accept(this);
				}
			}

			// Нет возможных выборов - возвращаем значение по умолчанию.
			return node.DefaultResult.Accept(this);
		}

		#endregion

		#region Math

		/// <summary>
		/// Операция "+".
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления</returns>
		public override object Visit(AddOpExpression node)
		{
			var val1 = GetNotNullValue(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The string check comes first, so "a" + 1 gives "a1", not an operand error. The
			// numeric checks that follow widen both operands to the widest type present: double,
			// then decimal, then int.
			if (val1 is string || val2 is string)
			{
				var buf1 = val1 as string ?? (val1?.ToString() ?? string.Empty);
				var buf2 = val2 as string ?? (val2?.ToString() ?? string.Empty);

				return buf1 + buf2;
			}
			if (val1 is double || val2 is double)
			{
				return Convert.ToDouble(val1) + Convert.ToDouble(val2);
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Convert.ToDecimal(val1) + Convert.ToDecimal(val2);
			}
			if (val1 is int && val2 is int)
			{
				return Convert.ToInt32(val1) + Convert.ToInt32(val2);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Операция "-".
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(SubOpExpression node)
		{
			var val1 = GetNotNullValue(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val1 is double || val2 is double)
			{
				return Convert.ToDouble(val1) - Convert.ToDouble(val2);
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Convert.ToDecimal(val1) - Convert.ToDecimal(val2);
			}
			if (val1 is int && val2 is int)
			{
				return Convert.ToInt32(val1) - Convert.ToInt32(val2);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Операция "/".
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(DivOpExpression node)
		{
			var val1 = GetNotNullValue(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Zero is checked for each runtime type separately. A double counts as zero only if
			// its magnitude is below double.Epsilon, which is in effect only exact 0.0.
			bool isDecimalZero = (val2 is decimal) && ((decimal)val2) == decimal.Zero;
			// The zero check runs before any conversion, so a zero divisor always throws, even in
			// double arithmetic, where division by zero would otherwise give infinity.
			bool isDoubleZero = val2 is double && Math.Abs((double)val2) < double.Epsilon;
			bool isIntZero = val2 is int && ((int)val2) == 0;

			if (isDecimalZero || isDoubleZero || isIntZero)
			{
				throw new DivideByZeroException();
			}

			if (val1 is double || val2 is double)
			{
				return Convert.ToDouble(val1) / Convert.ToDouble(val2);
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Convert.ToDecimal(val1) / Convert.ToDecimal(val2);
			}
			if (val1 is int && val2 is int)
			{
				// Dividing two ints gives a decimal, not an int. Example: 7 / 2 = 3.5m.
				return Convert.ToDecimal(Convert.ToInt32(val1)) / Convert.ToInt32(val2);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Операция "*".
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Результат вычисления.</returns>
		public override object Visit(MulOpExpression node)
		{
			var val1 = GetNotNullValue(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val1 is double || val2 is double)
			{
				return Convert.ToDouble(val1) * Convert.ToDouble(val2);
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Convert.ToDecimal(val1) * Convert.ToDecimal(val2);
			}
			if (val1 is int && val2 is int)
			{
				return Convert.ToInt32(val1) * Convert.ToInt32(val2);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathAbs.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>1 аргумент: десятичное число или целое.</remarks>
		public override object Visit(MathAbsFunction node)
		{
			var val = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var dec = val is decimal ? (decimal) val : 0;
			if (val is decimal)
			{
				return Math.Abs(dec);
			}

			var dbl = val is double ? (double) val : 0;
			if (val is double)
			{
				return Math.Abs(dbl);
			}

			var i = val is int ? (int) val : 0;
			if (val is int)
			{
				return Math.Abs(i);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathMax.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>1 аргумент: десятичное число или целое, 2 аргумент: десятичное число или целое. Операция вычисляет максимальное из 2х входных чисел.</remarks>
		public override object Visit(MathMaxFunction node)
		{
			var val1 = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val1 is double || val2 is double)
			{
				return Math.Max(Convert.ToDouble(val1), Convert.ToDouble(val2));
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Math.Max(Convert.ToDecimal(val1), Convert.ToDecimal(val2));
			}
			if (val1 is int && val2 is int)
			{
				return Math.Max(Convert.ToInt32(val1), Convert.ToInt32(val2));
			}

			// Dates are compared only when both operands are DateTime. Mixing a date with a number
			// is an operand error.
			var dt1 = val1 is DateTime ? (DateTime)val1 : default(DateTime);
			if ((val1 is DateTime) && (val2 is DateTime))
			{
				return dt1 > (DateTime)val2 ? dt1 : (DateTime)val2;
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathMin.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>1 аргумент: десятичное число или целое, 2 аргумент: десятичное число или целое. Операция вычисляет минимальное из 2х входных чисел.</remarks>
		public override object Visit(MathMinFunction node)
		{
			var val1 = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val1 is double || val2 is double)
			{
				return Math.Min(Convert.ToDouble(val1), Convert.ToDouble(val2));
			}
			if (val1 is decimal || val2 is decimal)
			{
				return Math.Min(Convert.ToDecimal(val1), Convert.ToDecimal(val2));
			}
			if (val1 is int && val2 is int)
			{
				return Math.Min(Convert.ToInt32(val1), Convert.ToInt32(val2));
			}

			var dt1 = val1 is DateTime ? (DateTime)val1 : default(DateTime);
			if ((val1 is DateTime) && (val2 is DateTime))
			{
				return dt1 < (DateTime)val2 ? dt1 : (DateTime)val2;
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathMod.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>2 аргумента: целые числа. Операция вычисляет остаток от деления 1 числа на 2.</remarks>
		public override object Visit(MathModFunction node)
		{
			// The return values are not checked through IsCorrect here. A null or non-int argument
			// gives a null int?, and the method then returns null. Any error message set by
			// CastValue remains in the context.
			var val1 = CastValue<int?>(node.Arguments[0]);

			var val2 = CastValue<int?>(node.Arguments[1]);

			if (!val1.HasValue || !val2.HasValue)
			{
				return null;
			}

			if (val2.Value == 0)
			{
				throw new DivideByZeroException();
			}
			
			// The sign of the result follows the dividend: -7 % 3 = -1.
			return val1 % val2;
		}

		/// <summary>
		/// Обработчик - MathPower.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>2 аргумента: десятичные числа или целые. Операция вычисляет степень числа 1, равную числу 2.</remarks>
		public override object Visit(MathPowerFunction node)
		{
			var val1 = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = GetNotNullValue(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (val1 is double || val2 is double)
			{
				return Math.Pow(Convert.ToDouble(val1), Convert.ToDouble(val2));
			}
			if (val1 is decimal || val2 is decimal)
			{
				// Decimal powers are computed in double precision and then converted back. This
				// can overflow the decimal range or lose digits beyond about 15 significant ones.
				return
					Convert.ToDecimal(Math.Pow(Convert.ToDouble(Convert.ToDecimal(val1)),
						Convert.ToDouble(Convert.ToDecimal(val2))));
			}
			if (val1 is int && val2 is int)
			{
				// An int power is computed as a double and then converted back to int. Negative
				// exponents round to 0 or 1 (for example, 2^-1 = 0.5, which becomes 0), and values
				// above Int32.MaxValue throw OverflowException.
				return
					Convert.ToInt32(Math.Pow(Convert.ToInt32(val1), Convert.ToInt32(val2)));
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathRound.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks> Операция возвращает округлённое до целого число.</remarks>
		public override object Visit(MathRoundFunction node)
		{
			var val = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The branch is chosen by the exact boxed type, so long or float values fall through
			// to the operand error.
			var dec = val is decimal ? (decimal)val : 0;
			if (val is decimal)
			{
				// Math.Round uses banker's rounding: 2.5 rounds to 2 and 3.5 rounds to 4. The cast
				// to int throws if the value is outside the int range.
				return (int)Math.Round(dec);
			}

			var dbl = val is double ? (double)val : 0;
			if (val is double)
			{
				return (int)Math.Round(dbl);
			}

			if (val is int)
			{
				return val;
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		/// <summary>
		/// Обработчик - MathSign.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks> Операция выдает знак числа.</remarks>
		public override object Visit(MathSignFunction node)
		{
			var val = GetNotNullValue(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var dec = val is decimal ? (decimal)val : 0;
			if (val is decimal)
			{
				return Math.Sign(dec);
			}

			var dbl = val is double ? (double)val : 0;
			if (val is double)
			{
				return Math.Sign(dbl);
			}

			var i = val is int ? (int)val : 0;
			if (val is int)
			{
				return Math.Sign(i);
			}

			_context.ErrorMessage = ErrorInvalidOperand;
			return null;
		}

		#endregion

		#region Multiple

		/// <summary>
		/// Обработчик - MultyAdd.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyAddExpression node)
		{
			var type = MultyExpression.OperandType.Int;
			var list = new List<object>();
			foreach (var item in node.Operands)
			{
				var val = SafeGetValue(item);
				if (!_context.IsCorrect || (val == null))
				{
					return null;
				}

				list.Add(val);
				if (val is string)
				{
					type |= MultyExpression.OperandType.String;
				}

				if (val is double)
				{
					type |= MultyExpression.OperandType.Double;
				}

				if (val is decimal)
				{
					type |= MultyExpression.OperandType.Decimal;
				}
			}

			// The flags are compared by equality, not by bit test. A mix such as a string with a
			// double matches none of the String, Double or Decimal branches and falls through to
			// the int sum, where Convert.ToInt32 is applied to every operand.
			if (type == MultyExpression.OperandType.String)
			{
				var builder = new StringBuilder();
				foreach (var item in list)
				{
					builder.Append(ConstantExpression.GetDisplayValue(item, false, true, _context.Model, _entityManager, _table));
				}

				return builder.ToString();
			}
			if (type == MultyExpression.OperandType.Double)
			{
				return list.Sum(value => Convert.ToDouble(value));
			}
			if (type == MultyExpression.OperandType.Decimal)
			{
				return list.Sum(value => Convert.ToDecimal(value));
			}
			// This is the default case. It also covers mixed-type operands that none of the
			// branches above matched.
			return list.Sum(Convert.ToInt32);
		}

		/// <summary>
		/// Обработчик - MultyMul.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyMulExpression node)
		{
			var type = MultyExpression.OperandType.Int;
			var list = new List<object>();
			foreach (var item in node.Operands)
			{
				var val = SafeGetValue(item);
				if (!_context.IsCorrect || (val == null))
				{
					return null;
				}

				list.Add(val);
				if (val is double)
				{
					type |= MultyExpression.OperandType.Double;
				}

				if (val is decimal)
				{
					type |= MultyExpression.OperandType.Decimal;
				}
			}

			if (type == MultyExpression.OperandType.Double)
			{
				double initValue = 1;
				return list.Aggregate(initValue, (current, value) => current*Convert.ToDouble(value));
			}
			if (type == MultyExpression.OperandType.Decimal)
			{
				decimal initValue = 1;
				return list.Aggregate(initValue, (current, value) => current*Convert.ToDecimal(value));
			}
			{
				const int initValue = 1;
				// Int products are not checked for overflow, so they wrap around silently.
				return list.Aggregate(initValue, (current, value) => current * Convert.ToInt32(value));
			}
		}

		/// <summary>
		/// Обработчик - MultyAnd.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyAndExpression node)
		{
			foreach (var item in node.Operands)
			{
				var val = SafeGetValue(item);
				if (val == null)
				{
					// NULL если данные не корректны.
					return null;
				}

				// A non-bool value makes this cast throw InvalidCastException, because the cast is
				// outside SafeGetValue.
				if (!((bool)val))
				{
					// Ленивый И. Мало ли что он дальше вычислить попробует.
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Обработчик - MultyOr.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyOrExpression node)
		{
			bool hasNull = false;
			foreach (var item in node.Operands)
			{
				var val = SafeGetValue(item);
				// A null operand does not stop the loop. A later true still wins, and null is
				// returned only when no operand was true.
				if (val == null)
				{
					hasNull = true;
				}
				else if ((bool) val)
				{
					return true;
				}
			}

			if (hasNull)
			{
				return null;
			}

			return false;
		}

		/// <summary>
		/// Обработчик - MultyConcat.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyConcatStringExpression node)
		{
			var builder = new StringBuilder();
			foreach (var item in node.Operands)
			{
				var val = SafeGetValue(item);
				// Failed or null parts count as empty strings, so the concatenation always
				// produces a string.
				if (!_context.IsCorrect || (val == null))
				{
					val = string.Empty;
				}

				builder.Append(ConstantExpression.GetDisplayValue(val, false, true, _context.Model, _entityManager, _table));
			}

			return builder.ToString();
		}

		/// <summary>
		/// Обработчик - MultyList.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MultyListExpression node)
		{
			throw new InvalidOperationException("Operation cannot be evaluated.");
		}

		#endregion

		#region Relations

		/// <summary>
		/// Обработчик - Equal.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(EqualOpExpression node)
		{
			return EvaluateEquality(node);
		}

		/// <summary>
		/// Обработчик - NotEqual.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>По факту инвертирует значение равенства.</remarks>
		public override object Visit(NotEqualOpExpression node)
		{
			// Because EvaluateEquality returns bool, this never returns null, even when an operand
			// failed to evaluate.
			return !EvaluateEquality(node);
		}

		/// <summary>
		/// Обработчик - in.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(InExpression node)
		{
			foreach (var item in node.InValues)
			{
				// The tested value is evaluated again for every candidate. An empty list gives
				// false.
				if (Equals(SafeGetValue(node.Value), SafeGetValue(item)))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Обработчик - InList.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(InListFunction node)
		{
			var standard = SafeGetValue(node.Standard);
			if (!_context.IsCorrect)
			{
				return null;
			}

			bool hasNull = false;
			foreach (var item in node.Values.Operands)
			{
				var val = SafeGetValue(item);
				// A failed candidate is treated as unknown. The result is null only if no other
				// candidate matched.
				if (!_context.IsCorrect)
				{
					hasNull = true;
				}
				else if (Equals(standard, val))
				{
					return true;
				}
			}

			if (hasNull)
			{
				return null;
			}

			return false;
		}

		/// <summary>
		/// Обработчик - Less.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(LessOpExpression node)
		{
			return EvaluateComparing(node, compareResult => compareResult < 0);
		}

		/// <summary>
		/// Обработчик - LessOrEqual.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(LessOrEqualOpExpression node)
		{
			return EvaluateComparing(node, compareResult => compareResult <= 0);
		}

		/// <summary>
		/// Обработчик - More.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MoreOpExpression node)
		{
			return EvaluateComparing(node, compareResult => compareResult > 0);
		}

		/// <summary>
		/// Обработчик - MoreOrEqual.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(MoreOrEqualOpExpression node)
		{
			return EvaluateComparing(node, compareResult => compareResult >= 0);
		}

		/// <summary>
		/// Вычисление выражения на равенство.
		/// </summary>
		public bool EvaluateEquality(OperationExpression node)
		{
			// Both sides go through SafeGetValue. A failed or throwing operand counts as null, so
			// a failure on both sides compares as equal.
			var value1 = SafeGetValue(node.Value1);

			var value2 = SafeGetValue(node.Value2);

			if (value1 == null && value2 == null)
			{
				return true;
			}

			if (value1 == null || value2 == null)
			{
				return false;
			}

			var isValue1Numeric = value1 is double || value1 is decimal || value1 is int;
			var isValue2Numeric = value2 is double || value2 is decimal || value2 is int;

			if (isValue1Numeric && isValue2Numeric)
			{
				// If both operands are int or decimal, they are compared as decimal, which gives
				// an exact comparison. If either is a double, both are compared as double, so an
				// int 1 and a double 1.0 are equal.
				if ((value1 is decimal || value1 is int) && (value2 is decimal || value2 is int))
				{
					return Convert.ToDecimal(value1) == Convert.ToDecimal(value2);
				}

				return Convert.ToDouble(value1) == Convert.ToDouble(value2);
			}

			// A number is never equal to a value that is not a number; for example, 1 is not equal
			// to "1".
			if (isValue1Numeric || isValue2Numeric)
			{
				return false;
			}

			if (value1 is bool && value2 is bool)
			{
				return Convert.ToBoolean(value1) == Convert.ToBoolean(value2);
			}

			if (value1 is string && value2 is string)
			{
				return Convert.ToString(value1) == Convert.ToString(value2);
			}

			if ((value1 is DateTime) && (value2 is DateTime))
			{
				return Convert.ToDateTime(value1) == Convert.ToDateTime(value2);
			}

			if (value1 is IEntity && value2 is IEntity)
			{
				return value1.Equals(value2);
			}

			if (value1 is IUniqueIdentifier && value2 is IEntity)
			{
				return value1.Equals(((IEntity) value2).UID);
			}

			if (value2 is IUniqueIdentifier && value1 is IEntity)
			{
				return value2.Equals(((IEntity) value1).UID);
			}

			if (value2 is Guid && value1 is string)
			{
				return value1.Equals(value2.ToString());
			}

			if (value1 is Guid && value2 is string)
			{
				return value2.Equals(value1.ToString());
			}

			// This type check comes after the cross-type cases for IUniqueIdentifier with IEntity
			// and Guid with string. If it ran first, those cases would never be reached.
			if (value1.GetType() != value2.GetType())
			{
				return false;
			}

            if (value1 is byte[] bytes1 && value2 is byte[] bytes2)
            {
                if (bytes1.Length != bytes2.Length)
                {
                    return false;
                }

                for (var i = 0; i < bytes1.Length; i++)
                {
                    if (bytes1[i] != bytes2[i])
                    {
                        return false;
                    }
                }

                return true;
            }

            // This is the fallback for two values of the same runtime type. Both operands are
            // evaluated a second time through CastValue, so any side effect or current-time
            // function inside them runs twice.
            var v1 = CastValue<object>(node.Value1);
			if (!_context.IsCorrect)
			{
				return false;
			}

			var v2 = CastValue<object>(node.Value2);
			if (!_context.IsCorrect)
			{
				return false;
			}
			return v1.Equals(v2);
		}

		/// <summary>
		/// Обработчик сравнения.
		/// </summary>
		public object EvaluateComparing(OperationExpression node, OperationExpression.CompareDelegate comparer)
		{
			var value1 = SafeGetValue(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var value2 = SafeGetValue(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Comparing with null returns null, not false. This differs from EvaluateEquality,
			// which treats two nulls as equal.
			if (value1 == null && value2 == null)
			{
				return null;
			}

			if (value1 == null || value2 == null)
			{
				return null;
			}

			var isValue1Numeric = value1 is double || value1 is decimal || value1 is int;
			var isValue2Numeric = value2 is double || value2 is decimal || value2 is int;

			if (isValue1Numeric && isValue2Numeric)
			{
				if ((value1 is decimal || value1 is int) && (value2 is decimal || value2 is int))
				{
					return comparer(Convert.ToDecimal(value1).CompareTo(Convert.ToDecimal(value2)));
				}

				return comparer(Convert.ToDouble(value1).CompareTo(Convert.ToDouble(value2)));
			}

			if (isValue1Numeric || isValue2Numeric)
			{
				return null;
			}

			if (value1.GetType() != value2.GetType())
			{
				return null;
			}

			if (value1 is string && value2 is string)
			{
				return comparer(String.Compare(Convert.ToString(value1), Convert.ToString(value2), StringComparison.Ordinal));
			}

			if ((value1 is DateTime) && (value2 is DateTime))
			{
				return comparer(Convert.ToDateTime(value1).CompareTo(Convert.ToDateTime(value2)));
			}

			if (value1 is IEntity && value2 is IEntity)
			{
				// Entities are ordered by their presentation strings, using the current culture.
				// They are not ordered by identity.
				return comparer(String.Compare(((IEntity)value1).GetPresentationString(), ((IEntity)value2).GetPresentationString(), StringComparison.CurrentCulture));
			}

			// This is the fallback that requires both operands to implement IComparable. Otherwise
			// CastValue sets ErrorInvalidOperand and the method returns null.
			var v1 = CastValue<IComparable>(node.Value1);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var v2 = CastValue<IComparable>(node.Value2);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return comparer(v1.CompareTo(v2));
		}

		/// <summary>
		/// Обработчик - NotNull.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>WARNING: Не совсем правильная обработка. </remarks>
		public override object Visit(NotNullFunction node)
		{
			object val;

			try
			{
				// Проверка на LHS. Если LHS, то получаем Л-значение.
				val = node.Field != null ? _context.Entity[node.Field.FieldName] : node.Arguments[0].Accept(this);
				if (!_context.IsCorrect)
				{
					return null;
				}

				// Any exception here, including one from reading a missing field, makes the result
				// false.
				val = val.GetValidableValue();
			}
			catch
			{
				val = null;
			}

			return (val != null);
		}

		/// <summary>
		/// Обработчик - NullCoalescing.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(NullCoalescingFunction node)
		{
			var baseValue = node.BaseExpression.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// The default is evaluated only when the base is null.
			if (baseValue != null)
			{
				// не пустое значение привести к типу для сравнения не не нужно.
				return baseValue;
			}

			var defaultValue = node.DefaultValue.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return defaultValue;
		}

		#endregion

		#region String

		/// <summary>
		/// Обработчик - StringConcatWithDelimeter.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringConcatWithDelimeterExpression node)
		{
			var arg1 = node.Arguments[0].Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var arg2 = node.Arguments[1].Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var delimiter = node.Arguments[2].Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Both casts throw InvalidCastException if an argument is not a string. An empty
			// second part returns the first part with no delimiter.
			if (String.IsNullOrEmpty((string)arg2))
			{
				return arg1;
			}

			if (String.IsNullOrEmpty((string)arg1))
			{
				return arg2;
			}

			// A null delimiter is appended as an empty string.
			return (arg1.ToString() + delimiter + arg2);
		}

		/// <summary>
		/// Обработчик - StringContainsIgnoreCase.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringContainsIgnoreCaseExpression node)
		{
			var operand1 = node.Value1.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var operand2 = node.Value2.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (operand2 == null)
			{
				_context.ErrorMessage = ErrorInvalidOperand;
				return null;
			}
			if (operand1 == null)
			{
				return false;
			}

			var str1 = operand1 as string;
			if ((str1 != null) && (operand2 is string))
			{
				// The case-insensitive test upper-cases both sides using the current culture.
				return str1.ToUpper().Contains(((string)operand2).ToUpper());
			}

			// Values that are not strings are compared through their ToString text.
			return operand1.ToString().ToUpper().Contains(operand2.ToString().ToUpper());
		}

		/// <summary>
		/// Обработчик - Include (Include).
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringIncludeExpression node)
		{
			var operand1 = node.Value1.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var operand2 = node.Value2.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if ((operand1 == null) || (operand2 == null))
			{
				_context.ErrorMessage = ErrorInvalidOperand;
				return null;
			}

			var str1 = operand1 as string;
			if (str1 != null && operand2 is string)
			{
				return str1.Contains((string)operand2);
			}

			// If either operand is not a string, the result is null and no error message is set.
			return null;
		}

		/// <summary>
		/// Обработчик - StringLeftChars.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringLeftChars node)
		{
			var val1 = CastValue<string>(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = CastValue<int>(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// A length beyond the string is clamped to the string length. A negative length makes
			// Substring throw.
			if (val2 > val1.Length)
			{
				val2 = val1.Length;
			}

			return val1.Substring(0, val2);
		}

		/// <summary>
		/// Обработчик - StringRightChars.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringRightChars node)
		{
			var val1 = CastValue<string>(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = CastValue<int>(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			// Example: "abcdef" with 2 gives pos 4 and returns "ef". With 10, pos becomes 0 and
			// the whole string is returned.
			var pos = val1.Length - val2;
			if (pos < 0)
			{
				pos = 0;
				val2 = val1.Length;
			}

			return val1.Substring(pos, val2);
		}

		/// <summary>
		/// Обработчик - StringOneParam.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		/// <remarks>1 аргумент: строка. Строковые функции переводят строковое значение в верхний и нижний регистр и вычисляют длину строки.</remarks>
		public override object Visit(StringOneParamFunction node)
		{
			var val1 = CastValue<string>(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return node.EvaluateString(val1);
		}

		/// <summary>
		/// Обработчик - StringLikeExpression.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(StringLikeExpression node)
		{
			var operand1 = node.Value1.Accept(this) as string;
			if (!_context.IsCorrect)
			{
				return null;
			}

			var operand2 = node.Value2.Accept(this) as string;
			if (!_context.IsCorrect)
			{
				return null;
			}

			if ((operand1 == null) || (operand2 == null))
			{
				_context.ErrorMessage = ErrorInvalidOperand;
				return null;
			}

			//Преобразуем выражение равно в регулярное выражение и проверяем его на истиность
			var regularExpression = "^" + Regex.Escape(operand2).Replace("%", "(\\w|\\s){0,}").Replace("_", "(\\w|\\s){1}") + "$";
			return Regex.IsMatch(operand1, regularExpression);
		}

        /// <summary>
        /// Обработчик - StringSubstring.
        /// </summary>
        /// <param name="node">Узел дерева.</param>
        /// <returns>Значение после применения операции.</returns>
        /// <remarks>
        /// 2 аргумента: строки.
        /// Операция выполняет индексацию первого аргумента, определяет в каком месте в нем встретилась подстрока-аргумент,
        /// если это возможно, и возвращает целое число, указывающее на позицию с аргументе-операнде, или –1, если не нашлось.
        /// Отсчет индексов начинается с 0.
        /// </remarks>
        public override object Visit(StringSubstringIndex node)
		{
			var val1 = CastValue<string>(node.Arguments[0]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			var val2 = CastValue<string>(node.Arguments[1]);
			if (!_context.IsCorrect)
			{
				return null;
			}

			return val1.IndexOf(val2, StringComparison.Ordinal);
		}

		/// <summary>
		/// Обработчик - ToStringOperation.
		/// </summary>
		/// <param name="node">Узел дерева.</param>
		/// <returns>Значение после применения операции.</returns>
		public override object Visit(ToStringFunction node)
		{
			var value = node.Expression.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (value == null)
			{
				return string.Empty;
			}

			IRuntimePropertyInfo prop = null;
			if (node.Expression is EntityPropertyExpression)
			{
				prop = ((EntityPropertyExpression) node.Expression).GetProperty(_context.EntityType);
			}

			if (value is string)
			{
				// A string property of Text type is passed through TextTypeConverter before it is
				// returned, rather than returned as is.
				if ((prop != null) && (prop.PropertyType.Name == @"Text"))
				{
					return TextTypeConverter.ConvertTo((string) value, true);
				}

                return (string)value;
            }

			var dateTimeValue = value is DateTime ? (DateTime)value : default(DateTime);
			if (value is DateTime)
			{
				// If the property is not set to show the time, a date is printed in the short date
				// pattern "d". Otherwise the general "G" pattern is used. Both use the current
				// culture.
				if ((prop != null) && !prop.GetShowDateTime())
				{
					return dateTimeValue.ToString(@"d");
				}

				return dateTimeValue.ToString(@"G");
			}

			var boolValue = value is bool ? (bool)value : false;
			if (value is bool)
			{
				if (!boolValue)
				{
					return Resources.Expressions_False;
				}
				return Resources.Expressions_True;
			}

			var doubleValue = value is double ? (double)value : 0;
			if (value is double)
			{
				// A double always gets four decimal places; for example, 2.5 gives "2.5000".
				return doubleValue.ToString("#0.0000");
			}

			return value.ToString();
		}

        /// <summary>
        /// Обработчик - StringFormat.
        /// </summary>
        /// <param name="node">Узел дерева.</param>
        /// <returns>Значение после применения операции.</returns>
        public override object Visit(StringFormatFunction node)
		{
			var value = node.Expression.Accept(this);
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (value == null)
			{
				return string.Empty;
			}

			var format = node.Format.Accept(this) as string;
			if (!_context.IsCorrect)
			{
				return null;
			}

			// A missing format gives an empty string, not the unformatted value.
			if (format == null)
			{
				return string.Empty;
			}

			var dateTimeValue = value is DateTime ? (DateTime)value : default(DateTime);
			if (value is DateTime)
			{
				return dateTimeValue.ToString(format);
			}

			var doubleValue = value is double ? (double)value : default(double);
			if (value is double)
			{
				return doubleValue.ToString(format);
			}

			// Only DateTime and double values use the format string. Every other value gets a
			// plain ToString.
			return value.ToString();
		}

        /// <summary>
        /// Обработчик - StringTrimRight.
        /// </summary>
        /// <param name="node">Узел дерева.</param>
        /// <returns>Значение после применения операции.</returns>
        public override object Visit(StringTrimRightFunction node)
        {
            var val = node.Expression.Accept(this) as string;
            if (!_context.IsCorrect)
			{
				return null;
			}

			if (val == null)
			{
				return String.Empty;
			}

			var symb = node.SymbolToTrim.Accept( this ) as string;
			if (!_context.IsCorrect)
			{
				return null;
			}

			if (symb == null)
			{
				return String.Empty;
			}

			// Only the first character of the trim string is used. An empty trim string makes the
			// index access throw.
			return val.TrimEnd(symb[0]);
		}
		#endregion
	}
}
