/*
 * One variant of an AlternativeNode, holding its child nodes; the constructor rejects null and
 * copies the sequence into an array, so later changes to the source sequence don't show here.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalritor.Toir.Entities.Logic.Specificator
{
    public class AlternativeVariant
    {
        private readonly INode[] _children;

        public AlternativeVariant(IEnumerable<INode> children)
        {
            if (children == null)
                throw new ArgumentNullException(nameof(children));

            _children = children.ToArray();
        }

        public IEnumerable<INode> Children { get { return _children; } }
    }
}
