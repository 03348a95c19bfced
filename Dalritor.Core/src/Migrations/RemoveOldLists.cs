/*
 * Drops the model list view form table; rollback recreates it with its columns and primary key.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class RemoveOldLists : DbMigration
    {
        public override void Up()
        {
            DropTable("dbo.ModelListViewForm");
        }
        
        public override void Down()
        {
            // Rollback rebuilds only the table's shape, with a Guid key, required text and flag
            // columns and an optional XML column; rows removed by Up are not restored, so the
            // table comes back empty.
            CreateTable(
                "dbo.ModelListViewForm",
                c => new
                    {
                        UID = c.Guid(nullable: false),
                        ListName = c.String(nullable: false, maxLength: 100),
                        ListDescription = c.String(nullable: false, maxLength: 1000),
                        isActive = c.Boolean(nullable: false),
                        ListConfig = c.String(nullable: false, maxLength: 1000),
                        ListConfigXML = c.String(storeType: "xml"),
                        isSearch = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.UID);
            
        }
    }
}
