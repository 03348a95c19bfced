/*
 * Declares a single operation that shows the log for an EntityType.
 */
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.CommandFactories
{
	public interface IEntityTypeCommandFactory
	{
		void ShowEntityTypeLog(EntityType entityType);
	}
}
