/*
 * Represents a category grouping inside one entity type kind in the model tree. The category
 * string serves as caption, full caption, description, category and ToString. The kind is kept so
 * that the tree loader can later list the types of that kind that carry this category. Two nodes
 * are equal when both the category and the kind match, and the hash code uses the same pair, so
 * nodes rebuilt on each expansion compare equal to earlier ones.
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
    public class ModelCategoryNode : ObjectLink, IUIObjectInfo
    {
        private readonly string _category;
        private readonly EntityTypes _type;

        [Browsable(false)]
        public EntityTypes TypeOfEntityType
        {
            get { return _type; }
        }

        /// <summary>
        /// The category string is also passed to ObjectLink as the linked value.
        /// </summary>
        public ModelCategoryNode(string category, EntityTypes type) : base(category)
        {
            _category = category;
            _type = type;
        }

        [Browsable(false)]
        public string Caption
        {
            get { return _category; }
        }

        [Browsable(false)]
        public string FullCaption
        {
            get { return _category; }
        }

        [Browsable(false)]
        public string Description
        {
            get { return _category; }
        }

        [Browsable(false)]
        public string Category
        {
            get { return _category; }
        }

        [Browsable(false)]
        public ImageSource Icon
        {
            // The image is fetched on every read of the property, and the result is cast to
            // BitmapSource.
            get { return (BitmapSource)ImageResourceHelper.GetImage("Image/new_dalritor/catalog_16.png", "Dalritor.Common.Resource"); }
        }

        [Browsable(false)]
        public string Hotkeys
        {
            get { return string.Empty; }
        }

        public override string ToString()
        {
            return _category;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check means an instance of a subclass is never equal to a
            // ModelCategoryNode.
            return obj.GetType() == typeof(ModelCategoryNode) && Equals((ModelCategoryNode)obj);
        }

        public bool Equals(ModelCategoryNode other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other._category, _category) && Equals(other._type, _type);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // The category hash is multiplied by 397 and XORed with the kind's hash. A null
                // category contributes 0, and unchecked lets the multiplication wrap rather than
                // throw.
                return ((_category != null ? _category.GetHashCode() : 0) * 397) ^ (_type.GetHashCode());
            }
        }
    }
}
