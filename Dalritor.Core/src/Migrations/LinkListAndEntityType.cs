/*
 * Indexes the entity type reference in the list view settings table and makes it a foreign key, so
 * deleting an entity type also deletes its list view settings.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class LinkListAndEntityType : DbMigration
    {
        public override void Up()
        {
            CreateIndex("dbo.ListViewSettings", "EntityTypeId");
            AddForeignKey("dbo.ListViewSettings", "EntityTypeId", "dbo.EntityTypes", "Id", cascadeDelete: true);
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.ListViewSettings", "EntityTypeId", "dbo.EntityTypes");
            // The foreign key is dropped before its index, the reverse of Up.
            DropIndex("dbo.ListViewSettings", new[] { "EntityTypeId" });
        }
    }
}
