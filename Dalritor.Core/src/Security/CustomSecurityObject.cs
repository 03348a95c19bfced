/*
 * Keeps a process-wide registry of named security objects arranged in a tree. AddSecurityObject is
 * the way in: it returns an existing object with the same SOID, or creates one whose parent must
 * already be registered, so parents have to be added before their children. The static lookups
 * search the shared list by SOID or by Parent. Equality, hashing and ToString all rest on the SOID
 * string.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Core.Security
{
    public class CustomSecurityObject : SecurityObject
    {
        /// <summary>
        /// Shared registry filled by AddSecurityObject and searched linearly by every lookup.
        /// </summary>
        protected static readonly List<CustomSecurityObject> SecurityObjects = new List<CustomSecurityObject>();
        private string _group;
        private string _description = string.Empty;

        private readonly string _soid = string.Empty;
        private readonly SecurityRightTypes _types = SecurityRightTypes.All;

        /// <summary>
        /// Resolves parentSoid in the registry and throws ArgumentException if it is not there; a
        /// null parentSoid makes a root object.
        /// </summary>
        protected CustomSecurityObject(string soid, string parentSoid, string description, SecurityRightTypes types, string group = null)
        {
            if (parentSoid != null)
            {
                var parent = GetSecurityObjectBySoid(parentSoid);
                if (parent != null)
                {
                    Parent = parent;
                }
                else
                {
                    throw new ArgumentException($"SecurityObject с идентификатором '{parentSoid}' ещё не зарегистрирован в системе", nameof(parentSoid));
                }
            }
            _soid = soid;
            _description = description;
            _types = types;
            _group = group;
        }

        public SecurityObject Parent { get; set; }

        public override string SOID
        {
            get
            {
                return _soid;
            }
        }

        public override string Description
        {
            get
            {
                return _description;
            }
        }

        public void SetDescription(string description)
        {
            _description = description;
        }


        public override string Group
        {
            get
            {
                return _group;
            }
        }

        public void SetGroup(string group)
        {
            _group = group;
        }

        public override SecurityRightTypes Types
        {
            get
            {
                return _types;
            }
        }

        /// <summary>
        /// Returns this object followed by its ancestors, nearest first: an object C under B under
        /// A gives [C, B, A].
        /// </summary>
        public override IEnumerable<SecurityObject> GetHierarchy()
        {
            var result = new List<SecurityObject> { this };
            if (Parent != null)
            {
                result.AddRange(Parent.GetHierarchy());
            }

            return result;
        }
        /// <summary>
        /// A null soid returns null without searching.
        /// </summary>
        public static CustomSecurityObject GetSecurityObjectBySoid(string soid)
        {
            CustomSecurityObject result = null;
            if (soid != null)
            {
                result = SecurityObjects.FirstOrDefault(so => so.SOID == soid);
            }

            return result;
        }

        public static IEnumerable<CustomSecurityObject> GetRootSecurityObjects()
        {
            return SecurityObjects.Where(so => so.Parent == null);
        }

        /// <summary>
        /// When the SOID already exists, returns the registered object and ignores the other
        /// arguments, so a repeated call neither replaces it nor updates its description, types or
        /// group.
        /// </summary>
        public static CustomSecurityObject AddSecurityObject(string soid, string parentSoid, string description, SecurityRightTypes types, string group = null)
        {
            var securityObject = SecurityObjects.FirstOrDefault(so => so.SOID == soid);
            if (securityObject != null)
            {
                return securityObject;    
            }

            securityObject = new CustomSecurityObject(soid, parentSoid, description, types, group);
            SecurityObjects.Add(securityObject);

            return securityObject;
        }

        /// <summary>
        /// Removes only the object itself; its children stay registered, with Parent still pointing
        /// at it.
        /// </summary>
        public static void RemoveSecurityObject(string soid)
        {
            var so = GetSecurityObjectBySoid(soid);

            if (so != null)
            {
                SecurityObjects.Remove(so);
            }
        }

        /// <summary>
        /// Compares parents by SOID rather than by reference, and skips an object whose parent has
        /// its own SOID.
        /// </summary>
        public static IEnumerable<CustomSecurityObject> GetChildSecurityObjects(SecurityObject parent)
        {
            if (parent == null)
            {
                return Enumerable.Empty<CustomSecurityObject>();
            }

            return SecurityObjects.Where(so => so.Parent != null && so._soid != so.Parent.SOID && so.Parent.SOID == parent.SOID);
        }

        #region Object

        public override string ToString()
        {
            return _soid;
        }

        /// <summary>
        /// Compares the SOID with obj.ToString(), so a plain string holding the same SOID counts as
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return _soid.Equals(obj.ToString());
        }

        /// <summary>
        /// Hashes the SOID, so objects that are equal share a hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return _soid.GetHashCode();
        }

        #endregion
    }
}
