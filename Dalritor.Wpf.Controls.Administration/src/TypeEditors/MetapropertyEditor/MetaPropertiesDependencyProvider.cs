/*
 * Reports where an entity type or a runtime property is used, for dependency searches.
 * SearchDependencies picks a lookup by the dependency's runtime type. It wraps the single caption
 * string from EntityTypeRelationsHelper into a one-element sequence, or returns an empty sequence
 * when that string is null or empty. The three services given to the constructor are only passed
 * on to that helper.
 */
using System.Collections.Generic;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Activities.Validation;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.Dependency;

namespace Dalritor.Wpf.Controls.TypeEditors.MetapropertyEditor {
	public class MetaPropertiesDependencyProvider : IDalritorDependencyProvider {

		private readonly IExpressionParsing _expressionParsing;
		private readonly IEntityManager _entityManager;
		private readonly IExpressionValidator _expressionValidator;

		public MetaPropertiesDependencyProvider(IExpressionParsing expressionParsing, IEntityManager entityManager, IExpressionValidator expressionValidator) {
			_expressionParsing = expressionParsing;
			_entityManager = entityManager;
			_expressionValidator = expressionValidator;
		}

		public IEnumerable<string> SearchDependencies(IDalritorDependency dependency) {
			// This check comes before IRuntimePropertyInfo, so an object that is both is treated
			// as an entity type.
			if (dependency is EntityType) {
				var usage = GetEntityTypeUsages(dependency as EntityType);
				if (!string.IsNullOrEmpty(usage)) {
					return new[] {
						usage
					};
				}
				return new List<string>();
			}

			if (dependency is IRuntimePropertyInfo) {
				var usage = GetPropertyUsages(dependency as IRuntimePropertyInfo);
				if (!string.IsNullOrEmpty(usage)) {
					return new[] {
						usage
					};
				}
				return new List<string>();
			}
			// Any other kind of dependency has no usages found here.
			return new string[0];
		}

		public string GetEntityTypeUsages(EntityType type) {
			return EntityTypeRelationsHelper.GetRelatedTypeCaptions(type, _expressionParsing, _entityManager,_expressionValidator);
		}

		public string GetPropertyUsages(IRuntimePropertyInfo property) {
			return EntityTypeRelationsHelper.GetRelatedTypeCaptions(property, _expressionParsing, _entityManager, _expressionValidator);
		}
	}
}
