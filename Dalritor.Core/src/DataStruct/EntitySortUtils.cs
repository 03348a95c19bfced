using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.Comparers;
using Dalritor.Core.Extensions;
using Dalritor.Core.DataStruct.Meta;
using Dalritor.Core.DataStruct.Comparers;
using Dalritor.Core.Common.Interfaces.GenericObjectLink;

namespace Dalritor.Core.DataStruct
{
	public static class EntitySortUtils
	{
		/// <summary>
		/// Выполняет сортировку объектов переданного списка в зависимости от
		/// метаданных переданных объектов.
		/// </summary>
		/// <param name="srcList"> Список для сортировки. </param>
		/// <param name="sortCatalogs">Сортировать ли справочники по наименованию</param>
		public static void Sort(this List<object> srcList, bool sortCatalogs)
		{
			if (srcList == null)
			{
				return;
			}

			// Null elements are dropped by the link overload, so after this call the list no
			// longer contains them.
			var linkList = srcList.Where(obj => obj != null).Select(obj => new ObjectLink(obj));
			var sortedEntities = Sort(linkList, sortCatalogs).Select(objectLink => objectLink.LinkedObject);
			// The result is a lazy query over the links, which already hold the objects, so
			// clearing the source list before AddRange does not lose them.
			srcList.Clear();
			srcList.AddRange(sortedEntities);
		}

		/// <summary>
		/// Сортирует список ссылок (например, узлов дерева) по объектам, на которые они ссылаются,
		/// так же, как список самих объектов.
		/// </summary>
		/// <param name="srcList"> Список для сортировки. </param>
		/// <param name="sortCatalogs">Сортировать ли справочники по наименованию</param>
		public static void Sort<T>(this List<T> srcList, bool sortCatalogs) where T : class, IObjectLink<object>
		{
			if (srcList == null)
			{
				return;
			}

			// Each wrapper is mapped back to its own item by reference, so items that link to equal
			// objects keep their own places.
			var links = srcList.Select(item => new KeyValuePair<IObjectLink, T>(new ObjectLink(item.LinkedObject), item)).ToList();
			var sortedItems = Sort(links.Select(pair => pair.Key), sortCatalogs)
				.Select(link => links.First(pair => ReferenceEquals(pair.Key, link)).Value)
				.ToList();
			srcList.Clear();
			srcList.AddRange(sortedItems);
		}

		/// <summary>
		/// Сортирует переданный список ссылок на объекты. Все объекты одного типа. Исходный список не изменяется
		/// </summary>
		/// <param name="objectLinks"> Список ссылок на объекты для сортировки. </param>
		/// <param name="sortCatalogs"> Сортировка по наименованию, либо по сортировке указанной в метаданных </param>
		public static IEnumerable<IObjectLink> Sort(IEnumerable<IObjectLink> objectLinks, bool sortCatalogs)
		{
			if (objectLinks == null)
			{
				return Enumerable.Empty<IObjectLink>();
			}

			// Null links are dropped before grouping, so the result can be shorter than the input.
			objectLinks = objectLinks.Where(objectLink => objectLink != null).ToList();
			// With zero or one link there is nothing to order, and the filtered list is returned
			// as is.
			if (!objectLinks.MoreThanOne())
			{
				return objectLinks; // нет смысла сортировать
			}

			var count = objectLinks.Count();
			var entityLinks = new List<IObjectLink>(count);
			var catalogLinks = new List<IObjectLink>(count);
			var enumLinks = new List<IObjectLink>(count);
			var otherLinks = new List<IObjectLink>(count);
			foreach (var objectLink in objectLinks) 
			{
				if (objectLink.LinkedObject is IEntity)
				{
					entityLinks.Add(objectLink);
				}
				else 
				{
					otherLinks.Add(objectLink);
				}
			}

			var srcList 
				= new List<IObjectLink>();

			// The text cache is shared by every group sorted in this call, so each object's
			// ToString runs at most once however often the comparer visits it.
			var buffer = new Dictionary<object, string>();
			if (sortCatalogs)
			{
				Sort(catalogLinks, (x, y) => CompareToString(x, y, buffer));
			}

			// Output order is catalogs, enums, entities, then other objects. Links are only ever
			// added to the entity and other groups, so the catalog and enum groups stay empty
			// here.
			srcList.AddRange(catalogLinks);

			Sort(enumLinks, (x, y) => CompareToString(x, y, buffer));
			srcList.AddRange(enumLinks);

			if (entityLinks.Any())
			{
				// Only the first entity's type is consulted; the group is assumed to hold one
				// entity type, and that type's stored order picks between metadata sorting and
				// text sorting for the whole group.
				if (!string.IsNullOrEmpty(EntityOrderMetaProperty.GetEntityOrder(((IEntity)entityLinks[0].LinkedObject).EntityType)))
				{
					Sort(entityLinks);
				}
				else
				{
					Sort(entityLinks, (x, y) => CompareToString(x, y, buffer));
				}
			}
			srcList.AddRange(entityLinks);

			if (otherLinks.Count>0)
			{
				Sort(otherLinks, (x, y) => CompareToString(x, y, buffer));
				srcList.AddRange(otherLinks);
			}
			return srcList;
		}

		private static int CompareToString(object x, object y, Dictionary<object, string> buffer)
		{
			var linkX = x as IObjectLink;
			var linkY = y as IObjectLink;
			var xObj = linkX != null ? linkX.LinkedObject : x;
			var yObj = linkY != null ? linkY.LinkedObject : y;
			// The cache is keyed by the compared item itself, the link rather than its object, so
			// the text is computed once per link.
			if (!buffer.ContainsKey(x))
			{
				buffer.Add(x, xObj.ToString());
			}

			if (!buffer.ContainsKey(y))
			{
				buffer.Add(y, yObj.ToString());
			}

			// Ordinal comparison: the order follows character codes, ignoring case rules and
			// culture.
			return string.Compare(buffer[x], buffer[y], StringComparison.Ordinal);
		}

		/// <summary>
		/// Сортирует сущности в зависимости от метаданных. Сущности должны быть одного типа.
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <param name="entities">Список для сортировки</param>
		/// <param name="entityType"></param>
		public static void SortByProperty<T>(List<T> entities, EntityType entityType) where T : IEntity
		{
			if (entities.Count < 2)
			{
				return;
			}

			// метаданные
			var orderRulesString = EntityOrderMetaProperty.GetEntityOrder(entityType); // порядок сортировки из мета данных

			SortByProperty(entities, orderRulesString);
		}

		public static void SortByProperty<T>(List<T> entities, string orderRulesString) where T : IEntity
		{
			if (entities.Count < 2)
			{
				return;
			}

			if (!string.IsNullOrEmpty(orderRulesString))
			{
				Sort(entities, orderRulesString);
				return;
			}

			var buffer = new Dictionary<object, string>();

			// если мета-правила не нашли, то сортируем по имени
			Sort(entities, (x, y) => CompareToString(x, y, buffer));
		}

		/// <summary>
		/// Создает компоратор и сортирует по условию
		/// </summary>
		/// <param name="srcList"> Сортируемый список. </param>
		/// <param name="orderRulesString"> Правила сортировки. </param>
		public static void Sort<T>(List<T> srcList, Func<T, T, int> orderRulesString)
		{
			srcList.Sort(new GenericComparer<T>(orderRulesString));
		}
		
		/// <summary>
		/// Выполняет сортировку сущностей.
		/// </summary>
		/// <param name="entities">Сортируемые сущности.</param>
		public static void Sort<T>(List<T> entities, string sortRulesString = null) where T : IEntity
		{
			// When no rules exist the list is left in its current order; the caller falls back to
			// text sorting itself.
			if (entities.Count < 2)
			{
				return;
			}

			// получаем правила сортировки, заданные в метаданных
			var sortRules = GetSortRules(entities[0].EntityType, sortRulesString);

			// ищем правила сортировки, заданные в метаданных, если таких нет, заканчиваем сортировку
			if (!sortRules.Any())
			{
				return;
			}

			// получаем компоратор
			IComparer<T> comparer = new EntityComparer<T>(sortRules);

			// выполняем сортировку
			entities.Sort(comparer);
		}
		
		/// <summary>
		/// Выполняет сортировку сущностей.
		/// </summary>
		/// <param name="linkToEntities">Сортируемые сущности.</param>
		public static void Sort(List<IObjectLink> linkToEntities, string sortRulesString = null)
		{
			// With no rules found the list keeps its order. The first link's object must be an
			// IEntity, or the cast fails.
			if (linkToEntities.Count == 0)
			{
				return;
			}

			// получаем правила сортировки, заданные в метаданных
			var sortRules = GetSortRules(((IEntity)linkToEntities[0].LinkedObject).EntityType, sortRulesString);

			// ищем правила сортировки, заданные в метаданных, если таких нет, заканчиваем сортировку
			if (sortRules.Any())
			{
				// получаем компоратор
				IComparer<IObjectLink> comparer = new ObjectLinkToEntityComparer(sortRules);
				// выполняем сортировку
				linkToEntities.Sort(comparer);
			}
		}
		
		/// <summary>
		/// Выполняет сортировку сущностей.
		/// </summary>
		/// <param name="entities">Сортируемые сущности.</param>
		/// <param name="sortRules">Правила сортировки.</param>
		public static void Sort<T>(
			List<T> entities, IOrderedDictionary<IProperty, SortDirection> sortRules) where T : IEntity
		{
			if (entities.Count < 2)
			{
				return;
			}

			if (!sortRules.Any())
			{
				return;
			}

			// получаем компоратор
			IComparer<T> comparer = new EntityComparer<T>(sortRules);

			// выполняем сортировку
			entities.Sort(comparer);
		}

		/// <summary>
		/// Возвращает правила сортировки для заданного типа
		/// </summary>
		/// <param name="type"> Тип данных.</param>
		public static IOrderedDictionary<IProperty, SortDirection> GetSortRules(this EntityType type)
		{
			return GetSortRules(type, null);
		}
		
		public static IOrderedDictionary<IProperty, SortDirection> GetSortRules(EntityType type, string orderExpression)
		{
			var orderRules = new OrderedDictionary<IProperty, SortDirection>();

			// ищем правила, заданные в метаданных
			var metaOrderExpression 
				= string.IsNullOrEmpty(orderExpression)
					? EntityOrderMetaProperty.GetEntityOrder(type)
					: orderExpression;
			if (!string.IsNullOrEmpty(metaOrderExpression))
			{
				foreach (var rule in metaOrderExpression.Split(';'))
				{
					var parts = rule.Split('-').Select(part => part.Trim()).Where(part => part.Length > 0).ToArray();
					// Each rule holds a field name and an optional direction. A name the type does
					// not have is skipped, and its direction token goes with it. Example:
					// "Name-Desc;Code" gives Name descending, then Code ascending.
					if (parts.Length > 0 && type.GetProperty(parts[0]) != null)
					{
						// A missing or unrecognised direction token falls back to ascending,
						// including a field listed with no direction after it.
						SortDirection sortDirection = parts.Length > 1 && IsDescSortDirection(parts[1])
							? SortDirection.Descending
							: SortDirection.Ascending;
						orderRules.Add(new CombinedEntityPropertyInfo(type, parts[0]), sortDirection);
					}
				}
			}

			// возвращаем правила
			return orderRules;
		}
		
		public static bool IsDescSortDirection(this string val)
		{
			// Only these exact tokens mean descending; the match is case sensitive, so "desc"
			// counts as ascending.
			return val == "Desc" || val == "Убыв";
		}

		public static SortDirection ToSortDirection(this string val)
		{
			if (IsDescSortDirection(val))
			{
				return SortDirection.Descending;
			}

			return SortDirection.Ascending;
		}

		/// <summary>
		/// Produces only "Desc" or "Asc". "Desc" reads back as descending; any other text reads
		/// back as ascending.
		/// </summary>
		public static string SortDirectionToString(this SortDirection sort)
		{
			if (sort == SortDirection.Descending)
			{
				return "Desc";
			}

			return "Asc";
		}
	}
}
