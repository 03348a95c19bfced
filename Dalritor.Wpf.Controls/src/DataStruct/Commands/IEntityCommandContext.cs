/*
 * Carries the options that steer an entity command: showing a dialog, saving, validating,
 * refreshing or reverting, a hook run before saving, and the parent control to refresh. It also
 * holds a custom editor form name, a title and an icon, the FormDataType, an Expression, and
 * whether a failed expression warns the user.
 */
using System;
using System.Windows.Media;
using Dalritor.Core.Common.Commands.Interfaces;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Wpf.Controls.DataStruct.Interfaces;

namespace Dalritor.Wpf.Controls.DataStruct.Commands
{
	public interface IEntityCommandContext
	{
		bool ShowDialog { get; set; }
		bool NeedSave { get; set; }
		/// <summary>
		/// OnBeforeSave is a Func&lt;bool&gt;, so the hook hands a bool result back to whoever runs
		/// it.
		/// </summary>
		Func<bool> OnBeforeSave { get; set; }
		bool NeedRefresh { get; set; }
		bool NeedValidate { get; set; }
		IRefreshableControl ParentRefreshableControl { get; set; }
		string CustomEditorForm { get; set; }
		bool IsEntityMenuVisible { get; set; }
		ICommandProvider CommandProvider { get; set; }
		bool LogRecentAction { get; set; }
		string CustomTitle { get; set; }
		ImageSource CustomIcon { get; set; }
		FormDataType FormDataType { get; set; }
		bool NeedRevert { get; set; }
		Expression Expression { get; set; }
		/// <summary>
		/// Нужно ли нотифицировать пользователя об нереализованности или не сработавшему выражению
		/// </summary>
		bool WarningOnExpressionFailed { get; set; }
	}
}
