using System.Collections.Generic;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.ExpressionToPropertyMap
{
	/// <summary>
	/// The formulas that give the values of the properties of an entity or the parameters of a
	/// report, edited in an ExpressionToPropertyMapControl.
	/// </summary>
	public class ExpressionToPropertyMapViewModel : ViewModelBase
	{
		private readonly IExpressionEditorFactory _expressionEditorFactory;

		public ExpressionToPropertyMapViewModel(List<ExpressionToPropertyViewModel> properties, IExpressionEditorFactory expressionEditorFactory)
		{
			Properties = properties;
			_expressionEditorFactory = expressionEditorFactory;
			EditResultCommand = new RelayCommand(parameter => EditResult(parameter as ExpressionToPropertyViewModel));
		}

		public List<ExpressionToPropertyViewModel> Properties { get; }

		/// <summary>
		/// Opens the expression editor for the formula of the entry given as the parameter.
		/// </summary>
		public RelayCommand EditResultCommand { get; }

		private void EditResult(ExpressionToPropertyViewModel property)
		{
			if (property == null)
				return;

			using (var editorControl = _expressionEditorFactory.CreateExpressionEditorControl(new EntityTypeContext(property.SourceType)))
			{
				editorControl.ReturnType = property.ResultType;
				editorControl.SetExpression(property.Result ?? string.Empty);
				if (editorControl.ShowDialog(property.DisplayName) == DalritorDialogResult.Cancel)
					return;
				property.Result = editorControl.ExpressionString;
			}
		}

		public override string ToString()
		{
			return string.Join("; ", Properties.FindAll(it => !string.IsNullOrEmpty(it.Result)).ConvertAll(it => it.DisplayName));
		}
	}
}
