/*
 * A tree of query structure nodes, where each node keeps its child list and a parent link that
 * only AddChildElement sets. FindChildElement goes down the tree by a dotted property path. The
 * alias, property-name and table-key methods walk up the parent chain and treat array and catalog
 * nodes as boundaries between tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalritor.Core.DataStruct;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.QueryBuilder.Data
{
    public abstract class BaseQueryStructureElement
    {
        public abstract EntityType Type { get; }

        private readonly List<BaseQueryStructureElement> _childElements;

        protected BaseQueryStructureElement()
        {
            _childElements = new List<BaseQueryStructureElement>();
        }

        public IEnumerable<BaseQueryStructureElement> ChildElements
        {
            get { return _childElements; }
        }

        public BaseQueryStructureElement ParentStructureElement { get; private set; }

        private string _alias;
        public string Alias
        {
            get {
                // A null alias falls back to the parent's Alias, recursively, so a node inherits
                // the nearest ancestor's alias; the result is null when no ancestor has one.
                return _alias ?? ParentStructureElement?.Alias;
            }
            set { _alias = value; }
        }

        public void AddChildElement(BaseQueryStructureElement child)
        {
            _childElements.Add(child);
            // This sets the back-link that every upward walk follows. A child added to two parents
            // keeps only the last one as its parent, although both child lists hold it.
            child.ParentStructureElement = this;
        }

        public BaseQueryStructureElement FindChildElement(string propertyName)
        {
            if (string.IsNullOrWhiteSpace(propertyName))
            {
                // An empty or whitespace path resolves to this node itself.
                return this;
            }

            string[] propertyNameParts = propertyName.Split(new[] {'.'});

            BaseQueryStructureElement currentContext = this;
            foreach (string pathPart in propertyNameParts)
            {
                // Each segment is matched against the Property.Name of property children, array
                // ones included; the first match wins and other node kinds are skipped. For
                // "Customer.Address", the child Customer is found first, then its child Address;
                // any missing segment returns null.
                currentContext =
                    currentContext.ChildElements.OfType<PropertyQueryStructureElement>().FirstOrDefault(
                        ce => ce.Property.Name == pathPart);
                if (currentContext == null)
                {
                    return null;
                }
            }
            return currentContext;
        }

        public string GetCurrentAlias(string propertyName = null)
        {
            List<string> pathParts = new List<string>();

            if (!string.IsNullOrEmpty(propertyName))
            {
                pathParts.Add(propertyName);
            }

            // The walk prepends plain property names and stops at the first catalog or array node,
            // which is excluded; other node kinds are passed over. For example, property nodes
            // Customer and then Address with propertyName "City" give Customer_Address_City.
            for (BaseQueryStructureElement current = this; current != null; current = current.ParentStructureElement)
            {
                if (current is PropertyQueryStructureElement && !(current is ArrayPropertyQueryStructureElement))
                {
                    pathParts.Insert(0, (current as PropertyQueryStructureElement).Property.Name);
                }
                else if (current is CatalogQueryStructureElement || current is ArrayPropertyQueryStructureElement)
                {
                    break;
                }
            }
            
            
            return string.Join("_", pathParts);
        }

        /// <summary>
        /// Получение полного имени свойства
        /// </summary>
        /// <param name="property">Замыкающее свойство</param>
        /// <returns>Имя состоит из иерархии свойств без учета массивов и каталогов</returns>
        public string GetCurrentPropertyName(IRuntimePropertyInfo property = null)
        {
            List<string> pathParts = new List<string>();

            if (property != null)
            {
                pathParts.Add(property.Name);
            }

            // This is the same walk as GetCurrentAlias, joined with dots instead, so the example
            // there yields Customer.Address.City.
            for (BaseQueryStructureElement current = this; current != null; current = current.ParentStructureElement)
            {
                if (current is PropertyQueryStructureElement && !(current is ArrayPropertyQueryStructureElement))
                {
                    pathParts.Insert(0, (current as PropertyQueryStructureElement).Property.Name);
                }
                else if (current is CatalogQueryStructureElement || current is ArrayPropertyQueryStructureElement)
                {
                    break;
                }
            }


            return string.Join(".", pathParts);
        }

        /// <summary>
        /// Key of the table this node belongs to: the nearest array property name (after the reference
        /// path above it) and catalog key, prefixed by the key of the enclosing table.
        /// </summary>
        public string GetTableKey()
        {
            List<string> pathParts = new List<string>();
            var current = this;
            var isArray = false;
            var isCatalog = false;

            for (; current != null; current = current.ParentStructureElement)
            {
                if (current is CatalogQueryStructureElement && !isCatalog)
                {
                    pathParts.Insert(0, (current as CatalogQueryStructureElement).CatalogKey);
                    isCatalog = true;
                }
                else if (current is ArrayPropertyQueryStructureElement && !isArray)
                {
                    // Only the first array met contributes a part: its name prefixed by its
                    // parent's alias path, for example Customer_Lines for array Lines under
                    // property Customer.
                    pathParts.Insert(0, current.ParentStructureElement.GetCurrentAlias((current as ArrayPropertyQueryStructureElement).Property.Name));
                    isArray = true;
                }
                else
                {
                    if (isCatalog || isArray)
                    {
                        if (current is TypeQueryStructureElement || current is ArrayPropertyQueryStructureElement || current is CatalogQueryStructureElement)
                        {
                            // After an array or catalog has been found, the next Type, array or
                            // catalog ancestor ends the walk by prepending its own whole key.
                            // Nested arrays Lines then Sub under root Doc give
                            // __array___array_Doc_Lines_Sub.
                            pathParts.Insert(0, current.GetTableKey());
                            break;
                        }
                    }
                    if (current is RootQueryStructureElement)
                    {
                        // The root name is used only when the walk gets this far. A single array
                        // Lines directly under root Doc gives __array_Doc_Lines.
                        pathParts.Insert(0, (current as RootQueryStructureElement).RootTableDisplayName ?? (current as RootQueryStructureElement).Type.Name);
                    }
                }
            }

            if (isArray)
            {
                pathParts.Insert(0, "__array");
            }
            // The markers are prepended after the walk, so a node under both a catalog and an
            // array gets the prefix __catalog___array_.
            if (isCatalog)
            {
                pathParts.Insert(0, "__catalog");
            }

            // Dots in any part become underscores.
            return string.Join("_", pathParts).Replace(".","_");
        }
    }
}
