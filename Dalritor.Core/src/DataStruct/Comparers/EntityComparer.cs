/*
 * Orders entities by a queue of (property, direction) rules. Each Compare walks a fresh copy of
 * the queue, comparing one property value per step and moving on to the next rule only on a tie.
 * Null entities and null property values sort before non-null ones, and the rule's direction is
 * applied after that. ObjectLinkToEntityComparer applies the same logic to the entities that
 * object links point to.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;

namespace Dalritor.Core.DataStruct.Comparers
{
    /// <summary>
    /// Реализует интерфейс IComparer для типа T
    /// </summary>
    public class EntityComparer<T> : IComparer<T>, IComparer where T : IEntity
    {
        /// <summary>
        /// Правила сортировки
        /// </summary>
        private readonly Queue<Tuple<IProperty, SortDirection>> _orderRules;

        /// <summary>
        /// Создает экземпляр компаратора сущностей
        /// </summary>
        /// <param name="orderRules">Правила сортировки</param>
        public EntityComparer(IOrderedDictionary<IProperty, SortDirection> orderRules)
        {
            // The dictionary's order becomes the queue order, so its first entry is the primary
            // sort key.
            _orderRules = new Queue<Tuple<IProperty, SortDirection>>(orderRules.Select(rule => Tuple.Create(rule.Key, rule.Value)));
        }

        public int Compare(T x, T y)
        {
            // InternalCompare dequeues as it goes, so each call gets a new copy of the queue; the
            // shared rule queue stays whole for later calls.
            return InternalCompare(x, y, new Queue<Tuple<IProperty, SortDirection>>(_orderRules));
        }

        private static int InternalCompare(T x, T y, Queue<Tuple<IProperty, SortDirection>> workCopy)
        {
            int result;
            // At least one rule must be present, because Dequeue on an empty queue throws
            // InvalidOperationException.
            Tuple<IProperty, SortDirection> rule = workCopy.Dequeue();

            if (x == null && y == null)
            {
                result = 0;
            }
            else if (x == null)
            {
                result = -1;
            }
            else if (y == null)
            {
                result = 1;
            }
            else
            {
                object xObject = rule.Item1.GetValue(x);
                object yObject = rule.Item1.GetValue(y);

                if (xObject == null && yObject == null)
                {
                    result = 0;
                }
                else if (xObject == null)
                {
                    result = -1;
                }
                else if (yObject == null)
                {
                    result = 1;
                }
                else
                {
                    var comparer = new Dalritor.Core.Common.Comparers.Comparer(CultureInfo.CurrentCulture);
                    result = comparer.Compare(xObject, yObject);
                }
            }

            // On a tie the next rule decides, and its result already carries its own direction, so
            // it is not flipped here. Example: rules Name ascending then Date descending, equal
            // names, and x dated earlier. The Date step gives -1, which is flipped to 1, so x goes
            // after y.
            if (result == 0)
            {
                if (workCopy.Count != 0)
                {
                    result = InternalCompare(x, y, workCopy);
                }
            }
            else if (rule.Item2 == SortDirection.Descending)
            {
                // Descending also flips the null ordering, so nulls end up last.
                result *= -1;
            }

            return result;
        }

        public int Compare(object x, object y)
        {
            // An argument that is not a T makes the cast throw InvalidCastException.
            return Compare((T)x, (T)y);
        }
    }

    /// <summary>
    /// Компаратор сущностей для ссылки на объект
    /// </summary>
    public class ObjectLinkToEntityComparer : IComparer<IObjectLink>
    {
        /// <summary>
        /// Компаратор
        /// </summary>
        private readonly EntityComparer<IEntity> _comparer;

        /// <summary>
        /// Создает экземпляр компаратора сущностей
        /// </summary>
        /// <param name="orderRules">Правила сортировки</param>
        public ObjectLinkToEntityComparer(IOrderedDictionary<IProperty, SortDirection> orderRules)
        {
            _comparer = new EntityComparer<IEntity>(orderRules);
        }

        /// <inheritdoc />
        public int Compare(IObjectLink x, IObjectLink y)
        {
            // Both links must be non-null, since LinkedObject is read from each; a null
            // LinkedObject is compared as a null entity.
            return _comparer.Compare((IEntity)x.LinkedObject, (IEntity)y.LinkedObject);
        }
    }
}
