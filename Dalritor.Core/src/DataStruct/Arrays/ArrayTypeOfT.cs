/*
 * Holds the element list of an entity's array-valued property and tracks edits and changes against
 * what was loaded. Three lists work together. Entities is the committed state. EditingEntities is
 * a working copy created by BeginEdit, then written back by EndEdit or dropped by CancelEdit.
 * InitialEntities is the snapshot taken by EndLoad or AcceptChanges, which IsChanged and
 * GetArrayChanges compare against. Every read and write goes through CurrentEntities, which
 * triggers a one-time load through the root owner on first access. While Loading is set, edit
 * calls return at once, so a loader's additions land directly in Entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using Dalritor.Common.Resource.Properties;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.DataStruct.CustomModel;
using Dalritor.Core.DataStruct.EntityFilter;
using Dalritor.Core.DataStruct.EntityFilter.Expressions.CommonExpressions;
using Dalritor.Core.DataStruct.Exceptions;
using Dalritor.Core.DataStruct.Helpers;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Reflection;
using Dalritor.Core.Extensions;

namespace Dalritor.Core.DataStruct.Arrays
{
    /// <summary>
    /// Тип-Массив
    /// </summary>
    public class ArrayType<T>: IArrayType<T>, ILoadableObject, IValueInDbProvider
		where T : class, IEntity
	{
	    /// <summary>
		/// Сохраненный список объектов массива
		/// </summary>
		protected readonly List<T> Entities = new List<T>();

        /// <summary>
        /// Редактируюмые объекты модели - изменяются для редтирования данных в рантайм форме
        /// </summary>
        protected List<T> EditingEntities;

		/// <summary>
		/// Полный список объектов массива из БД - для определения изменени элементов массива
		/// </summary>
		protected readonly List<T> InitialEntities = new List<T>();

        /// <summary>
        /// Признак того, что являются ли элементы массива уникальными
        /// </summary>
	    protected readonly bool UniqueItemsOnly;

        /// <summary>
        /// Признак того, что объект в данный момент загружается
        /// </summary>
        protected bool Loading;

        /// <summary>
        /// Признак того, что объект был загружен из БД
        /// </summary>
        protected bool IsLoaded;
	    /// <summary>
	    /// Default used by ToString and GetArrayCaption unless the owner property configures a
	    /// non-empty separator.
	    /// </summary>
	    private readonly string _itemSeparator = "; ";

        /// <summary>
        /// Owner is stored before the check, but a null ownerProperty still aborts construction
        /// with a ModelException.
        /// </summary>
        protected ArrayType(IRuntimePropertyInfo ownerProperty, IEntity owner)
	    {
	        Owner = owner;
            OwnerProperty = ownerProperty;

            if (OwnerProperty == null)
                throw new ModelException(Resources.ModelEntity_NeedArrayEntityType);

            EntityType = MetaPropertyHelper.GetDataType(ownerProperty);
	        UniqueItemsOnly = ArrayMetaProperty.GetUniqueItemsOnly(ownerProperty);
	        var itemSeparator = ArrayMetaProperty.GetArrayItemSeparator(ownerProperty);
	        if (!string.IsNullOrEmpty(itemSeparator))
            {
	            _itemSeparator = itemSeparator;
	        }
        }

        /// <summary>
        /// With no owner, the first access to CurrentEntities throws ArgumentException unless
        /// IsLoaded or Loading is already set. Arrays built this way therefore need BeginLoad and
        /// EndLoad before use.
        /// </summary>
        protected ArrayType(EntityType entityType)
        {
            EntityType = entityType;
        }

        /// <summary>
        /// Возвращает список объектов, в которых находятся данные массива в данный мемомент, и грузит его при необходимости
        /// </summary>
        protected virtual List<T> CurrentEntities
        {
            get
            {
                if (!IsLoaded && !Loading)
                {
	                if (Owner == null)
		                throw new ArgumentException(Resources.ModelEntity_NeedArrayEntityType);

					// IsLoaded is set before RefreshArray runs, so any access made during the
					// refresh reads the lists directly instead of starting another load.
					IsLoaded = true;

                    if (OwnerProperty != null)
                    {
						// Найти корневого владельца и загрузить массив с учетом пути до текущего Entity
	                    IEntity loadOwner = Owner;
	                    string loadProperty = OwnerProperty.Name;
						// Walks up through embedded owners, prefixing each owner property name, so
						// the load starts from the root entity. For example, an array property
						// Items on an embedded entity held in property Address of a root gives the
						// path "Address.Items", and RefreshArray is called on the root.
						while (((loadOwner as IEmbeddedEntity)?.Owner) != null)
	                    {
		                    if ((loadOwner as IEmbeddedEntity).OwnerProperty != null)
			                    loadProperty = (loadOwner as IEmbeddedEntity).OwnerProperty.Name + "." + loadProperty;
		                    loadOwner = (loadOwner as IEmbeddedEntity).Owner;
	                    }

						loadOwner.RefreshArray(this, loadProperty);
					}
                }

                // During an edit the working copy is visible; otherwise the committed list is.
                return EditingEntities ?? Entities;
            }
        }
        
        /// <summary>
		/// Кол-во объктов в масиве
		/// </summary>
        public Int32 Count
        {
            get
            {
                return CurrentEntities.Count;
            }
        }

        public T this[Int32 index]
        {
            get
            {
                return Get(index);
            }
            set
            {
                Set(index, value);
            }
        }

        public T Get(Int32 index)
        {
            // An index outside 0..Count-1 throws ArgumentException.
            if (!CheckIfOutOfBound(index))
                throw new ArgumentException();

            return CurrentEntities[index];
        }

        /// <summary>
        /// A null item removes the element at index, shrinking the array, instead of storing null.
        /// A non-T item throws InvalidOperationException, and an out-of-range index throws
        /// ArgumentException. Each accepted call starts an edit first.
        /// </summary>
        public virtual void Set(Int32 index, IEntity item)
        {
            if (CheckIfOutOfBound(index))
            {
                if (item == null || item is T)
                {
                    BeginEdit();

                    if (item != null)
                        CurrentEntities[index] = item as T;
                    else
                        CurrentEntities.RemoveAt(index);

                    return;
                }

                throw new InvalidOperationException();
            }

            throw new ArgumentException();
        }

	    public EntityType EntityType { get; }

	    public IRuntimePropertyInfo OwnerProperty { get; }

        public IEntity Owner { get; }

        public IEnumerator<T> GetEnumerator()
        {
            return CurrentEntities.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }


        void IChangeTracking.AcceptChanges()
        {
            // EndEdit runs first, so the snapshot includes pending edits.
            EndEdit();
            InitialEntities.Clear();
            InitialEntities.CopyFrom(Entities);
        }

        public bool IsChanged
        {
            get
            {
                // Order is ignored, and Intersect collapses duplicates. Current [B, A] against
                // initial [A, B] counts as unchanged. Current [A, A] against [A, B] has matching
                // counts but an intersection of 1, so it counts as changed.
                return
                !(CurrentEntities.Count == InitialEntities.Count
                && CurrentEntities.Intersect(InitialEntities).Count() == InitialEntities.Count);
            }
        }

        public void RejectChanges()
        {
            // Pending edits are dropped, and the committed list is refilled from the snapshot.
            CancelEdit();
            Entities.Clear();
            Entities.CopyFrom(InitialEntities);
        }

        /// <summary>
        /// Строковое представление объекта.
        /// </summary>
        public override string ToString()
        {
            return ArrayTypeConverter.ToString(this, _itemSeparator);
        }

        public string GetArrayCaption()
        {
            return ArrayTypeConverter.ToString(this, _itemSeparator);
        }

        /// <summary>
        /// UIDs are concatenated with no separator, and null items are skipped.
        /// </summary>
        public string ToSystemString()
        {
            var result = new StringBuilder();
            
            foreach (var item in this)
            {
                if (item != null)
                {
                    result.Append(item.UID);
                }
            }

            return result.ToString();
        }

        /// <summary>
        /// Matches entities by UID across EntityType and its child types. Each result goes through
        /// Add, so existing content is kept, an edit is started, and UniqueItemsOnly is respected.
        /// </summary>
        public void FromSystemString(string s, IEntityManager entityManager)
        {
            var constantExpressions = s.GetArrayElements().Select(Expression.Constant).Cast<ConstantExpression>();
            var filter = Expression.In(Expression.EntityProperty("UID"), constantExpressions.ToArray());
            var entites = entityManager.GetEntities(EntityType, filter, EntityType.GetChildTypesAndSelf());
            foreach (var item in entites)
                Add(item);
        }

        public virtual List<Tuple<IEntity, string>> GetArrayChanges()
        {
            // Except is set-based, so an entity added twice is reported once as "Add". Removed
            // items are those in the snapshot that are no longer present.
            var addedItems = CurrentEntities.Except(InitialEntities);
            var removedItems = InitialEntities.Except(CurrentEntities);

            var result = addedItems.Select(addedEntity => new Tuple<IEntity, string>(addedEntity, "Add")).ToList();
            foreach (var removedItem in removedItems)
                result.AddDistinct(new Tuple<IEntity, string>(removedItem, "Remove"));

            return result;
        }

        public bool Contains(IEntity entity)
        {
            // A non-T entity becomes null, so the check then looks for a null element.
            var entityAsT = entity as T;

            return CurrentEntities.Contains(entityAsT);
        }

        public virtual void Add(IEntity entity)
        {
            // BeginEdit runs before the type check, so a non-T entity starts an edit but is
            // otherwise silently ignored.
            BeginEdit();

            var entityAsT = entity as T;

            if (entityAsT == null)
                return;

            if (UniqueItemsOnly)
                CurrentEntities.AddDistinct(entityAsT);
            else
                CurrentEntities.Add(entityAsT);
        }

        public IEnumerable<object> GetValues()
        {
            return this;
        }

        public void Clear()
        {
            BeginEdit();

            CurrentEntities.Clear();
        }

        public bool Remove(IEntity entity)
        {
            BeginEdit();

            // The cast throws InvalidCastException for a non-T entity. List.Remove deletes only
            // the first equal element.
            var entityAsT = (T)entity;
            return CurrentEntities.Remove(entityAsT);
        }

        /// <summary>
        /// Указывает, что будет добавлена группа объектов
        /// </summary>
        public virtual void AddRange(IEnumerable<IEntity> collection)
        {
            // Non-T items are silently dropped before the edit starts.
            var asEnumerable = collection.OfType<T>().ToList();

            BeginEdit();

            if (UniqueItemsOnly)
                CurrentEntities.AddRangeDistinct(asEnumerable);
            else
                CurrentEntities.AddRange(asEnumerable);
        }

        /// <summary>
        /// Конвертирует массив объектов в массив
        /// </summary>
        public T[] ToArray()
        {
            return CurrentEntities.ToArray();
        }

        public override int GetHashCode()
        {
            // Combines the hash of the Entities list instance, not its contents, with the hash of
            // EntityType. List<T> uses reference hashing, so adding or removing items does not
            // change the value.
            return (Entities?.GetHashCode() * 397 ?? 0) ^ (EntityType?.GetHashCode() ?? 0);
        }

        #region IValueInDbProvider Members

        public object GetValueForDb()
        {
            // The array itself is handed to the database layer.
            return this;
        }

        #endregion

        #region IEditableObject Members

        /// <summary>
        /// The first call after a commit or cancel fully loads the owner, opens the owner's edit,
        /// and copies Entities into the working list. Further calls do nothing until EndEdit or
        /// CancelEdit.
        /// </summary>
        public void BeginEdit()
        {
            if (Loading)
                return;

            if (EditingEntities == null)
            {
                Owner?.LoadIfNotFullLoaded();
                Owner?.BeginEdit();
                EditingEntities = new List<T>(Entities);
            }
        }

        public void EndEdit()
        {
            if (Loading)
                return;

            // Without a prior BeginEdit there is no working list, and nothing changes.
            if (EditingEntities != null)
            {
                Entities.CopyFrom(EditingEntities);
                EditingEntities = null;
            }
        }

        public void CancelEdit()
        {
            if (Loading)
                return;

            EditingEntities = null;
        }

        #endregion

        #region ICollection<IEntity> Members

        public void CopyTo(IEntity[] array, int arrayIndex)
        {
            CurrentEntities.Cast<IEntity>().ToList().CopyTo(array, arrayIndex);
        }

        public bool IsReadOnly => false;

        #endregion

        #region IList<IEntity> Members

        public int IndexOf(IEntity item)
        {
            return CurrentEntities.IndexOf((T)item);
        }

        public virtual void Insert(int index, IEntity item)
        {
            BeginEdit();

            // With UniqueItemsOnly, an item already present is skipped without error. The casts
            // throw for a non-T item.
            if (UniqueItemsOnly)
            {
                if (!CurrentEntities.Contains(item))
                    CurrentEntities.Insert(index, (T)item);
            }
            else
                CurrentEntities.Insert(index, (T) item);
        }

        public void RemoveAt(int index)
        {
            // Get checks the bounds first. Remove then deletes the first element equal to the one
            // at index, which may be an earlier duplicate.
            Remove(this[index]);
        }

        #endregion

        public void RemoveMany(IEntity[] entitiesToDelete)
        {
            BeginEdit();

            // The Cast throws when any element is not T.
            CurrentEntities.RemoveMany(entitiesToDelete.Cast<T>());
        }

        /// <summary>
        /// Clears the committed list and discards any working copy. Edit calls do nothing until
        /// EndLoad.
        /// </summary>
        public void BeginLoad()
        {
            Loading = true;
            Entities.Clear();
            EditingEntities = null;
        }

        public void EndLoad()
        {
            // The loaded content becomes the snapshot, and IsLoaded stops CurrentEntities from
            // loading again.
            Loading = false;
            IsLoaded = true;
            InitialEntities.Clear();
            InitialEntities.CopyFrom(Entities);
        }

        private bool CheckIfOutOfBound(int index)
        {
            // Returns true when 0 <= index < Count.
            return (index >= 0) && (index < CurrentEntities.Count);
        }
    }
}
