/*
 * Represents the top-level node for one entity type kind in the model tree. All of its text
 * properties return the kind's display caption from EnumTypesHelper, and the icon is shared with
 * category nodes. Equality and the hash code depend only on the kind, so two nodes built for the
 * same kind are interchangeable as tree keys. The tree loader reads TypeOfEntityType to decide
 * which types belong under the node.
 */
using System.ComponentModel;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Dalritor.Core.Common;
using Dalritor.Core.Common.Interfaces;
using Dalritor.Core.Common.UI;
using Dalritor.Core.DataStruct;

namespace Dalritor.Core.DataTree.TreeLoaders
{
    public class ModelStructureNode : ObjectLink, IUIObjectInfo
    {
        private readonly EntityTypes _type;

        /// <summary>
        /// The enum value itself is passed to ObjectLink as the linked value.
        /// </summary>
        public ModelStructureNode(EntityTypes type) : base(type)
        {
            _type = type;
        }

        [Browsable(false)]
        public EntityTypes TypeOfEntityType
        {
            get { return _type; }
        }

        [Browsable(false)]
        public string Caption
        {
            // Caption, FullCaption, Description and Category all return ToString, so they always
            // match the display caption.
            get { return ToString(); }
        }

        [Browsable(false)]
        public string FullCaption
        {
            get { return ToString(); }
        }

        [Browsable(false)]
        public string Description
        {
            get { return ToString(); }
        }

        [Browsable(false)]
        public string Category
        {
            get { return ToString(); }
        }

        [Browsable(false)]
        public ImageSource Icon
        {
            get { return (BitmapSource)ImageResourceHelper.GetImage("Image/new_dalritor/catalog_16.png", "Dalritor.Common.Resource"); }
        }

        [Browsable(false)]
        public string Hotkeys
        {
            get { return ""; }
        }

        public override string ToString()
        {
            // A combined flag value takes the caption of its first matching kind, so
            // Catalog|Dictionary reads as business types.
            return EnumTypesHelper.GetDisplayString(_type);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj.GetType() == typeof(ModelStructureNode) && Equals((ModelStructureNode)obj);
        }

        public bool Equals(ModelStructureNode other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            // Only the kind is compared, so nodes for the same kind are equal whichever instance
            // is used.
            return Equals(other._type, _type);
        }

        public override int GetHashCode()
        {
            return _type.GetHashCode();
        }

    }
}
