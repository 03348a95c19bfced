using Dalritor.Toir.Entities.ToirObjectStructure;
using Dalritor.Wpf.Controls.Data;

namespace Dalritor.Toir.Controls.InteractivePlans.BaseRealToirObjectsSelect
{
    /// <summary>
    /// Selection item for an aircraft or an aggregate on the objects step of the plan wizard.
    /// </summary>
    public class BaseRealToirObjectViewModel<T> : ItemViewModel<T> where T : BaseRealToirObject
    {
        public BaseRealToirObjectViewModel(T toirObject) : base(toirObject)
        {
        }

        /// <summary>
        /// Wraps the same object in a view model typed to the base class, so aircraft and
        /// aggregates can share the included list.
        /// </summary>
        public BaseRealToirObjectViewModel<BaseRealToirObject> DownCast()
        {
            return new BaseRealToirObjectViewModel<BaseRealToirObject>(Item);
        }
    }
}
