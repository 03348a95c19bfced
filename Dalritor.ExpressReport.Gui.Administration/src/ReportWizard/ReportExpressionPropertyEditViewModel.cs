/*
 * Edits a report expression property. The constructor fills the sorted list of selectable types,
 * picks the property's type or else the first one, loads the expression into the type data and
 * sets the name. GetPropertyViewModel builds a fresh property from the edited values plus the key,
 * active flag and data-source context kept from the original, and HasChanges compares that build
 * against the original.
 */
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	public class ReportExpressionPropertyEditViewModel : ReportEntityEditViewModel
	{
		private readonly IExpressionConverter _expressionConverter;
		private readonly string _key;
		private readonly bool _isActive;
		private readonly EntityTypeContext _thisTypeContext;
		private readonly ExpressReportProperty _originalProperty;

		public ReportExpressionPropertyEditViewModel(ReportExpressionPropertyViewModel propertyView, 
			ExpressReport report, HashSet<string> invalidNames, 
			bool isNew,
			IReportWizardFormFactory reportWizardFormFactory, 
			IUIApplicationService uiService,
			IDataStructService dataStructService,
			IExpressionConverter expressionConverter)
			: base(ReportDataCategory.ExpressionProperty, invalidNames, isNew, reportWizardFormFactory, uiService)
		{
			_expressionConverter = expressionConverter;
			_originalProperty = propertyView.Property;
			_thisTypeContext = propertyView.Property.DataSourceEntityTypes;
			_key = propertyView.Property.Key;
			_isActive = propertyView.Property.Active;

			// Excludes system-only types and the generic array type, and orders the rest by
			// caption.
			PossibleTypes.ReplaceContents(dataStructService.GetModel().GetEntityTypes()
				.Where(t =>
					!t.IsSystemOnly() &&
					t.SystemType != typeof(Core.DataStruct.Arrays.IArrayType<>)).OrderBy(t => t.GetCaption()));

			var type = PossibleTypes.FirstOrDefault(t => t.Name == propertyView.Property.TypeName) ??
						PossibleTypes.FirstOrDefault();
			// Name is still empty here, so AfterTypeSet fills it with the type caption. The
			// assignment below then replaces it with the stored name when an existing property is
			// edited.
			Type = type;

			TypeData.SetTypeData(propertyView.Property, type, _thisTypeContext, report, DataCategory, isNew);

			Name = isNew ? Type?.GetCaption() ?? string.Empty : propertyView.Name;
		}

		protected override void AfterTypeSet(bool mustUpdateName)
		{
			base.AfterTypeSet(mustUpdateName);
			if (mustUpdateName && Type != null)
			{
				Name = Type.GetCaption();
			}
		}

		public ReportExpressionPropertyViewModel GetPropertyViewModel()
		{
			// Reads Type.Name, so a type must be selected before this is called.
			var property = new ExpressReportExpressionProperty
			{
				Key = _key,
				Active = _isActive,
				Name = Name,
				TypeName = Type.Name,
				Expression = TypeData.Expression,
				DataSourceEntityTypes = _thisTypeContext
			};
			return new ReportExpressionPropertyViewModel(property, _expressionConverter);
		}

		public override string Title => IsNew
			? Resources.ReportExpressionPropertyWindow_TitleAdd
			: Resources.ReportExpressionPropertyWindow_Title;

		public override bool IsOkEnabled
		{
			get
			{
				return base.IsOkEnabled && Type != null;
			}
		}

		public override bool IsRibbonVisible => false;

		public override string Validate()
		{
			var baseMsg = base.Validate();
			if (baseMsg != null)
				return baseMsg;

			// Name is known to be non-blank here because the base check ran first.
			if (Name.Contains("."))
				return Resources.ReportEntityEditWindow_InvalidChar;

			if (Type == null)
				return Resources.ReportEntityEditWindow_TypeIsNotSpecified;

			return null;
		}

		public override string DuplicateNameMessage => Resources.PropertyEditorForm_PropertyNameIsUsed;

		public override bool HasChanges
		{
			get
			{
				var viewModel = GetPropertyViewModel();
				var prop = viewModel.Property;
				// A new property's type defaults to the first possible type, so that pick is
				// replaced by the original type name and does not count as a change on its own.
				if (IsNew && PossibleTypes.Any() && prop.TypeName == PossibleTypes[0].Name)
					prop.TypeName = _originalProperty.TypeName;

				return prop.HasChanges(_originalProperty);
			}
		}
	}
}
