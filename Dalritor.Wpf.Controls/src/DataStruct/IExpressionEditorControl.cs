/*
 * Editor control for an Expression over an EntityTypeContext. The expression can be set as an
 * object or as a string and read back through GetExpression or ExpressionString. It is edited in a
 * dialog that returns a DalritorDialogResult, and the control is IDisposable.
 */
using System;
using Dalritor.Core.Components;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.Editors.Expressions;
using Dalritor.Core.DataStruct.EntityFilter;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public interface IExpressionEditorControl : IDisposable
	{
		EntityTypeContext EntityTypes { get; }
		IRuntimePropertyInfo PropertyInfo { get; set; }
		/// <summary>
		/// ReturnType has a setter but no getter, so it can only be written.
		/// </summary>
		ExpressionType ReturnType { set; }

		bool AllowEditArrayConstant { get; set; }

		bool IsDefaultValueExpression { get; set; }

		bool IsPropertiesHidden { get; set; }

		Expression GetExpression();
		void SetExpression(Expression value);
		void SetExpression(string value);
		string ExpressionString { get; }
		DalritorDialogResult ShowDialog(string caption = null);
	}
}
