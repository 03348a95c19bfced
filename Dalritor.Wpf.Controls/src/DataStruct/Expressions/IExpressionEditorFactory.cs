/*
 * Creates IExpressionEditorControl instances for filters, link filters, base filters and general
 * expressions, working over an EntityTypeContext or a single EntityType. It also creates a string
 * expression editor and shows a filter editor dialog.
 */
using System;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.DataStruct.Expressions
{
	public interface IExpressionEditorFactory
	{
		IExpressionEditorControl CreateFilterEditorControl(EntityTypeContext entityTypes, bool allowDirectReferences = false);

		/// <summary>
		/// standardFunctionsFilter is a predicate over Type, and isState and allowReportParameters
		/// default to false. The returned control implements IDisposable, so the caller disposes it
		/// when done.
		/// </summary>
		IExpressionEditorControl CreateExpressionEditorControl(EntityTypeContext entityTypes, bool isState = false, bool allowReportParameters = false, Func<Type, bool> standardFunctionsFilter = null);
		IExpressionEditorControl CreateExpressionEditorControl(EntityType entityType, bool isState = false);
		IExpressionEditorControl CreateLinkFilterEditorControl(EntityTypeContext entityTypes);
		IExpressionEditorControl CreateBaseFilterEditorControl(EntityType entityType, bool allowDirectReferences = false);
		/// <summary>
		/// Returns a bool and gives the edited filter text back through newFilter, starting from
		/// oldFilter.
		/// </summary>
		bool ShowFilterEditor(EntityType entityType, string oldFilter, out string newFilter, string caption = null);
		IStringExpressionEditorControl CreateStringExpressionEditorControl(EntityType entityType);
	}
}
