/*
 * Wraps one ImportPropertyInfo as a grid row. It exposes that info's display values, writes IsKey
 * straight through to it, and offers two commands that open an expression editor to change the
 * formula or the unique formula. The editor comes from the factory passed in, with the type
 * context as its scope. Both optional constructor arguments default to null, but the commands use
 * them, so rows whose formulas can be edited need both supplied. When a dialog is cancelled, the
 * info is left as it was and no change is reported.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.ExtendedPropertyInfos;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportPropertyViewModel : ViewModelBase
	{
		private readonly IExpressionEditorFactory _expressionEditorFactory;

		private readonly EntityTypeContext _typeContext;

		public ImportPropertyViewModel(ImportPropertyInfo importPropertyInfo, EntityTypeContext typeContext = null,
			IExpressionEditorFactory expressionEditorFactory = null)
		{
			_typeContext = typeContext;
			_expressionEditorFactory = expressionEditorFactory;
			ImportPropertyInfo = importPropertyInfo;
			EditFormulaCommand = new RelayCommand(EditFormula);
			// The unique-formula command can run only for reference types that are not additional
			// entity types.
			EditUniqueFormulaCommand = new RelayCommand(EditUniqueFormula,
				() => ImportPropertyInfo.Type.IsReferenceType && !ImportPropertyInfo.Type.IsAdditionalEntityType());
		}

		public ImportPropertyInfo ImportPropertyInfo { get; }

		/// <summary>
		/// Name is the only getter that guards against a null info; the others dereference it
		/// directly.
		/// </summary>
		public string Name => ImportPropertyInfo?.DisplayName ?? string.Empty;

		public string TypeName => ImportPropertyInfo.Type.DisplayName;

		public bool IsMandatory => ImportPropertyInfo.Mandatory;

		public string DisplayFormula => ImportPropertyInfo.DisplayFormula;

		public string DisplayUniqueFormula => ImportPropertyInfo.DisplayUniqueFormula;

		/// <summary>
		/// Calculated properties cannot be marked as keys.
		/// </summary>
		public bool IsKeyEnabled => !ImportPropertyInfo.IsCalculated;

		public bool IsKey
		{
			get { return ImportPropertyInfo.IsKey; }
			set
			{
				ImportPropertyInfo.IsKey = value;
				// The value is stored on the shared ImportPropertyInfo, so the change reaches
				// whatever else holds that info.
				OnPropertyChanged(nameof(IsKey));
			}
		}

		public RelayCommand EditFormulaCommand { get; }

		public RelayCommand EditUniqueFormulaCommand { get; }

		private void EditFormula()
		{
			if (ImportPropertyInfo == null)
			{
				return;
			}

			using (var eec = _expressionEditorFactory.CreateExpressionEditorControl(_typeContext, false, false))
			{
				// The editor expects an expression that returns the property's own entity type.
				eec.ReturnType = ExpressionType.EntityType(ImportPropertyInfo.Type);
				eec.SetExpression(ImportPropertyInfo.Formula);
				if (eec.ShowDialog(Resources.Import_Formula) ==
				    Dalritor.Core.Components.DalritorDialogResult.Cancel)
				{
					return;
				}
				// The formula is written and DisplayFormula refreshed only after the dialog is
				// confirmed.
				ImportPropertyInfo.Formula = eec.GetExpression();
				OnPropertyChanged(nameof(DisplayFormula));
			}
		}

		private void EditUniqueFormula()
		{
			if (ImportPropertyInfo == null)
			{
				return;
			}

			using (var eec = _expressionEditorFactory.CreateExpressionEditorControl(_typeContext, false, false))
			{
				// A unique formula must return a string type from the type context's model, so
				// _typeContext must not be null here.
				eec.ReturnType = ExpressionType.GetStringType(_typeContext.Model);
				eec.SetExpression(ImportPropertyInfo.UniqueFormula);
				if (eec.ShowDialog(Resources.Import_UniqueFormula) ==
				    Dalritor.Core.Components.DalritorDialogResult.Cancel)
				{
					return;
				}
				ImportPropertyInfo.UniqueFormula = eec.GetExpression();
				OnPropertyChanged(nameof(DisplayUniqueFormula));
			}
		}

		/// <summary>
		/// Returns Name, so a text rendering of this object shows the display name.
		/// </summary>
		public override string ToString()
		{
			return Name;
		}
	}
}
