/*
 * Makes the Id columns of the entity type and entity property tables stop being
 * database-generated, and merges the two entity-type reference columns of the property
 * meta-definition table into one. Foreign keys touching these Ids are dropped first, then keys are
 * rebuilt around the altered columns, then the foreign keys are restored; Down replays this in
 * reverse.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class Identity : DbMigration
    {
        public override void Up()
        {
            // All six foreign keys that touch EntityTypes.Id or EntityProperties.Id go first,
            // because the primary keys below cannot be dropped while a foreign key still points at
            // them.
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityPropertyId", "dbo.EntityProperties");
            DropForeignKey("dbo.TypeMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityTypes", "ParentEntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityProperties", "DeclaringTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityProperties", "PropertyTypeId", "dbo.EntityTypes");
            // This composite key includes EntityTypeId, so it has to be gone before the next line
            // drops that column.
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            DropColumn("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId");
            // The convention-named column takes over the freed name, so a row with EntityType_Id 7
            // ends up with EntityTypeId 7, and its earlier EntityTypeId value is gone.
            RenameColumn(table: "dbo.PropertyMetaPropertyDefinitions", name: "EntityType_Id", newName: "EntityTypeId");
            RenameIndex(table: "dbo.PropertyMetaPropertyDefinitions", name: "IX_EntityType_Id", newName: "IX_EntityTypeId");
            DropPrimaryKey("dbo.EntityProperties");
            DropPrimaryKey("dbo.EntityTypes");
            // With identity off, inserts must supply their own Id values; existing Ids are kept.
            AlterColumn("dbo.EntityProperties", "Id", c => c.Int(nullable: false, identity: false));
            AlterColumn("dbo.EntityTypes", "Id", c => c.Int(nullable: false, identity: false));
            AddPrimaryKey("dbo.EntityProperties", "Id");
            AddPrimaryKey("dbo.EntityTypes", "Id");
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt", "EntityTypeId", "EntityPropertyId" });
            // Deleting a property removes its property meta-definitions, and deleting an entity
            // type removes its declared properties and its type meta-definitions.
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityPropertyId", "dbo.EntityProperties", "Id", cascadeDelete: true);
            // This link and the parent and property-type links carry no cascade; cascading them
            // would give SQL Server cycles or multiple cascade paths, which it rejects.
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes", "Id");
            AddForeignKey("dbo.TypeMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes", "Id", cascadeDelete: true);
            AddForeignKey("dbo.EntityTypes", "ParentEntityTypeId", "dbo.EntityTypes", "Id");
            AddForeignKey("dbo.EntityProperties", "DeclaringTypeId", "dbo.EntityTypes", "Id", cascadeDelete: true);
            AddForeignKey("dbo.EntityProperties", "PropertyTypeId", "dbo.EntityTypes", "Id");
        }
        
        public override void Down()
        {
            // Mirrors Up in reverse, dropping the same six foreign keys before any key or column
            // change.
            DropForeignKey("dbo.EntityProperties", "PropertyTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityProperties", "DeclaringTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.EntityTypes", "ParentEntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.TypeMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes");
            DropForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityPropertyId", "dbo.EntityProperties");
            DropPrimaryKey("dbo.EntityTypes");
            DropPrimaryKey("dbo.EntityProperties");
            DropPrimaryKey("dbo.PropertyMetaPropertyDefinitions");
            AlterColumn("dbo.EntityTypes", "Id", c => c.Int(nullable: false, identity: true));
            AlterColumn("dbo.EntityProperties", "Id", c => c.Int(nullable: false, identity: true));
            AddPrimaryKey("dbo.EntityTypes", "Id");
            AddPrimaryKey("dbo.EntityProperties", "Id");
            AddPrimaryKey("dbo.PropertyMetaPropertyDefinitions", new[] { "Name", "ModifiedAt", "EntityTypeId", "EntityPropertyId" });
            RenameIndex(table: "dbo.PropertyMetaPropertyDefinitions", name: "IX_EntityTypeId", newName: "IX_EntityType_Id");
            // Restores the old pair: the current column is named EntityType_Id again, and a new
            // non-null EntityTypeId column is added next to it.
            RenameColumn(table: "dbo.PropertyMetaPropertyDefinitions", name: "EntityTypeId", newName: "EntityType_Id");
            AddColumn("dbo.PropertyMetaPropertyDefinitions", "EntityTypeId", c => c.Int(nullable: false));
            AddForeignKey("dbo.EntityProperties", "PropertyTypeId", "dbo.EntityTypes", "Id");
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityType_Id", "dbo.EntityTypes", "Id");
            AddForeignKey("dbo.EntityProperties", "DeclaringTypeId", "dbo.EntityTypes", "Id", cascadeDelete: true);
            AddForeignKey("dbo.EntityTypes", "ParentEntityTypeId", "dbo.EntityTypes", "Id");
            AddForeignKey("dbo.TypeMetaPropertyDefinitions", "EntityTypeId", "dbo.EntityTypes", "Id", cascadeDelete: true);
            AddForeignKey("dbo.PropertyMetaPropertyDefinitions", "EntityPropertyId", "dbo.EntityProperties", "Id", cascadeDelete: true);
        }
    }
}
