/*
 * Refreshable control that also reports, through FilterChanged, whether its filter has changed.
 */
using Dalritor.Core.Common;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.DataStruct.Interfaces
{
	public interface IRefreshableDataSourceControl : IRefreshableControl
	{
		bool FilterChanged { get; }
	}
}
