/*
 * Pairs a structure link wrapper with a standard object wrapper; each setter swaps null for a
 * fresh wrapper over null, so neither getter ever returns null and callers need no null checks.
 */
namespace Dalritor.Toir.Entities.Logic.Specificator
{
    internal class AlternativeInfo
    {
        private StructureLinkWrapper _placeInStructure = new StructureLinkWrapper(null);
        private StandardToirObjectWrapper _wrappedStandardToirObject = new StandardToirObjectWrapper(null);

        public StructureLinkWrapper PlaceInStructure
        {
            get { return _placeInStructure; }
            set { _placeInStructure = value ?? new StructureLinkWrapper(null); }
        }

        public StandardToirObjectWrapper WrappedStandardToirObject
        {
            get { return _wrappedStandardToirObject; }
            set { _wrappedStandardToirObject = value ?? new StandardToirObjectWrapper(null); }
        }
    }
}
