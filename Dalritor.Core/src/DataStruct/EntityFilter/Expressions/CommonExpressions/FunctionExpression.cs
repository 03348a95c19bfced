/*
 * Models a call to a named function over an ordered list of argument expressions, and defines
 * three concrete functions: a role membership test, a null placeholder and an object-type
 * function. The base constructor pads a short argument array with NullFunction up to
 * ArgumentsCount, so subclasses can read arguments by position. Text forms are built by reflection
 * from the static OperationCode and DisplayOperationCode properties of the runtime type, and
 * Equals and GetHashCode depend on that text. Type and property collection and Optimize recurse
 * into every argument, and Optimize rebuilds the function through the subclass's Copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Attributes;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions
{
    /// <summary>
    /// Представляет вызов пользовательской функции.
    /// </summary>
    public abstract class FunctionExpression : Expression
    {
        #region Constructor
        /// <summary>
        /// ArgumentsCount is read here, before the subclass constructor body runs, so overrides
        /// must not depend on instance state; the shown overrides return constants.
        /// </summary>
        protected FunctionExpression(params Expression[] arguments)
        {
            // Only short arrays are padded, for example one argument given to IsUserInRoleFunction
            // becomes [user, NullFunction]; longer arrays are kept whole and nothing trims the
            // extra arguments.
            if (arguments.Length < ArgumentsCount)
            {
                var arr = new List<Expression>(arguments);
                while (arr.Count != ArgumentsCount)
                {
                    arr.Add(new NullFunction());
                }
                arguments = arr.ToArray();
            }

            _arguments.AddRange(arguments);
        }

        #endregion

        #region Properties

        /// <summary>
        /// List.ToArray returns a new array on every read, so callers cannot change the stored list
        /// through it, and each loop over Arguments allocates a copy.
        /// </summary>
        public Expression[] Arguments => _arguments.ToArray();

        /// <summary>
        /// Возвращает число аргументов функции.
        /// </summary>
        protected abstract int ArgumentsCount { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Clones each argument in order into a new array, for use by subclass Clone overrides such
        /// as ValueFromChildFunction.
        /// </summary>
        protected Expression[] CloneArguments()
        {
            var res = new Expression[Arguments.Length];
            for (int i = 0; i < res.Length; i++)
            {
                res[i] = (Expression)Arguments[i].Clone();
            }

            return res;
        }

        /// <summary>
        /// Null arguments are left out of the sub-expression sequence.
        /// </summary>
        public override IEnumerable<Expression> GetSubExpressions() =>
            Arguments.Where(expression => expression != null);

        /// <summary>
        /// Gives "Code(arg1, arg2)", for example "IsUserInRole(a, b)"; each concrete subclass must
        /// declare a public OperationCode property, which is read through reflection whether it is
        /// static or instance.
        /// </summary>
        public override string ToString()
        {
            var res = "";
            for (int i = 0; i < _arguments.Count; i++)
            {
                res += _arguments[i];
                if (i != _arguments.Count - 1)
                    res += ", ";
            }

            return GetType().GetProperty("OperationCode").GetValue(this, null) + "(" + res + ")";
        }

        /// <summary>
        /// Same layout as ToString, but uses each argument's display string and the subclass's
        /// DisplayOperationCode property.
        /// </summary>
        public override string GetDisplayString(EntityTypeContext entityTypes, IEntityManager entityManager, IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
        {
            var res = "";
            for (int i = 0; i < _arguments.Count; i++)
            {
                res += _arguments[i].GetDisplayString(entityTypes, entityManager, expressionConverter, entityIconTable);
                if (i != _arguments.Count - 1)
                    res += ", ";
            }

            return GetType().GetProperty("DisplayOperationCode").GetValue(this, null) + "(" + res + ")";
        }

        /// <summary>
        /// Сравнивает текущий экземпляр функции с другим объектом таким же для типа.
        /// </summary>
        /// <param name="obj">Другой объект.</param>
        /// <returns>True если тип функции и аргументы совпадают.</returns>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (!(obj is FunctionExpression func)) return false;

            // The text comparison covers the operation code and the argument text; the count and
            // element-wise checks then compare the arguments themselves.
            if (ToString() != func.ToString()) return false;
            if (_arguments.Count != func._arguments.Count) return false;

            for (int i = 0; i < _arguments.Count; i++)
            {
                if (!_arguments[i].Equals(func._arguments[i])) return false;
            }

            return true;
        }

        /// <summary>
        /// Built from ToString, so two instances that Equals accepts always have the same text and
        /// therefore the same hash.
        /// </summary>
        public override int GetHashCode() => ToString().GetHashCode();

        protected internal override void CollectUsedTypes(
            EntityTypeContext entityTypes,
            HashSet<EntityType> result,
            IEntityManager entityManager)
        {
            // Null arguments are skipped; the same holds for the two collectors below.
            foreach (var argument in Arguments)
                argument?.CollectUsedTypes(entityTypes, result, entityManager);
        }

        protected internal override Dictionary<IRuntimePropertyInfo, TypeReferenceSite> CollectUsedProperties(
            EntityTypeContext entityTypes,
            IEntityManager entityManager)
        {
            var result = new Dictionary<IRuntimePropertyInfo, TypeReferenceSite>();
            foreach (var argument in Arguments)
            {
                if (argument != null)
                {
                    // AddTargetSiteRangeDistinct merges each argument's property map into one
                    // result.
                    result.AddTargetSiteRangeDistinct(argument.CollectUsedProperties(entityTypes, entityManager));
                }
            }

            return result;
        }

        protected internal override List<CombinedEntityPropertyInfo> GetCombinedEntityPropertyInfos(
            List<EntityType> entityTypes, IModel model)
        {
            var result = new List<CombinedEntityPropertyInfo>();
            foreach (var argument in Arguments)
            {
                if (argument != null)
                {
                    result.AddRangeDistinct(argument.GetCombinedEntityPropertyInfos(entityTypes, model));
                }
            }

            return result;
        }

        /// <summary>
        /// Every argument is optimized first, then Copy creates a new instance of the same concrete
        /// function over the optimized arguments.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context) =>
            Copy(Arguments.Select(it => it.Optimize(context)).ToArray());
        #endregion

        /// <summary>
        /// Filled only by the constructor and never changed afterwards.
        /// </summary>
        private readonly List<Expression> _arguments = new List<Expression>();
        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
    }

    /// <summary>
    /// Функция, которая возвращает bool, является ли данный пользователь участником данной роли.
    /// </summary>
    [LocalizedDisplayName("ExpressionName_IsUserInRole")]
    [LocalizedDescription("ExpressionDescription_IsUserInRole", useResourcePrefix: true)]
    [LocalizedDescriptionList("ExpressionArg_IsUserInRole_1", "ExpressionArg_IsUserInRole_2")]
    public class IsUserInRoleFunction : FunctionExpression
    {
        /// <summary>
        /// Puts user at index 0 and role at index 1, the positions User and Role read.
        /// </summary>
        public IsUserInRoleFunction(Expression user, Expression role)
            : this(new[] { user, role })
        {
        }

        public IsUserInRoleFunction(params Expression[] arguments)
            : base(arguments)
        {
        }

        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) =>
            ExpressionType.GetBooleanType(typeContext.Model);

        /// <summary>
        /// Argument 0 must be of the SysUser entity type and argument 1 of SecurityRole; any other
        /// index falls back to the base rule.
        /// </summary>
        public override ExpressionType GetParameterExpressionType(int i, EntityTypeContext typeContext)
        {
            if (i == 0)
                return ExpressionType.EntityType(typeContext.Model.GetEntityType("SysUser"));
            if (i == 1)
                return ExpressionType.EntityType(typeContext.Model.GetEntityType("SecurityRole"));

            return base.GetParameterExpressionType(i, typeContext);
        }

        public static string OperationCode => "IsUserInRole";

        public Expression User => Arguments[0];

        public Expression Role => Arguments[1];

        public static string DisplayOperationCode => Resources.Expressions_IsUserInRole;

        public override object Clone() => new IsUserInRoleFunction((Expression)User.Clone(), (Expression)Role.Clone());

        /// <summary>
        /// Evaluates membership at optimize time only when both arguments are constants: a SysUser
        /// and a SecurityRole give a constant of user.Roles.Contains(role), any other constant
        /// values give NullFunction, and non-constant arguments are optimized normally.
        /// </summary>
        public override Expression Optimize(EntityTypeContext context)
        {
            if (!(User is ConstantExpression valueUser))
                return base.Optimize(context);

            if (!(Role is ConstantExpression valueRole))
                return base.Optimize(context);

            if (!(valueUser.Value is Core.DataStruct.StandardEntities.SysUser user) ||
                !(valueRole.Value is Core.DataStruct.StandardEntities.SecurityRole role))
                return new NullFunction();

            return new ConstantExpression(user.Roles.Contains(role));
        }

        protected override int ArgumentsCount => 2;
        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        public override Expression Copy(params Expression[] args) => new IsUserInRoleFunction(args);
    }

    [LocalizedDisplayName("ExpressionName_Null")]
    [LocalizedDescription("ExpressionDescription_Null", useResourcePrefix: true)]
    public class NullFunction : FunctionExpression, IListDefinitionExpression
    {
        /// <summary>
        /// Takes no arguments; ArgumentsCount is 0, so nothing is padded.
        /// </summary>
        public NullFunction() : this(new Expression[0])
        {
        }

        public NullFunction(params Expression[] arguments)
            : base(arguments)
        {
        }

        public static string OperationCode => "null";

        public static string DisplayOperationCode => Resources.Expressions_Null;

        /// <summary>
        /// Always returns an argument-free instance.
        /// </summary>
        public override object Clone() => new NullFunction();

        protected override int ArgumentsCount => 0;

        /// <summary>
        /// List items have the same entity type as the input type.
        /// </summary>
        public EntityType GetListItemType(EntityType type) => type;

        public EntityTypeContext GetListItemTypes(EntityTypeContext types, IEntityManager entityManager)
        {
            return new EntityTypeContext(types.This, types);
        }

        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        public override Expression Copy(params Expression[] args) => new NullFunction(args);
    }

    [LocalizedDisplayName("ExpressionName_ObjectType")]
    [LocalizedDescription("ExpressionDescription_ObjectType", useResourcePrefix: true)]
    public class ObjectTypeFunction : FunctionExpression
    {
        public ObjectTypeFunction(params Expression[] arguments)
            : base(arguments)
        {
        }

        public ObjectTypeFunction() : this(new Expression[0])
        {
        }

        /// <summary>
        /// The result type spans the child types the context gives for index 0, or none when that
        /// is null, plus the context's This type.
        /// </summary>
        public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager) =>
            ExpressionType.DataEntityType(ExpressionType.EntityTypeWithChildTypes((typeContext.GetChildTypes(0)
                                                            ?? new EntityType[0])
                                                            .Append(new[] { typeContext.This })));

        public static string OperationCode => "GetObjectType";

        public static string DisplayOperationCode => Resources.Expressions_GetObjectType;

        protected override int ArgumentsCount => 0;

        /// <summary>
        /// Always returns an argument-free instance.
        /// </summary>
        public override object Clone() => new ObjectTypeFunction();
        public override T Accept<T>(IVisitor<T> visitor) => visitor.Visit(this);
        public override Expression Copy(params Expression[] args) => new ObjectTypeFunction(args);
    }
}
