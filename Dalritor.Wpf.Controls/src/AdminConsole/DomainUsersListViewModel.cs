/*
 * Holds the rows of a domain-user picker list and turns the rows whose IsSelected flag is set into
 * the UserInfo objects they wrap.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Dalritor.Core.Security;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.AdminConsole
{
    public class DomainUsersListViewModel : ViewModelBase
    {
        public ObservableCollection<UserInfoViewModel> Source { get; set; }

        public IEnumerable<UserInfo> GetSelected()
        {
            return Source.Where(item => item.IsSelected).Select(item => item.User);
        }
    }
}
