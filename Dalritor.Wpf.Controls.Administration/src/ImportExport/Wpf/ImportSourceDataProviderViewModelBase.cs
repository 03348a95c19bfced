/*
 * Base class for each import source option: a name, which ToString also returns, a data format,
 * and a factory that builds a data provider from the option's current settings.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;
using Dalritor.Wpf.Controls.ImportExport.DataProviders;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal abstract class ImportSourceDataProviderViewModelBase : ViewModelBase
	{
		public abstract string ProviderName { get; }

		public override string ToString()
		{
			return ProviderName;
		}

		public abstract DataFormatType DataFormatType { get; }
		public abstract BaseDataProvider GetDataProvider();
    }
}
