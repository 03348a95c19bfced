/*
 * Edits a report parameter, common or virtual depending on the parameter's IsVirtual flag, which
 * also sets the data category, title and ribbon visibility. The constructor settles the key, fills
 * the sorted type list, sets Type before IsArray, and loads type data, default value and mandatory
 * flag before the name. GetParameterViewModel assembles a new parameter from the edited values,
 * and HasChanges compares it with the original.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Services;
using Dalritor.ExpressReport.Gui.Administration.Properties;
using Dalritor.Wpf.Controls.Controls;

namespace Dalritor.ExpressReport.Gui.Administration.ReportWizard
{
	public class ReportParameterEditViewModel : ReportEntityEditViewModel
	{
		private readonly bool _isVirtual;
		private readonly ExpressReport _report;

		public ReportParameterEditViewModel(ReportParameterViewModel parameterView,
			HashSet<string> invalidNames, bool isNew,
			IReportWizardFormFactory reportWizardFormFactory,	IUIApplicationService uiService, 
			IDataStructService dataStructService, IExpressReportCreator expressReportCreator)
			: base(parameterView.Parameter.IsVirtual ? ReportDataCategory.VirtualParameter : ReportDataCategory.CommonParameter,
			invalidNames, isNew, reportWizardFormFactory, uiService)
		{
			_report = parameterView.Report;
			OriginalParameter = parameterView.Parameter;

			// A missing key is generated once and written back into the incoming parameter, so the
			// original and the edited copy share it and the key never shows as a change.
			Key = !string.IsNullOrEmpty(parameterView.Parameter.Key) 
				? parameterView.Parameter.Key : expressReportCreator.GetNewKey();
			if (string.IsNullOrEmpty(parameterView.Parameter.Key))
				parameterView.Parameter.Key = Key;
			_isVirtual = parameterView.Parameter.IsVirtual;

			PossibleTypes.ReplaceContents(
				dataStructService.GetModel().GetEntityTypes().Where(t => 
					!t.IsSystemOnly() && 
					t.SystemType != typeof(Core.DataStruct.Arrays.IArrayType<>)).OrderBy(t => t.GetCaption()));
			Type = PossibleTypes.FirstOrDefault(t => t.Name == parameterView.Parameter.TypeName) ??
			        PossibleTypes.FirstOrDefault();
			// Set after Type, whose AfterTypeSet may have cleared the flag.
			IsArray = parameterView.Parameter.IsArray;

			TypeData.SetTypeData(this, parameterView.Parameter.TypeData, parameterView.Parameter.DefaultValue,
			                     parameterView.Parameter.IsMandatory, _report, DataCategory, isNew);

			Name = isNew ? Type?.GetCaption() ?? string.Empty : parameterView.Parameter.Name;
		}

		public string Key { get; }
		public ExpressReportParameter OriginalParameter { get; }

		public ReportParameterViewModel GetParameterViewModel()
		{
			return new ReportParameterViewModel(new ExpressReportParameter
			{
				Key = Key,
				IsVirtual = _isVirtual,
				Name = Name,
				TypeName = Type.Name,
				IsArray = IsArray,
				TypeData = TypeData.GetTypeData(),
				DefaultValue = TypeData.DefaultValue,
				IsMandatory = TypeData.IsMandatory
			}, _report);
		}

		protected override void AfterTypeSet(bool mustUpdateName)
		{
			// IsArrayEnabled depends on Type, so its change is raised before it is read.
			OnPropertyChanged(nameof(IsArrayEnabled));
			// Simple types cannot be arrays. Clearing the flag also pushes the type into the type
			// data through the IsArray setter.
			if (!IsArrayEnabled)
				IsArray = false;
			TypeData?.SetType(Type, IsArray);

			if (mustUpdateName && Type != null)
				Name = Type.GetCaption();
		}

		public override string Title => _isVirtual
			? (IsNew
				? Resources.ReportVirtualParameter_TitleAdd
				: Resources.ReportVirtualParameter_Title)
			: (IsNew
				? Resources.ReportCommonParameterWindow_TitleAdd
				: Resources.ReportCommonParameterWindow_Title);

		public override bool IsOkEnabled
		{
			get
			{
				return base.IsOkEnabled && Type != null;
			}
		}

		public override bool IsRibbonVisible => !_isVirtual;

		public override Visibility IsArrayVisibility => Visibility.Visible;

		/// <summary>
		/// True only for a non-simple type. With no type, the lifted negation gives null, which is
		/// not true, so the result is false.
		/// </summary>
		public override bool IsArrayEnabled => !Type?.IsSimpleEntityType() == true;
		
		public override string Validate()
		{
			var baseMsg = base.Validate();
			if (baseMsg != null)
				return baseMsg;

			if (Name.Contains("."))
						return Resources.ReportEntityEditWindow_InvalidChar;

			if (Type == null)
				return Resources.ReportEntityEditWindow_TypeIsNotSpecified;

			return null;
		}

		public override string DuplicateNameMessage => Resources.ParameterEditorForm_ParameterNameIsUsed;

		public override bool HasChanges
		{
			get
			{
				var viewModel = GetParameterViewModel();
				var parameter = viewModel.Parameter;
				// When a new parameter's type is the string type, the type name and child types
				// are taken from the original, so that type alone does not count as a change.
				if (IsNew && PossibleTypes.Any() && parameter.TypeName == typeof(string).Name)
				{
					parameter.TypeName = OriginalParameter.TypeName;
					parameter.TypeData.ChildTypes = OriginalParameter.TypeData.ChildTypes;
				}

				return parameter.HasChanges(OriginalParameter);
			}
		}
	}
}
