/*
 * Adds a nullable DeletedBy text column, capped at 50 characters, to the entity property and
 * entity type tables, and drops both on rollback.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class DeletedBy : DbMigration
    {
        public override void Up()
        {
            AddColumn("dbo.EntityProperties", "DeletedBy", c => c.String(maxLength: 50));
            AddColumn("dbo.EntityTypes", "DeletedBy", c => c.String(maxLength: 50));
        }
        
        public override void Down()
        {
            // Drops in the reverse order of Up.
            DropColumn("dbo.EntityTypes", "DeletedBy");
            DropColumn("dbo.EntityProperties", "DeletedBy");
        }
    }
}
