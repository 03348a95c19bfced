/*
 * Adds a bindable file name and a browse command to file-based import sources. The file dialog's
 * filter is looked up from Utils.FileFilters using the subclass's DataFormatType.
 */
using Dalritor.Core.DataStruct;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.ImportExport.Wpf
{
    internal abstract class ImportSourceFileDataProviderViewModel : ImportSourceDataProviderViewModelBase
    {
        protected ImportSourceFileDataProviderViewModel()
        {
            EditFileNameCommand = new RelayCommand(EditFileName);
        }

		private string _fileName;

		public string FileName
		{
			get { return _fileName; }
			set { SetPropertyValue(ref _fileName, value, nameof(FileName)); }
		}

		public string FileFilter => Utils.FileFilters[DataFormatType];

		public RelayCommand EditFileNameCommand { get; }

        private void EditFileName()
		{
			// The dialog opens at the current file name, allows one file only, and requires that
			// the file exists.
			var fileDialog = new Microsoft.Win32.OpenFileDialog
			{
				FileName = FileName,
				Filter = FileFilter,
				Multiselect = false,
				CheckFileExists = true
			};
			// ShowDialog returns a nullable bool; both false and null leave FileName unchanged.
			if (fileDialog.ShowDialog() != true)
				return;

			FileName = fileDialog.FileName;
		}
		
    }
}
