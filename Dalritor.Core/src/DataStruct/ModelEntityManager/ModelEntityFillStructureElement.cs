using System.Collections.Generic;

using Dalritor.Core.Common;
using Dalritor.Core.DataStruct.CustomModel;

namespace Dalritor.Core.DataStruct.ModelEntityManager
{
    /// <summary>
    /// Class ModelEntityFillStructureElement - Element of ModelEntityFillStructure - Helper class when sava Entiy.
    /// </summary>
    public class ModelEntityFillStructureElement
    {
        /// <summary>
        /// Position of element
        /// </summary>
        public int Order
        {
            // Any integer is accepted, so duplicates and gaps in Order are not rejected by this
            // class.
            get; set;
        }

        /// <summary>
        /// Gets or sets the full name of the property (separated by dots: product.Category.code)
        /// </summary>
        /// <value>Full name of the property</value>
        public string FullPropertyName
        {
            // The dotted name is stored as given and is not checked against Property, so the two
            // can disagree.
            get; set;
        }

        /// <summary>
        /// Property to which ModelEntityStructureElement reffers
        /// </summary>
        public IRuntimePropertyInfo Property
        {
            get; set;
        }

        /// <summary>
        /// Indicates if property to which this element reffers is boolean property.
        /// If is bool, then no childrens of this Element should not exists because it compares directly to EntityValueInt.
        /// </summary>
        public bool IsBool
        {
            // The rule that a bool element has no children is not enforced here, because
            // ChildElements stays writable and starts as an empty list whatever this flag holds.
            get; set;
        }

        /// <summary>
        /// When this element regers to array, it's childs contain fields in array. The property is array type then
        /// </summary>
        public bool IsArrayProperty
        {
            // The flag kinds are independent booleans, so several may be true at once, such as a
            // reference that is also an element of an array property.
            get; set;
        }

        /// <summary>
        /// Property is referance property - it can be element of array propert as well
        /// </summary>
        public bool IsReferanceProperty
        {
            get; set;
        }

        /// <summary>
        /// Property is system in Dalritor e.g. (Id, EntityTypeName)
        /// </summary>
        public bool IsSystemProperty
        {
            get; set;
        }

        /// <summary>
        /// Property is embedded in Dalritor - exits at start in entire, actually all reference fileds are embedded
        /// </summary>
        public bool IsEmbeddedProperty
        {
            get; set;
        }

        /// <summary>
        /// Predicate if belong to EntityTypeName and is of Reference propert type
        /// </summary>
        public bool IsEntityTypeName
        {
            get; set;
        }

        /// <summary>
        /// In the case of IsEntityTypeName == true, this shows reference to Element where is property with EntityTypeName and where exists ChildElements
        /// </summary>
		public ModelEntityFillStructureElement EntityTypeElement
        {
            // Holds no value unless assigned, and nothing here ties it to IsEntityTypeName, so
            // code reading it must check for null even when IsEntityTypeName is true.
            get; set;
        }

        /// <summary>
        /// Indicates if parser had to convert bytes to Guid or not
        /// </summary>
		public bool NeedConvertToGuid
        {
            // This is a plain flag set by whoever builds the element, with no link to the type of
            // Property.
            get; set;
        }

        /// <summary>
        /// Type of entity in Reference propert type
        /// </summary>
		public EntityType RefPropertyEntityType
        {
            get; set;
        }

        /// <summary>
        /// Reference to common Entity type which has actual property in it.
        /// </summary>
		public EntityType RefPropertyCommonEntityType
        {
            get; set;
        }

        /// <summary>
        /// Childs of the model entity fill structure element
        /// </summary>
        /// <value>Child elements.</value>
        public List<ModelEntityFillStructureElement> ChildElements { get; set; } = new List<ModelEntityFillStructureElement>();

        /// <summary>
        /// Entities cached during as we read it from DB.
        /// </summary>
        public Dictionary<IUniqueIdentifier, IEntity> ListOfLoadedEntities { get; set; } = new Dictionary<IUniqueIdentifier, IEntity>();
    }
}
