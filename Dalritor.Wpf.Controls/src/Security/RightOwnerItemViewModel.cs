/*
 * Holds one rights owner shown in the editor, with its identifier, group, name, optional icon and
 * security entries. HasAssignedSecurityInfo is computed, false for null or empty entries, so
 * NotifyPropertyChanged lets callers raise its change event.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using Dalritor.Core.Common;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Security
{
    public class RightOwnerItemViewModel : ViewModelBase
    {
        public IUniqueIdentifier Uid { get; set; }

        public string Group { get; set; }

        public string Name { get; set; }

        [CanBeNull] public ImageSource Icon { get; set; }

        public bool HasAssignedSecurityInfo => SecurityInfos?.Any(security => security.IsAssignedToSelectedObject) == true;

        public IEnumerable<ObjectSecurityInfo> SecurityInfos { get; set; }

        public void NotifyPropertyChanged(string propertyName)
        {
            OnPropertyChanged(propertyName);
        }
    }
}
