using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace Dalritor.Core.Common.Collections
{
	/// <summary>
	/// Коллекция с уведомлениями об изменениях.
	/// </summary>
	/// <typeparam name="T">Тип элементов.</typeparam>
	public class ObservableList<T> : IList<T>, IList, INotifyCollectionChanged, INotifyPropertyChanged
	{
		#region Fields

		/// <summary>
		///     Наименование свойства "Count", вычисляющего количество элементов, содержащихся в коллекции.
		/// </summary>
		private const string COUNT_PROPERTY_NAME = "Count";

		/// <summary>
		///     Наименование свойства "Item[Int32]", доступного только для чтения, возвращающего элемент, содержащийся в данной
		///     коллекции с заданным <see cref="T:System.Int32" />.
		/// </summary>
		private const string INDEXER_PROPERTY_NAME = "Item[]";

		/// <summary>
		/// Базовая коллекция.
		/// </summary>
		private readonly List<T> _list;

		/// <summary>
		/// Указывает, идет ли процесс модификации элементов коллекции в данный момент.
		/// </summary>
		protected bool IsUpdating;

		/// <summary>
		/// Действие, выполняемое над коллекцией.
		/// </summary>
		/// <remarks>
		/// Может принимать значения из класса <see cref="NotifyCollectionChangedAction"/>,
		/// за исключением <see cref="NotifyCollectionChangedAction.Move"/>,
		/// а также принимать значение null, обозначающее отсутствие изменений.
		/// </remarks>
		private NotifyCollectionChangedAction? _summaryAction;

		/// <summary>
		/// Индекс начала вновь добавленного блока элементов.
		/// </summary>
		private int _newItemsIndex;

		/// <summary>
		/// Список добавленных за время пакетной обработки элементов.
		/// </summary>
		private List<T> _newItems;

		/// <summary>
		/// Индекс начала изменённого блока элементов.
		/// </summary>
		private int _oldItemsIndex;

		/// <summary>
		/// Список удалённых или заменённых за время пакетной обработки элементов.
		/// </summary>
		private List<T> _oldItems;

		/// <summary>
		/// Блокировка для работы в многопоточной среде
		/// </summary>
		private readonly object _collectionModificationLock = new object();

		#endregion

		#region Events

		/// <summary>
		/// Возникает после изменения коллекции.
		/// </summary>
		/// <remarks>События возникают после окончания пакетного обновления.</remarks>
		public event NotifyCollectionChangedEventHandler CollectionChanged;

		/// <summary>
		/// Происходит при изменении свойства
		/// </summary>
		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		#region Construction

		/// <summary>
		///     Инициализация свойств класса "по умолчанию".
		/// </summary>
		public ObservableList()
		{
			_list = new List<T>();
		}

		/// <summary>
		///     Инициализация свойств класса указанной начальной емкостью.
		/// </summary>
		/// <param name="capacity">Количество элементов, которое может содержать коллекция.</param>
		public ObservableList(int capacity)
		{
			_list = new List<T>(capacity);
		}

		/// <summary>
		///     Инициализация свойств класса новой коллекцией.
		/// </summary>
		/// <param name="collection">Коллекция, которая хранится в новой коллекции</param>
		public ObservableList(IEnumerable<T> collection)
		{
			_list = new List<T>(collection);
		}

		#endregion

		/// <summary>
		/// Starts a batch. Until EndUpdate, collection changes are recorded instead of raising
		/// CollectionChanged. PropertyChanged is still raised at once for every change. A call
		/// while a batch is already open returns immediately, so batches do not nest and the first
		/// EndUpdate closes the batch.
		/// </summary>
		public void BeginUpdate()
		{
			lock (_collectionModificationLock)
			{
				if (IsUpdating)
				{
					return;
				}
				// EndUpdate sets both lists to null, so they are created again here. The Remember
				// methods call Clear, Add and Insert on them and rely on both existing whenever
				// IsUpdating is true.
				if (_newItems == null)
				{
					_newItems = new List<T>();
				}
				if (_oldItems == null)
				{
					_oldItems = new List<T>();
				}
				IsUpdating = true;
				_summaryAction = null;
			}
		}

		/// <summary>
		/// Closes the batch and raises at most one CollectionChanged. A single added, removed or
		/// replaced item gives an exact event with its index. Any larger or mixed batch is reported
		/// as Reset, and a batch with no changes raises nothing. The event is raised while the lock
		/// is still held.
		/// </summary>
		public void EndUpdate()
		{
			lock (_collectionModificationLock)
			{
				if (!IsUpdating)
				{
					return;
				}
				// The flag is cleared before the event is raised, so a change made from a handler
				// raises its own event instead of being recorded in the batch that is being
				// closed.
				IsUpdating = false;
				NotifyCollectionChangedEventArgs e;

				switch (_summaryAction)
				{
					case NotifyCollectionChangedAction.Add:
						// Only one added item gives an exact Add. For example, adds at 5, 6 and 7
						// are collected as one block starting at 5 but are still reported as
						// Reset.
						e = _newItems.Count == 1 ? new NotifyCollectionChangedEventArgs(_summaryAction.Value, _newItems[0], _newItemsIndex) : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);
						break;
					case NotifyCollectionChangedAction.Move:
						throw new NotSupportedException("ObservableList<T> пока не поддерживает перемещение элементов внутри себя.");
					case NotifyCollectionChangedAction.Remove:
						e = _oldItems.Count == 1 ? new NotifyCollectionChangedEventArgs(_summaryAction.Value, _oldItems[0], _oldItemsIndex) : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);

						break;
					case NotifyCollectionChangedAction.Replace:
						// A replacement stores its position in _oldItemsIndex only, so that index
						// is used for both the new and the old item.
						e = _newItems.Count == 1 ? new NotifyCollectionChangedEventArgs(_summaryAction.Value, _newItems[0], _oldItems[0], _oldItemsIndex) : new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset);

						break;
					case NotifyCollectionChangedAction.Reset:
						e = new NotifyCollectionChangedEventArgs(_summaryAction.Value);
						break;
					default:
						e = null;
						break;
				}

				if (e != null)
				{
					OnCollectionChanged(e);
				}

				// The pending state is dropped here. BeginUpdate recreates the lists for the next
				// batch.
				_summaryAction = null;
				_newItems = null;
				_oldItems = null;
				_newItemsIndex = -1;
				_oldItemsIndex = -1;
			}
		}

		#region Event Raisers

		/// <summary>
		///     Вызывает событие <see cref="PropertyChanged" />.
		/// </summary>
		/// <param name="propertyName">Наименование вызвавшего событие свойства.</param>
		private void OnPropertyChanged(string propertyName)
		{
			// Reads the current delegate atomically into a local. A handler that unsubscribes
			// between the null check and the call then cannot cause a NullReferenceException.
			var handler = Interlocked.CompareExchange(ref PropertyChanged, null, null);
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		/// <summary>
		///     Вызывает событие <see cref="CollectionChanged" />.
		/// </summary>
		/// <param name="eventArgs">Аргументы, необходимые для CollectionChanged события.</param>
		private void OnCollectionChanged(NotifyCollectionChangedEventArgs eventArgs)
		{
			var handler = Interlocked.CompareExchange(ref CollectionChanged, null, null);
			if (handler != null)
			{
				handler(this, eventArgs);
			}
		}

		#endregion

		#region NotifyCollectionChanged Suspending

		/// <summary>
		/// Merges one addition into the pending batch. Only additions extend a pending Add. An
		/// addition after a removal or replacement turns the batch into a Reset.
		/// </summary>
		private void RememberAdding(T item, int index)
		{
			switch (_summaryAction)
			{
				case null:
					_summaryAction = NotifyCollectionChangedAction.Add;
					_newItems.Clear();
					_newItems.Add(item);
					_newItemsIndex = index;
					break;

				case NotifyCollectionChangedAction.Add:
					// Appends to the end of the block. For a block starting at 3 with 2 items, an
					// add at 5 (3 + 2) extends it.
					if (index == _newItemsIndex + _newItems.Count)
					{
						_newItems.Add(item);
					}
					else if (index >= _newItemsIndex && index < _newItemsIndex + _newItems.Count)
					{
						// An insert inside the block goes to its relative position. For a block
						// starting at 3, an insert at 4 becomes _newItems[1].
						_newItems.Insert(index - _newItemsIndex, item);
					}
					else
					{
						_newItems.Add(item);
						// An addition outside the block is still kept, but -1 marks the collected
						// items as no longer one contiguous block.
						_newItemsIndex = -1;
					}
					break;

				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					RememberReseting();
					break;
			}
		}

		/// <summary>
		/// Same merging rules as the single-item overload, applied to a whole block. An empty
		/// sequence still starts an Add summary with no items, and EndUpdate reports that as Reset.
		/// </summary>
		private void RememberAdding(IEnumerable<T> items, int index)
		{
			switch (_summaryAction)
			{
				case null:
					_summaryAction = NotifyCollectionChangedAction.Add;
					_newItems.Clear();
					_newItems.AddRange(items);
					_newItemsIndex = index;
					break;

				case NotifyCollectionChangedAction.Add:
					if (index == _newItemsIndex + _newItems.Count)
					{
						_newItems.AddRange(items);
					}
					else if (index >= _newItemsIndex && index < _newItemsIndex + _newItems.Count)
					{
						_newItems.InsertRange(index - _newItemsIndex, items);
					}
					else
					{
						_newItems.AddRange(items);
						_newItemsIndex = -1;
					}
					break;

				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					RememberReseting();
					break;
			}
		}

		/// <summary>
		/// Only a removal that is the first change of a batch is kept exactly. Any other
		/// combination involving a removal becomes a Reset.
		/// </summary>
		private void RememberRemoving(T item, int index)
		{
			switch (_summaryAction)
			{
				case null:
					_summaryAction = NotifyCollectionChangedAction.Remove;
					_oldItems.Clear();
					_oldItems.Add(item);
					_oldItemsIndex = index;
					break;

				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Replace:
				case NotifyCollectionChangedAction.Move:
					RememberReseting();
					break;
			}
		}

		/// <summary>
		/// Consecutive replacements are merged while they form one contiguous block starting at
		/// _oldItemsIndex. A replacement anywhere else turns the batch into a Reset.
		/// </summary>
		private void RememberReplacing(T newItem, T oldItem, int index)
		{
			switch (_summaryAction)
			{
				case null:
					_summaryAction = NotifyCollectionChangedAction.Replace;
					_oldItems.Clear();
					_oldItems.Add(oldItem);
					_oldItemsIndex = index;
					_newItems.Clear();
					_newItems.Add(newItem);
					break;

				case NotifyCollectionChangedAction.Replace:
					if (_oldItemsIndex >= 0)
					{
						// Replacing the slot just before the block extends it backwards. A block
						// at 5 with a replacement at 4 now starts at 4.
						if (index + 1 == _oldItemsIndex)
						{
							_oldItemsIndex = index;
							_newItems.Insert(0, newItem);
							_oldItems.Insert(0, oldItem);
						}
						else if (index == _oldItemsIndex + _newItems.Count)
						{
							_newItems.Add(newItem);
							_oldItems.Add(oldItem);
						}
						else if (index > _oldItemsIndex && index < _oldItemsIndex + _newItems.Count)
						{
							// The slot is already in the block, so its first old item is kept and
							// only the new value is updated.
							_newItems[index - _oldItemsIndex] = newItem;
						}
						else
						{
							RememberReseting();
						}
					}
					break;

				case NotifyCollectionChangedAction.Add:
				case NotifyCollectionChangedAction.Remove:
				case NotifyCollectionChangedAction.Move:
					RememberReseting();
					break;
			}
		}

		/// <summary>
		/// Once a batch is Reset it stays Reset. None of the Remember methods handles Reset, so
		/// later changes leave it as it is.
		/// </summary>
		private void RememberReseting()
		{
			_summaryAction = NotifyCollectionChangedAction.Reset;
			_oldItems.Clear();
			_oldItemsIndex = -1;
			_newItems.Clear();
			_newItemsIndex = -1;
		}

		#endregion

		#region Additional Methods

		/// <summary>
		/// Заменяет содержимое коллекции.
		/// </summary>
		/// <param name="collection">Новое содержимое.</param>
		public void ReplaceContents(IEnumerable<T> collection)
		{
			// The argument is checked before the lock is taken, so a null argument leaves the list
			// untouched.
			if (collection == null)
			{
				throw new ArgumentNullException("collection");
			}
			lock (_collectionModificationLock)
			{
				// The list is cleared before the sequence is enumerated. If enumeration throws,
				// the list stays empty.
				_list.Clear();
				_list.AddRange(collection);
				// Both property notices go out immediately, even inside a batch.
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberReseting();
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		/// <summary>
		/// Заменяет содержимое коллекции одним элементом.
		/// </summary>
		/// <param name="element">Новое содержимое.</param>
		public void ReplaceContents(T element)
		{
			lock (_collectionModificationLock)
			{
				_list.Clear();
				_list.Add(element);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberReseting();
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		/// <summary>
		/// Добавляет в коллекцию элементы из указанной последовательности.
		/// </summary>
		/// <param name="collection">Последовательность добавляемых элементов.</param>
		public void AddRange(IEnumerable<T> collection)
		{
			lock (_collectionModificationLock)
			{

				// The current count is the index of the first appended item.
				int index = _list.Count;
				// The sequence is enumerated once, so the same items are stored and recorded. A
				// null sequence throws here, before the list changes.
				var items = collection.ToArray();
				_list.AddRange(items);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding(items, index);
				}
				else
				{
					// Outside a batch, a range is reported as Reset, not as a multi-item Add.
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		/// <summary>
		/// Вставляет в коллекцию элементы из указанной последовательности начиная с указанного индекса.
		/// </summary>
		/// <param name="index">Индекс, по которому будут вставлены первые элементы добавляемого блока.</param>
		/// <param name="collection">Последовательность добавляемых элементов.</param>
		public void InsertRange(int index, IEnumerable<T> collection)
		{
			lock (_collectionModificationLock)
			{
				// The sequence is enumerated once, so the same items are inserted and recorded. A
				// null sequence throws here, before the list changes.
				var items = collection.ToArray();
				_list.InsertRange(index, items);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding(items, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		#endregion

		#region IList

		IEnumerator IEnumerable.GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		int IList.Add(object value)
		{
			int result;
			lock (_collectionModificationLock)
			{
				// The non-generic List rejects a value that is not a T before anything changes, so
				// the later cast to T succeeds.
				result = ((IList)_list).Add(value);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding((T)value, result);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, result));
				}
			}
			return result;
		}

		bool IList.Contains(object value)
		{
			return ((IList)_list).Contains(value);
		}

		int IList.IndexOf(object value)
		{
			return ((IList)_list).IndexOf(value);
		}

		void IList.Insert(int index, object value)
		{
			lock (_collectionModificationLock)
			{
				((IList)_list).Insert(index, value);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding((T)value, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, value, index));
				}
			}
		}

		void IList.Remove(object value)
		{
			lock (_collectionModificationLock)
			{

				int index = ((IList)_list).IndexOf(value);

				// A value that is not in the list raises no events.
				if (index < 0)
				{
					return;
				}
				_list.RemoveAt(index);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberRemoving((T)value, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, value, index));

				}
			}
		}

		object IList.this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				lock (_collectionModificationLock)
				{
					// The old value is read first so the Replace notification can carry it.
					var oldValue = _list[index];
					((IList)_list)[index] = value;
					// Count is not announced because a replacement keeps the size.
					OnPropertyChanged(INDEXER_PROPERTY_NAME);
					if (IsUpdating)
					{
						RememberReplacing((T)value, oldValue, index);
					}
					else
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldValue, index));

					}
				}
			}
		}

		bool IList.IsReadOnly
		{
			get
			{
				return ((IList)_list).IsReadOnly;
			}
		}

		bool IList.IsFixedSize
		{
			get
			{
				return ((IList)_list).IsFixedSize;
			}
		}

		#endregion

		#region ICollection

		void ICollection.CopyTo(Array array, int index)
		{
			((ICollection)_list).CopyTo(array, index);
		}

		object ICollection.SyncRoot
		{
			get
			{
				return ((ICollection)_list).SyncRoot;
			}
		}

		bool ICollection.IsSynchronized
		{
			get
			{
				return ((ICollection)_list).IsSynchronized;
			}
		}

		#endregion


		#region ICollection<T>

		bool ICollection<T>.IsReadOnly
		{
			get
			{
				return ((ICollection<T>)_list).IsReadOnly;
			}
		}

		#endregion

		#region IEnumerable<T>

		/// <summary>
		///     Возвращает перечислитель, который осуществляет перебор элементов коллекции.
		/// </summary>
		/// <returns>
		///     Объект <see cref="T:System.Collections.Generic.List`1.Enumerator" />, который можно использовать для
		///     перебора коллекции.
		/// </returns>
		public IEnumerator<T> GetEnumerator()
		{
			return _list.GetEnumerator();
		}

		#endregion

		#region IList<T>

		/// <summary>
		///     Добавляет объект в конец <see cref="ObservableList{T}" />.
		/// </summary>
		/// <param name="item">
		///     Объект, добавляемый в конец <see cref="ObservableList{T}" />.
		///     Для ссылочных типов это значение может быть равно null
		///     .
		/// </param>
		public void Add(T item)
		{
			lock (_collectionModificationLock)
			{
				int index = _list.Count;
				_list.Add(item);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding(item, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
				}
			}
		}

		/// <summary>
		///     Удаляет все объекты из <see cref="ObservableList{T}" />.
		/// </summary>
		public void Clear()
		{
			lock (_collectionModificationLock)
			{
				// Clearing an empty list raises no events at all.
				if (_list.Count == 0)
				{
					return;
				}
				_list.Clear();
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberReseting();
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
			}
		}

		/// <summary>
		///     Определяет, входит ли значение в <see cref="ObservableList{T}" />.
		/// </summary>
		/// <param name="item">
		///     <see cref="ObservableList{T}" /> Значение, которое требуется найти Для ссылочных типов это значение
		///     может быть равно null.
		/// </param>
		/// <returns>
		///     Значение true, если <see cref="ObservableList{T}" /
		///     > содержит item; в противном случае — значение false.
		/// </returns>
		public bool Contains(T item)
		{
			return _list.Contains(item);
		}

		/// <summary>
		///     Копирует элементы <see cref="ObservableList{T}" /> в одномерный массив <see cref="T:System.Array" />, начиная с
		///     определенного индекса массива <see cref="T:System.Array" />.
		/// </summary>
		/// <param name="array">
		///     Одномерный массив <see cref="T:System.Array" />, в который копируются элементы из запрашиваемой
		///     коллекции.
		/// </param>
		/// <param name="arrayIndex">Массив <see cref="T:System.Array" />, по которому осуществляется копирование.</param>
		public void CopyTo(T[] array, int arrayIndex)
		{
			_list.CopyTo(array, arrayIndex);
		}

		/// <summary>
		///     Копирует элементы <see cref="ObservableList{T}" /> в одномерный массив.
		/// </summary>
		/// <param name="array">
		///     Одномерный массив <see cref="T:System.Array" />, в который копируются элементы из запрашиваемой
		///     коллекции.
		/// </param>
		public void CopyTo(T[] array)
		{
			_list.CopyTo(array);
		}

		/// <summary>
		///     Копирует количество элементов <see cref="ObservableList{T}" /> в одномерный массив, начиная с определенного
		///     индекса в исходном <see cref="T:System.Array" />
		/// </summary>
		/// <param name="index">Начальный индекс в <see cref="T:System.Array" />.</param>
		/// <param name="array">
		///     Одномерный массив <see cref="T:System.Array" />, в который копируются элементы из запрашиваемой
		///     коллекции.
		/// </param>
		/// <param name="arrayIndex">Массив <see cref="T:System.Array" />, по которому осуществляется копирование.</param>
		/// <param name="count">
		///     Количество копируемых элементов. Должно быть меньше или равно минимальному значению между
		///     размером коллекции <see cref="ObservableList{T}" /> и размером приемного массива <see cref="T:System.Array" />.
		/// </param>
		public void CopyTo(int index, T[] array, int arrayIndex, int count)
		{
			_list.CopyTo(index, array, arrayIndex, count);
		}

		/// <summary>
		///     Получает количество элементов, фактически содержащихся в <see cref="ObservableList{T}" />.
		/// </summary>
		public int Count
		{
			get
			{
				return _list.Count;
			}
		}

		/// <summary>
		///     Выполняет поиск указанного объекта и возвращает отсчитываемый от нуля индекс первого вхождения в
		///     пределах всей коллекции <see cref="ObservableList{T}" />.
		/// </summary>
		/// <param name="item">
		///     Объект, который требуется найти в <see cref="ObservableList{T}" />. Для ссылочных типов это
		///     значение может быть равно null.
		/// </param>
		/// <returns>
		///     Отсчитываемый от нуля индекс первого вхождения <paramref name="item" /> в пределах всей коллекции
		///     <see
		///         name="ObservableList{T}" />
		///     , если элемент найден; в противном случае — –1.
		/// </returns>
		public int IndexOf(T item)
		{
			return _list.IndexOf(item);
		}

		/// <summary>
		///     Выполняет поиск указанного объекта и возвращает отсчитываемый от нуля индекс первого вхождения в
		///     диапазоне элементов <see cref="ObservableList{T}" />, простирающемся от указанного индекса до конца.
		/// </summary>
		/// <param name="item">
		///     Объект, который требуется найти в <see cref="ObservableList{T}" />. Для ссылочных типов это
		///     значение может быть равно null.
		/// </param>
		/// <param name="index">
		///     Отсчитываемый от нуля начальный индекс поиска. 0 (ноль) допускается в качестве начального
		///     индекса в пустом списке.
		/// </param>
		/// <returns>
		///     Отсчитываемый от нуля индекс первого вхождения <paramref name="item" /> в диапазоне элементов
		///     <see
		///         name="ObservableList{T}" />
		///     , простирающемся от <paramref name="index" /> до последнего элемента, если элемент найден; в противном
		///     случае — –1.
		/// </returns>
		public int IndexOf(T item, int index)
		{
			return _list.IndexOf(item, index);
		}

		/// <summary>
		///     Выполняет поиск указанного объекта и возвращает отсчитываемый от нуля индекс первого вхождения в
		///     диапазоне элементов <see cref="ObservableList{T}" />, начинающемся с указанного индекса и содержащем указанное
		///     количество элементов.
		/// </summary>
		/// <param name="item">
		///     Объект, который требуется найти в <see cref="ObservableList{T}" />. Для ссылочных типов это
		///     значение может быть равно null.
		/// </param>
		/// <param name="index">
		///     Отсчитываемый от нуля начальный индекс поиска. 0 (ноль) допускается в качестве начального
		///     индекса в пустом списке.
		/// </param>
		/// <param name="count">Количество элементов в разделе, в котором выполняется поиск.</param>
		/// <returns>
		///     Отсчитываемый от нуля индекс первого вхождения <paramref name="item" /> в диапазоне элементов
		///     <see
		///         name="ObservableList{T}" />
		///     , начинающемся с <paramref name="index" /> и содержащем количество элементов, равное
		///     <paramref name="count" />.
		///     , если элемент найден; в противном случае возвращается значение –1.
		/// </returns>
		public int IndexOf(T item, int index, int count)
		{
			return _list.IndexOf(item, index, count);
		}

		/// <summary>
		///     Вставляет элемент в <see cref="ObservableList{T}" /> по указанному индексу.
		/// </summary>
		/// <param name="index">Отсчитываемый от нуля индекс, по которому должен быть вставлен элемент</param>
		/// <param name="item">
		///     Вставляемый объект. Для ссылочных типов это значение может быть равно null
		///     .
		/// </param>
		public void Insert(int index, T item)
		{
			lock (_collectionModificationLock)
			{
				_list.Insert(index, item);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberAdding(item, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
				}
			}
		}

		/// <summary>
		///     Удаляет первое вхождение указанного объекта из <see cref="ObservableList{T}" />.
		/// </summary>
		/// <param name="item">
		///     Объект, который требуется удалить из <see cref="ObservableList{T}" />. Для ссылочных типов это
		///     значение может быть равно null
		///     .
		/// </param>
		/// <returns>Значение true, если объект item успешно удален; в противном случае — значение false.</returns>
		public bool Remove(T item)
		{
			bool result = false;
			lock (_collectionModificationLock)
			{
				// Only the first occurrence is removed.
				int index = _list.IndexOf(item);
				if (index >= 0)
				{
					_list.RemoveAt(index);
					OnPropertyChanged(INDEXER_PROPERTY_NAME);
					OnPropertyChanged(COUNT_PROPERTY_NAME);
					if (IsUpdating)
					{
						RememberRemoving(item, index);
					}
					else
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
					}
					result = true;
				}
			}
			return result;
		}

		/// <summary>
		///     Удаляет элемент <see cref="ObservableList{T}" /> с указанным индексом.
		/// </summary>
		/// <param name="index">Отсчитываемый от нуля индекс удаляемого элемента.</param>
		public void RemoveAt(int index)
		{
			lock (_collectionModificationLock)
			{
				// The item is read first so the event can carry it. An index out of range throws
				// here, before anything changes.
				T item = _list[index];
				_list.RemoveAt(index);
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
				OnPropertyChanged(COUNT_PROPERTY_NAME);
				if (IsUpdating)
				{
					RememberRemoving(item, index);
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
				}
			}
		}

		/// <summary>
		///     Возвращает или задает элемент по указанному <see cref="ObservableList{T}" />.
		/// </summary>
		/// <param name="index">Отсчитываемый от нуля индекс получаемого или задаваемого элемента.</param>
		/// <returns>Элемент из указанного отсчитываемого от нуля индекса.</returns>
		public T this[int index]
		{
			get
			{
				return _list[index];
			}
			set
			{
				lock (_collectionModificationLock)
				{
					// The old value is read first so the Replace notification can carry it. Count
					// is not announced because the size does not change.
					var oldValue = _list[index];
					_list[index] = value;
					OnPropertyChanged(INDEXER_PROPERTY_NAME);
					if (IsUpdating)
					{
						RememberReplacing(value, oldValue, index);
					}
					else
					{
						OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldValue, index));
					}
				}
			}
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Сортирует коллекцию.
		/// </summary>
		/// <param name="orderFunc">Функция, определяющая основу сортировки.</param>
		public void Sort(Func<T, IComparable> orderFunc)
		{
			lock (_collectionModificationLock)
			{
				// OrderBy is a stable sort, so items with equal keys keep their relative order.
				// The sorted copy is built before clearing, so a key function that throws leaves
				// the list unchanged.
				var items = _list.OrderBy(orderFunc).ToList();
				_list.Clear();
				_list.AddRange(items);
				if (IsUpdating)
				{
					RememberReseting();
				}
				else
				{
					OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
				}
				OnPropertyChanged(INDEXER_PROPERTY_NAME);
			}
		}

		#endregion
	}
}
