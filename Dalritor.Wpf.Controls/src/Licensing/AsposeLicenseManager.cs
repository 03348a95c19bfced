namespace Dalritor.Wpf.Controls.Licensing
{
    using Aspose.Cells;
    using Aspose.Words;

    /// <summary>
    /// Статический класс, позволяющий устанавливать и проверять статус лицензии библиотеки Aspose.
    /// </summary>
    public static class AsposeLicenseManager
    {
        /// <summary>
        /// Устанавливает лицензию библиотеки Aspose.
        /// </summary>
        public static void SetLicense()
        {
            // Both libraries read the same license file name; it is resolved the way each library
            // looks up license files.
            var cellsLicense = new Aspose.Cells.License();
            var wordsLicense = new Aspose.Words.License();

            cellsLicense.SetLicense("Aspose.Total.lic");
            wordsLicense.SetLicense("Aspose.Total.lic");
        }
    }   
}
