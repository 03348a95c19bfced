/*
 * Wraps a SysUser for display, exposing its ToString text as DisplayName and its UserName as Name.
 */
using Dalritor.Core.DataStruct.StandardEntities;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.TypeEditors.TriggersEditor
{
    public class SysUserViewModel : ViewModelBase
    {
        private readonly SysUser _user;

        public SysUserViewModel(SysUser user)
        {
            _user = user;
        }

        public string DisplayName
        {
            get { return _user.ToString(); }
        }

        public string Name
        {
            get { return _user.UserName; }
        }
    }
}
