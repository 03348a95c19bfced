/*
 * Maps a row of EntityTypes, which describes one entity type of the metadata model together with
 * its properties, type meta-properties, child types and list view settings. Types form a tree
 * through ParentEntityTypeId, and DboContext wires these collections and keeps the parent link
 * from cascading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalritor.Core.DataStruct.EF
{
    [Table("EntityTypes")]
    public class EntityTypeDefinition
    {
        /// <summary>
        /// The collections start empty, so a new type can be filled before saving without null
        /// checks; ListViewSettings is not created here and stays null until EF or the caller sets
        /// it.
        /// </summary>
        public EntityTypeDefinition()
        {
            MetaPropertySet = new HashSet<TypeMetaPropertyDefinition>();
            PropertySet = new HashSet<EntityPropertyDefinition>();
            AllPropertyMetaPropertyDefinitionSet = new HashSet<PropertyMetaPropertyDefinition>();
            ChildEntityTypeSet = new HashSet<EntityTypeDefinition>();
        }

        /// <summary>
        /// The application supplies the key rather than the database, so Id must be set before
        /// insert, and a duplicate value violates the primary key.
        /// </summary>
        [Key, DatabaseGenerated(DatabaseGeneratedOption.None), Required]
        public int Id { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime CreatedAt { get; set; }

        [Column(TypeName = "datetime2")]
        public DateTime? DeletedAt { get; set; }

        [Required, StringLength(100)]
        public string Name { get; set; }

        [Required, StringLength(50)]
        public string ModifiedBy { get; set; }

        [StringLength(50)]
        public string DeletedBy { get; set; }

        [StringLength(1000)]
        public string Caption { get; set; }

        /// <summary>
        /// Null means the type has no parent, which makes it a root of the type tree.
        /// </summary>
        public int? ParentEntityTypeId { get; set; }

        public bool IsSimple { get; set; }
        /// <summary>теги</summary>
        [StringLength(400)]
        public string Tag { get; set; }

        public virtual EntityTypeDefinition ParentEntityType { get; set; }

        public virtual ICollection<EntityPropertyDefinition> PropertySet { get; set; }

        public virtual ICollection<TypeMetaPropertyDefinition> MetaPropertySet { get; set; }

        public virtual ICollection<EntityTypeDefinition> ChildEntityTypeSet { get; set; }

        public virtual ICollection<PropertyMetaPropertyDefinition> AllPropertyMetaPropertyDefinitionSet { get; set; }

        public virtual ICollection<ListViewSettingsInfo> ListViewSettings { get; set; }
    }
}
