using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Helpers;
using System;

namespace Dalritor.Core.DataStruct.Meta
{
	public class MandatoryMetaProperty : MetaProperty
	{
		public const string AUTO_MANDATORY = "#AutoMandatory";

		#region Public Methods

		public static void SetMandatory(IObjectMetaPropertyProvider obj, string value)
		{
			SetValue(obj, EntityPropertyInfo.MandatoryStringMetaProperty, value);
		}

		/// <summary>
		/// Without an entity, any expression evaluates to false, so only a literal "True" yields
		/// true.
		/// </summary>
		public static bool GetMandatory(IObjectMetaPropertyProvider obj, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
		{
			return GetMandatory(null, obj, expressionEvaluator, expressionParsing);
		}

		public static string GetMandatoryPattern(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.MandatoryStringMetaProperty);
		}

		/// <summary>
		/// Gets if the property is mandatory. It can have boolean string value or it can contain expression.
		/// </summary>
		/// <param name="obj">Entity to use.</param>
		/// <param name="entity">Entity which is used as the container for expression evaluation</param>
		/// <param name="expressionEvaluator">Expression evaluator</param>
		/// <param name="expressionParsing">Expression parsing</param>
		/// <returns></returns>
		public static bool GetMandatory(IEntity entity, IObjectMetaPropertyProvider obj, IExpressionEvaluator expressionEvaluator, IExpressionParsing expressionParsing)
		{
			// Throws for entity types and other providers, even when no mandatory value is set.
			if (!(obj is IRuntimePropertyInfo))
				throw new System.InvalidOperationException("MandatoryMetaProperty must have EntityPropertyInfo owner.");

			var mandatoryString = GetValue<string>(obj, EntityPropertyInfo.MandatoryStringMetaProperty);
			if (string.IsNullOrEmpty(mandatoryString))
				return false;

			bool mandatoryBool;
			// bool.TryParse ignores case and surrounding whitespace, so " true " counts as a
			// literal.
			bool result = bool.TryParse(mandatoryString, out mandatoryBool);

			if (result && mandatoryBool)// if mandatory = true we dont need to care about expression because it is mandatory at anycase
				return mandatoryBool;
			// if mandatory = "false" we dont need to care about expression because  expression evaluates only to "true" or "false"
			// and if we have false then there is no need to parsing to property
			if (result)
				return false;

			if (entity != null)
			{
				string errorMessage;
				// Parse and evaluation errors are not caught here, and the error message from the
				// evaluator is discarded.
				Expression expression = expressionParsing.Parse(mandatoryString);
				var value = expressionEvaluator.Evaluate(expression, entity, out errorMessage);
				// A non-boolean or null evaluation result counts as not mandatory.
				return value is Boolean ? (bool)value : false;
			}
			return false;
		}
		public static void SetDefaultValue(IObjectMetaPropertyProvider obj, object value)
		{
			SetValue(obj, EntityPropertyInfo.DefaultValueMetaProperty, value);
		}

		public static string GetDefaultValue(IObjectMetaPropertyProvider obj)
		{
			return GetValue<string>(obj, EntityPropertyInfo.DefaultValueMetaProperty);
		}

		/// <summary>
		/// Returns the caller's fallback when no default is stored, otherwise the stored text is
		/// handed to the expression helper together with that fallback.
		/// </summary>
		public static object GetDefaultValue(IEntity entity, IRuntimePropertyInfo obj, object defaultValue, IExpressionEvaluator expressionEvaluator)
		{
			string metaValue = GetDefaultValue(obj);
			IRuntimePropertyInfo propInfo = obj;
			if (string.IsNullOrEmpty(metaValue) || propInfo == null)
				return defaultValue;

			return MetaPropertyHelper.GenerateExpression(propInfo, entity, expressionEvaluator, metaValue, defaultValue);
		}
		#endregion
	}
}
