using Dalritor.Core.Common.Collections;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A ribbon page, one per command page; pages with the same name are one page.
    /// </summary>
    public class PageModel : ViewModelBase
    {
        public PageModel()
        {
            Groups = new ObservableList<PageGroupModel>();
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public int? OrderNum { get; set; }

        public ObservableList<PageGroupModel> Groups { get; }

        public void Clear()
        {
            foreach (var group in Groups)
                group.Clear();

            Groups.Clear();
        }

        /// <summary>
        /// Groups are kept and only the commands of the given module are removed.
        /// </summary>
        public void Clear(string moduleName)
        {
            foreach (var group in Groups)
                group.Clear(moduleName);
        }

        public void Order()
        {
            Groups.Sort(group => group.OrderNum);

            foreach (var group in Groups)
                group.Order();
        }

        public override bool Equals(object obj)
        {
            return obj is PageModel other && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }
}
