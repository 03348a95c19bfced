/*
 * Wraps an item for display and computes its text on each read of Name, which ToString also
 * returns.
 */
using System;
using Dalritor.Core.DataStruct;

namespace Dalritor.Wpf.Controls.Data
{
    /// <summary>
    /// 通用的列表项视图模型,主要用于包装 <see cref="IEntity"/>
    /// 用于用户界面的数据绑定模型
    /// </summary>
    /// <typeparam name="T">视图展示的实体类型</typeparam>
    public class ItemViewModel<T>
    {
        private readonly Func<T, string> _nameSelector;
        private readonly T _item;
        private readonly IEntity _entity;

        public ItemViewModel(T item)
        {
            _item = item;
            // Null when the item does not implement IEntity; Name then falls back to the item's
            // ToString.
            _entity = item as IEntity;
        }

        public ItemViewModel(T item, Func<T, string> nameSelector) : this(item)
        {
            _nameSelector = nameSelector;
        }

        public string Name
        {
            get
            {
                // Name order: empty text for a null item, else the selector if one was given, else
                // the entity presentation string, else the item's own ToString.
                if (_item == null)
                {
                    return "";
                }

                if (_nameSelector == null)
                {
                    return _entity != null ? _entity.GetPresentationString() : _item.ToString();
                }

                return _nameSelector(_item);
            }
        }

        public T Item => _item;

        public override string ToString()
        {
            return Name;
        }
    }
}
