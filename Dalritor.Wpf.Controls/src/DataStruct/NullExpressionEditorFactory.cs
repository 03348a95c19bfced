/*
 * An IExpressionEditorFactory that produces nothing. Each Create method returns null, and
 * ShowFilterEditor returns false while echoing the old filter. Code that receives this factory
 * must cope with null controls.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.DataStruct.Expressions;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public class NullExpressionEditorFactory : IExpressionEditorFactory
	{
		public IExpressionEditorControl CreateFilterEditorControl(EntityTypeContext entityTypes,
			bool allowDirectReferences = false)
		{
			return null;
		}

		public IExpressionEditorControl CreateExpressionEditorControl(EntityTypeContext entityTypes, bool isState = false,
			bool allowReportParameters = false, System.Func<System.Type, bool> standardFunctionsFilter = null)
		{
			return null;
		}

		public IExpressionEditorControl CreateExpressionEditorControl(EntityType entityType, bool isState = false)
		{
			return null;
		}

		public IExpressionEditorControl CreateLinkFilterEditorControl(EntityTypeContext entityTypes)
		{
			return null;
		}

		public IExpressionEditorControl CreateBaseFilterEditorControl(EntityType entityType,
			bool allowDirectReferences = false)
		{
			return null;
		}

		/// <summary>
		/// Copies oldFilter to the out parameter and reports false, the same outcome the real
		/// factory gives when its dialog is cancelled.
		/// </summary>
		public bool ShowFilterEditor(EntityType entityType, string oldFilter, out string newFilter, string caption = null)
		{
			newFilter = oldFilter;
			return false;
		}

		public IStringExpressionEditorControl CreateStringExpressionEditorControl(
			Dalritor.Core.DataStruct.EntityType entityType)
		{
			return null;
		}
	}
}
