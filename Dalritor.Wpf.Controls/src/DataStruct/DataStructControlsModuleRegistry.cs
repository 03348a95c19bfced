/*
 * Registers DataStructControlsModule with StructureMap as one more IModule implementation.
 */
using Dalritor.Core.Module;
using StructureMap;

namespace Dalritor.Wpf.Controls.DataStruct
{
	public class DataStructControlsModuleRegistry : Registry
	{
		public DataStructControlsModuleRegistry()
		{
			For<IModule>().Add<DataStructControlsModule>();
		}
	}
}
