/*
 * Wraps a node view model so that its list of alternative names can be enumerated, shown as text
 * and sorted. Enumeration reads the owner's Alternatives afresh each time and gives an empty
 * sequence when that is null. ToString shows the owner's current Name, or an empty string.
 * CompareTo orders wrappers by that same name.
 */
namespace Dalritor.Toir.Controls.Specification
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using JetBrains.Annotations;

    internal class AlternativesWrapper : IEnumerable<string>, IComparable
    {
        private readonly BaseNodeViewModel _owner;

        public AlternativesWrapper([NotNull] BaseNodeViewModel owner)
        {
            if (owner == null)
                throw new ArgumentNullException("owner");
            _owner = owner;
        }

        public override string ToString()
        {
            return _owner.Name ?? "";
        }

        public IEnumerator<string> GetEnumerator()
        {
            var alternatives = _owner.Alternatives;
            if (alternatives == null)
                return ((IEnumerable<string>)new string[0]).GetEnumerator();
            return alternatives.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int CompareTo(object obj)
        {
            var wrapper = obj as AlternativesWrapper;
            // Names are compared ignoring case under the current culture. An argument that is not
            // a wrapper compares as a null name, and a null name sorts before any text.
            return String.Compare(_owner.Name, wrapper == null ? null : wrapper._owner.Name, StringComparison.CurrentCultureIgnoreCase);
        }

    }
}
