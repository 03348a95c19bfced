using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ExpressionToPropertyMap
{
	/// <summary>
	/// One entry of a formula-to-property map: the formula (Result, in system form) that gives the
	/// value of a property or parameter, computed against the source entity type.
	/// </summary>
	public class ExpressionToPropertyViewModel : ViewModelBase
	{
		private readonly IExpressionConverter _expressionConverter;
		private string _result;

		public ExpressionToPropertyViewModel(IExpressionConverter expressionConverter, string name, string displayName, string category,
			EntityType sourceType, EntityType propertyType, string result, bool isMandatory, string defaultValue, bool isArray = false)
		{
			_expressionConverter = expressionConverter;
			Name = name;
			DisplayName = displayName;
			Category = category;
			SourceType = sourceType;
			PropertyType = propertyType;
			_result = result;
			IsMandatory = isMandatory;
			DefaultValue = defaultValue;
			IsArray = isArray;
		}

		public string Name { get; }

		public string DisplayName { get; }

		public string Category { get; }

		/// <summary>
		/// The entity type the formula is computed against.
		/// </summary>
		public EntityType SourceType { get; }

		public EntityType PropertyType { get; }

		public bool IsMandatory { get; }

		public string DefaultValue { get; }

		/// <summary>
		/// The value is an array of PropertyType.
		/// </summary>
		public bool IsArray { get; }

		/// <summary>
		/// The formula in system form; null or empty when the value is not given.
		/// </summary>
		public string Result
		{
			get => _result;
			set => SetPropertyValue(ref _result, value, nameof(Result), nameof(ResultDisplayText));
		}

		/// <summary>
		/// Type of the value the formula must give.
		/// </summary>
		public ExpressionType ResultType => IsArray
			? ExpressionType.ArrayEntityType(ExpressionType.EntityType(PropertyType))
			: ExpressionType.EntityType(PropertyType);

		/// <summary>
		/// The formula as the user reads it.
		/// </summary>
		public string ResultDisplayText => string.IsNullOrEmpty(Result)
			? Result
			: _expressionConverter.ExpressionSystemToDisplay(Result, new EntityTypeContext(SourceType), ResultType);
	}
}
