namespace Dalritor.Wpf.Controls.ImportExport.DataProviders
{
    /// <summary>
    /// Data provider that reads its data from a file.
    /// </summary>
    internal abstract class BaseFileDataProvider : BaseDataProvider
    {
        protected BaseFileDataProvider(string fileName)
        {
            FileName = fileName;
        }

        public string FileName { get; }

        public override void CheckImportParameters()
        {
            Utils.CheckFileForImport(FileName);
        }

        public override void CheckExportParameters(bool optionsEditor)
        {
            // The options editor sets up an export before its file is chosen.
            if (!optionsEditor)
                Utils.CheckFileForExport(FileName);
        }
    }
}
