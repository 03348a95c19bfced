/*
 * Mutable placement node for building installation trees: callers set Parent and fill Children
 * themselves, and neither setter links the other side.
 */
using System;
using System.Collections.Generic;

namespace Dalritor.Toir.Interfaces.Entity
{
    public class DetailPlacement : IDetailPlacement
    {
        public IDetail Detail { get; set; }

        public IStandardPlacement StandardPlacement { get; set; }

        public IDetailPlacement Parent { get; set; }

        public DateTime? InstallDate { get; set; }

        public List<IDetailPlacement> Children { get; } = new List<IDetailPlacement>();

        IEnumerable<IDetailPlacement> IDetailPlacement.Children => Children;

        /// <summary>
        /// Recurses through the parents, so a child under a root prints as "child=&gt;root=^".
        /// </summary>
        public override string ToString() =>
            Detail + (Parent == null ? "=^" : "=>" + Parent);

    }
}
