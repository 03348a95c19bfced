/*
 * Presents several real entities as one: reading a property yields their shared value, or null
 * when they disagree, and writes are held as pending changes until PushChanges copies them to
 * every entity. Read results are cached per property, and both caches are cleared after a push or
 * RejectChanges, so later reads recompute from the real entities.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct
{
	/// <summary>
	/// Виртуальная сущность DALRITOR-модели, создается из набора реальных сущностей
	/// </summary>
	public class VirtualDalritorModelEntity : DalritorModelEntity, IEnumerable<IEntity>
	{
		private readonly List<IEntity> _entities;
		private bool _pushed;

		private Dictionary<IRuntimePropertyInfo, object> _cachedValues = new Dictionary<IRuntimePropertyInfo, object>();
		private readonly Dictionary<IRuntimePropertyInfo, object> _changedValues = new Dictionary<IRuntimePropertyInfo, object>();
		
		/// <summary>
		/// Создает экземпляр класса <see cref="VirtualDalritorModelEntity"/>.
		/// </summary>
		/// <param name="entityType">Тип сущности</param>
		/// <param name="entities">Реальные сущности</param>
		/// <param name="entityManager">Менеджер сущностей</param>
		public VirtualDalritorModelEntity(EntityType entityType, IEnumerable<IEntity> entities, IEntityManager entityManager) 
			: base(entityType, entityManager)
		{
			_entities = entities.ToList();
			// At least one entity is required because GetValue takes the first entity's value as
			// the reference.
			if (_entities.Count == 0)
			{
				throw new ArgumentException("Количество сущностей должно быть больше 0", nameof(entities));
			}
		}

		/// <inheritdoc />
		public override object GetValue(IRuntimePropertyInfo property)
		{
			if (_changedValues.ContainsKey(property))
			{
				return _changedValues[property];
			}

			if (_cachedValues.ContainsKey(property))
			{
				return _cachedValues[property];
			}

			var firstResult = _entities.First().GetValue(property);
			// Values 5, 5, 5 give 5, while 5, 5, 7 or 5, null give null. Either result is cached,
			// so changes made directly on the real entities are not seen until the cache is
			// cleared.
			if (_entities.Skip(1).All(entity =>
			{
				var value = entity.GetValue(property);
				return firstResult == null && value == null ||
				       firstResult != null && firstResult.Equals(value);
			}))
			{
				_cachedValues.Add(property, firstResult);
				return firstResult;
			}

			_cachedValues.Add(property, null);
			return null;
		}

		/// <inheritdoc />
		public override void SetValue(IRuntimePropertyInfo propInfo, object value)
		{
			object initialValue;
			if (!_cachedValues.ContainsKey(propInfo))
			{
				initialValue = GetValue(propInfo);
			}
			else
			{
				initialValue = _cachedValues[propInfo];
			}
			// Setting a property back to its initial value drops the pending change, so IsChanged
			// can return to false.
			if (object.Equals(value, initialValue))
			{
				if (_changedValues.ContainsKey(propInfo))
				{
					_changedValues.Remove(propInfo);
				}
			}
			else
			{
				if (!_changedValues.ContainsKey(propInfo))
				{
					_changedValues.Add(propInfo, value);
				}
				else
				{
					_changedValues[propInfo] = value;
				}
				_pushed = false;
			}
		}

		/// <summary>
		/// Помещает изменения в реальные сущности
		/// </summary>
		public void PushChanges()
		{
			// _pushed is set after a push and cleared by any SetValue that records a change, so a
			// repeated call with no new changes does nothing.
			if (_pushed)
			{
				return;
			}

			foreach (var propInfo in _changedValues.Keys)
			{
				// Each real entity must implement IEntityPropertyValueProvider; values are written
				// through that interface, not through this class's SetValue.
				foreach (var entity in _entities)
				{
					((IEntityPropertyValueProvider)entity).SetValue(propInfo, _changedValues[propInfo]);
				}
			}

			_cachedValues.Clear();
			_changedValues.Clear();
			_pushed = true;
		}

		/// <summary>
		/// Получает список сущностей, которые скомбинированы в виртуальной сущности
		/// </summary>
		/// <returns></returns>
		public IEnumerable<IEntity> GetEntities()
		{
			return _entities;
		}

		/// <inheritdoc />
		public IEnumerator<IEntity> GetEnumerator()
		{
			return _entities.GetEnumerator();
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		/// <inheritdoc />
		public override void RejectChanges()
		{
			_changedValues.Clear();
			_cachedValues.Clear();
		}

		/// <inheritdoc />
		public override bool IsChanged => _changedValues.Any();
	}
}
