/*
 * Backs the import source dialog. It offers a fixed list of four source options, starting with the
 * first one, and exposes visibility flags that show the settings groups matching the current
 * option. EndDialog builds a provider from the current option, checks its parameters and loads the
 * data. It returns the message of an ImportExportException, or null once DataProvider and
 * SourceDataSet are set.
 */
using System.Data;
using System.Linq;
using System.Windows;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Collections;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.ImportExport.DataProviders;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
	internal class ImportSourceViewModel : ViewModelBase
	{
		public ImportSourceViewModel(IConfigurationService configurationService)
		{
			DataTypes = new ObservableList<ImportSourceDataProviderViewModelBase>
			{
				new ImportSourceXlsDataProviderViewModel(),
				new ImportSourceTextDataProviderViewModel(),
				new ImportSourceXmlDataProviderViewModel(),
				new ImportSourceSqlDataProviderViewModel(configurationService),
			};
			CurrentDataType = DataTypes.First();
		}

		public ObservableList<ImportSourceDataProviderViewModelBase> DataTypes { get; }

		private ImportSourceDataProviderViewModelBase _currentDataType;

        public ImportSourceDataProviderViewModelBase CurrentDataType
		{
			get { return _currentDataType; }
			set
			{
				// The three visibility properties are derived from the current option, so they are
				// notified together with it.
				SetPropertyValue(ref _currentDataType, value, nameof(CurrentDataType), nameof(FileGroupVisibility),
					nameof(TextGroupVisibility), nameof(SqlGroupVisibility));
			}
		}

		/// <summary>
		/// The text option derives from the file option, so choosing it shows both the file group
		/// and the text group.
		/// </summary>
		public Visibility FileGroupVisibility => CurrentDataType is ImportSourceFileDataProviderViewModel
			? Visibility.Visible
			: Visibility.Collapsed;

		public Visibility TextGroupVisibility => CurrentDataType is ImportSourceTextDataProviderViewModel
			? Visibility.Visible
			: Visibility.Collapsed;

		public Visibility SqlGroupVisibility => CurrentDataType is ImportSourceSqlDataProviderViewModel
			? Visibility.Visible
			: Visibility.Collapsed;

		public string EndDialog()
		{
            try
			{
                // Both values are cleared first so that a failure leaves no stale results from an
                // earlier attempt. If only LoadData fails, DataProvider stays set while
                // SourceDataSet stays null.
                DataProvider = null;
                SourceDataSet = null;
				
                DataProvider = CurrentDataType.GetDataProvider();
                DataProvider.CheckImportParameters();

                SourceDataSet = DataProvider.LoadData();
			}
			catch (ImportExportException ex)
			{
				return ex.Message;
			}
			return null;
		}

		public BaseDataProvider DataProvider { get; private set; }

		public DataFormatType DataFormatType => CurrentDataType.DataFormatType;

		public DataSet SourceDataSet { get; private set; }
	}
}
