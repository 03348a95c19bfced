/*
 * Disposable dialog for editing an expression kept as a plain string, with an optional caption.
 */
using System;
using Dalritor.Core.Components;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public interface IStringExpressionEditorControl : IDisposable
	{
		DalritorDialogResult ShowDialog(string caption = null);
		string ExpressionString { get; set; }
	}
}
