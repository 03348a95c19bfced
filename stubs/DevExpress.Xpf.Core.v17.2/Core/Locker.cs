// Stand-in for DevExpress 17.2 WPF (DevExpress.Xpf.Core.v17.2): DevExpress.Xpf.Core.Locker. It draws nothing of its own;
// only the members that the parts call are here.

namespace DevExpress.Xpf.Core
{
    /// <summary>A lock that code takes while it changes something, so that the change does not start itself again.</summary>
    public class Locker
    {
        private int _lockCount;

        public bool IsLocked
        {
            get { return _lockCount > 0; }
        }

        public void Lock()
        {
            _lockCount++;
        }

        public void Unlock()
        {
            if (_lockCount > 0)
            {
                _lockCount--;
            }
        }
    }
}
