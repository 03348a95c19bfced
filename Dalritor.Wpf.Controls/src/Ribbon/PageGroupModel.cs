using Dalritor.Core.Common.Collections;
using Dalritor.Core.Extensions;
using Dalritor.Wpf.Controls.Core;

namespace Dalritor.Wpf.Controls.Ribbon
{
    /// <summary>
    /// A group of a ribbon page, one per command category; groups with the same name are one
    /// group.
    /// </summary>
    public class PageGroupModel : ViewModelBase
    {
        public PageGroupModel()
        {
            Commands = new ObservableList<RibbonBarItemViewModel>();
        }

        public string Name { get; set; }

        public string Caption { get; set; }

        public int? OrderNum { get; set; }

        public ObservableList<RibbonBarItemViewModel> Commands { get; }

        public void Clear()
        {
            Commands.Clear();
        }

        /// <summary>
        /// Removes the commands of the given owner (module).
        /// </summary>
        public void Clear(string owner)
        {
            Commands.RemoveWhere(item => item.AppCommand.Owner == owner);
        }

        public void Order()
        {
            Commands.Sort(item => item.AppCommand.Place.Order ?? 0);
        }

        public override bool Equals(object obj)
        {
            return obj is PageGroupModel other && other.Name == Name;
        }

        public override int GetHashCode()
        {
            return Name?.GetHashCode() ?? 0;
        }
    }
}
