/*
 * Delegate for filter-change notifications; it takes a FilterChangedEventArgs and returns nothing.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.Controls
{
	public delegate void FilterChangedEventHandler(FilterChangedEventArgs args);
}
