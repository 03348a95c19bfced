/*
 * Class attribute naming the SOID a class is secured under, with an optional parent SOID and
 * resource names for the two descriptions. The constructor fixes Soid and ParentSoid; the resource
 * names are set as named arguments.
 */
using System;

namespace Dalritor.Core.Security
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class SecurityCommandAttribute : Attribute
    {
        private readonly string _soid;

        public SecurityCommandAttribute(string soid, string parentSoid = null)
        {
            _soid = soid;
            ParentSoid = parentSoid;
        }

        public string Soid
        {
            get { return _soid; }
        }

        public string ParentSoid { get; }

        public string DescriptionResourceName { get; set; }

        public string ParentDescriptionResourceName { get; set; }
    }
}
