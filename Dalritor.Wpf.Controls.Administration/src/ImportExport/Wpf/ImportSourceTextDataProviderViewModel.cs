/*
 * Import source option for delimited text files, which turns the user's separator choice into the
 * actual character passed to TextDataProvider.
 */
extern alias common;

using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.ImportExport.DataProviders;
using Dalritor.Wpf.Controls.Properties;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportSourceTextDataProviderViewModel : ImportSourceFileDataProviderViewModel
	{
		public override string ProviderName => common::Dalritor.Common.Resource.Properties.Resources.ModelName_Import_Text;

		public override DataFormatType DataFormatType => DataFormatType.Text;

		public override BaseDataProvider GetDataProvider()
		{
			// The separator is compared with the localized labels for space and tab: the tab label
			// becomes "\t", and any other value such as ";" is passed as typed.
			return new TextDataProvider(FileName, true,
				Separator == Resources.Import_Space ? " " 
					: Separator == Resources.Import_Tab ? "\t" 
					: Separator,
				null, 0);
		}

		private string _separator;

		public string Separator
		{
			get { return _separator; }
			set { SetPropertyValue(ref _separator, value, nameof(Separator)); }
		}
	}
}
