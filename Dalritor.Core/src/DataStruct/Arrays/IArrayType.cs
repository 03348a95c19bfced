using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.Arrays
{
    /// <summary>
    /// Typed array of entities held by an owner property; it tracks changes and can be reverted,
    /// edited and loaded lazily.
    /// </summary>
    public interface IArrayType<out T>
        : IEnumerable<T>,
          IEnumerable,
          IRevertibleChangeTracking,
          IChangeTracking,
          IEditableObject,
          ILoadableObject,
          IValueInDbProvider where T : class, IEntity
    {
        IEntity Owner { get; }

        /// <summary>
        /// Количество элементов в массиве
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Тип сущностей, хранящихся в массиве
        /// </summary>
        EntityType EntityType { get; }
        /// <summary>
        /// Together with Owner this names the slot the array fills, which the change tracking and
        /// database value rely on.
        /// </summary>
        IRuntimePropertyInfo OwnerProperty { get; }
        T Get(int index);
        /// <summary>
        /// Set takes IEntity rather than T because the interface is covariant in T, and T may
        /// appear only in outputs.
        /// </summary>
        void Set(int index, IEntity item);
        T this[int index] { get; }

        /// <summary>
        /// Получить заголовок для массива
        /// 1 элемент - внутр представл 1 элемента
        /// 2 и более элемента - (количество элементов) внутр представл 1 элемента; внутр представл 2 элемента; ... 
        /// </summary>
        string GetArrayCaption();

        /// <summary>
        /// ToSystemString and FromSystemString form a round trip; FromSystemString needs an entity
        /// manager to resolve the stored references back to entities.
        /// </summary>
        string ToSystemString();
        void FromSystemString(string s, IEntityManager entityManager);

        bool Contains(IEntity entity);
        void Add(IEntity entity);
        IEnumerable<object> GetValues();
        void Clear();
        bool Remove(IEntity entity);
        void AddRange(IEnumerable<IEntity> collection);
        T[] ToArray();
        void CopyTo(IEntity[] array, int arrayIndex);
        int IndexOf(IEntity item);
        void Insert(int index, IEntity item);
        void RemoveAt(int index);
        void RemoveMany(IEntity[] entitiesToDelete);
        /// <summary>
        /// Each tuple pairs an entity with a change marker since the last accepted state.
        /// </summary>
        List<System.Tuple<IEntity, string>> GetArrayChanges();
    }
}
