/*
 * Design-time editor that lets a property pick a folder, setting up the folder browser with a
 * localized prompt, the desktop as its start and the BrowseForEverything style.
 */
using System.Windows.Forms.Design;
using Dalritor.Common.Resource.Properties;

namespace Dalritor.Core.Common.UI.Editors
{
    public class DirectoryEditor : FolderNameEditor
    {
        protected override void InitializeDialog(FolderBrowser folderBrowser)
        {
            folderBrowser.Description = Resources.DirectoryEditor_Description;
            folderBrowser.StartLocation = FolderBrowserFolder.Desktop;
            folderBrowser.Style = FolderBrowserStyles.BrowseForEverything;
        }
    }
}
