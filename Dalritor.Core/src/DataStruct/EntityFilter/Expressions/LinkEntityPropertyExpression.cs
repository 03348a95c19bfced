/*
 * Represents a reference, inside a filter or calculation expression, to a property of one of the
 * two entities of a link: the parent or the child, chosen by a flag fixed at construction. Each
 * method resolves its answer against the matching LinkParent or LinkChild of the EntityTypeContext
 * it is given, so the same expression can mean different things in different contexts. The field
 * name THIS stands for the entity itself rather than for one of its properties. For THIS there is
 * no property info, the type is the linked type itself, and the display text is a fixed caption.
 * Copy and the params constructor rebuild an instance from two constant arguments.
 */
using System.Collections.Generic;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Expressions;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.EntityFilter.Expressions
{
	/// <summary>Доступ к свойству сущности.</summary>
	public class LinkEntityPropertyExpression : EntityPropertyExpression
	{
		/// <summary>
		/// True selects LinkChild of the type context and false selects LinkParent; every branch
		/// below depends on it.
		/// </summary>
		private readonly bool _isChild;

		public const string THIS = "__this__";

		/// <summary>
		/// These equal what ToString produces for THIS on each side; for example, the parent side
		/// gives the prefix $LinkParent$ followed by __this__.
		/// </summary>
		public static readonly string ParentThis = "$LinkParent$__this__";
		public static readonly string ChildThis = "$LinkChild$__this__";
		public static readonly string ThisCaption = Resources.Expressions_LinkThis;

		/// <param name="fieldName">Имя поля.</param>
		/// <param name="isChild">Признак, что свойство в дочерней типизированной представлении.</param>
		public LinkEntityPropertyExpression(string fieldName, bool isChild)
			: base(fieldName)
		{
			_isChild = isChild;
		}

		/// <summary>
		/// Copy uses this constructor. args[0] must be a ConstantExpression holding the field name
		/// string, and args[1] must be one holding the bool child flag; any other shape fails on
		/// the cast or the null value.
		/// </summary>
		public LinkEntityPropertyExpression(params Expression[] args)
			: this((string)(args[0] as ConstantExpression).Value, (bool)(args[1] as ConstantExpression).Value)
		{
		}

		public override ExpressionType GetExpressionType(EntityTypeContext typeContext, IEntityManager entityManager)
		{
			// Only the parent side is checked here: when there is no link parent, the expression
			// has no type.
			if (!_isChild && typeContext.LinkParent == null)
				return ExpressionType.Empty();

			if (FieldName == THIS)
			{
				// For THIS, the result covers the linked type plus its child types, and a null
				// child list is treated as empty.
				if (!_isChild)
					return ExpressionType.EntityTypeWithChildTypes((typeContext.GetLinkParentChildTypes() ?? new EntityType[0]).Append(new[] { typeContext.LinkParent }));

				return ExpressionType.EntityTypeWithChildTypes((typeContext.GetChildTypes(0) ?? new EntityType[0]).Append(new[] { typeContext.LinkChild }));
			}

			var parentProperty = GetProperty(typeContext);
			if (parentProperty == null)
				return ExpressionType.Empty();

			var returnType = ExpressionType.PropertyTypeWithChildTypes(parentProperty);
			// The property's type is widened with the same-named property on every child type of
			// that side, so the result covers each subtype the link may hold.
			var childTypes = _isChild ? typeContext.GetChildTypes(0) : typeContext.GetLinkParentChildTypes();
			if (childTypes != null)
			{
				foreach (var childType in childTypes)
					returnType |= ExpressionType.PropertyTypeWithChildTypes(childType.GetProperty(FieldName));
			}

			// Whether the result is an array is judged from the base property only, and the
			// combined type is wrapped once.
			if (MetaPropertyHelper.IsArrayTypeProperty(parentProperty))
				return ExpressionType.ArrayEntityType(returnType);

			return returnType;
		}

		public bool IsChild { get { return _isChild; } }

		public override object Clone()
		{
			return new LinkEntityPropertyExpression(FieldName, _isChild);
		}

		public override Expression Optimize(EntityTypeContext context)
		{
			return this;
		}

		public override string ToString()
		{
			return string.Format("{0}{1}", _isChild ? "$LinkChild$" : "$LinkParent$", FieldName);
		}

		public override string GetDisplayString(
			EntityTypeContext entityTypes, IEntityManager entityManager,
			IExpressionConverter expressionConverter, IEntityIconTable entityIconTable)
		{
			if (_isChild)
			{
				var childProperty = FieldName == THIS
					? Resources.Expressions_LinkThis
					: NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(entityTypes.LinkChild, FieldName);
				return string.Format("{0}.{1}", Resources.Expressions_LinkChild, childProperty);
			}
			var parentProperty = FieldName == THIS
					? Resources.Expressions_LinkThis
					: NamesConversionUtils.ConsecutivePropNamesSystemToDisplay(entityTypes.LinkParent, FieldName);
			return string.Format("{0}.{1}", Resources.Expressions_LinkParent, parentProperty);
		}

		public override IRuntimePropertyInfo GetProperty(EntityTypeContext entityTypes)
		{
			if (_isChild)
				return FieldName == THIS ? null : GetProperty(entityTypes.LinkChild, FieldName);
			return FieldName == THIS ? null : GetProperty(entityTypes.LinkParent, FieldName);
		}

		public override EntityType GetPropertyType(EntityTypeContext entityTypes)
		{
			if (_isChild)
				return FieldName == THIS ? entityTypes.LinkChild : GetPropertyType(entityTypes.LinkChild, FieldName);
			return FieldName == THIS ? entityTypes.LinkParent : GetPropertyType(entityTypes.LinkParent, FieldName);
		}

		// ReSharper disable once CSharpWarnings::CS1591
		protected internal override void CollectUsedTypes(EntityTypeContext entityTypes, HashSet<EntityType> result, IEntityManager entityManager)
		{
			if (_isChild)
			{
				if (FieldName == THIS)
					result.Add(entityTypes.LinkChild);
				else
					CollectUsedTypesFromProperty(entityTypes.LinkChild, FieldName, result);
			}
			else
			{
				if (FieldName == THIS)
					result.Add(entityTypes.LinkParent);
				else
					CollectUsedTypesFromProperty(entityTypes.LinkParent, FieldName, result);
			}
		}

		public override T Accept<T>(IVisitor<T> visitor)
		{
			return visitor.Visit(this);
		}

		public override Expression Copy(params Expression[] args)
		{
			return new LinkEntityPropertyExpression(args);
		}
	}
}
