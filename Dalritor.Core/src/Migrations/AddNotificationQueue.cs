/*
 * Creates the dbo.NotificationQueue table on upgrade and drops it on downgrade, where Down removes
 * the foreign key and the index before the table itself.
 */
using System;
using System.Data.Entity.Migrations;

namespace Dalritor.Core.Migrations
{
    public partial class AddNotificationQueue : DbMigration
    {
        public override void Up()
        {
            // Id is an identity key. BodyFile_Id is nullable, so a queue row can exist without a
            // linked dbo.File row. The index is built on that same foreign key column.
            CreateTable(
                "dbo.NotificationQueue",
                c => new
                {
                    Id = c.Int(nullable: false, identity: true),
                    ChannelName = c.String(),
                    RecipientAddress = c.String(),
                    HashedDocumentHeader = c.String(nullable: false),
                    RuleId = c.Int(nullable: false),
                    ArchiveId = c.String(maxLength: 50),
                    IsArchive = c.Boolean(nullable: false),
                    SendingDate = c.DateTime(nullable: false, precision: 7, storeType: "datetime2"),
                    BodyFile_Id = c.Int(),
                })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo.File", t => t.BodyFile_Id)
                .Index(t => t.BodyFile_Id);
            
        }
        
        public override void Down()
        {
            // This reverses Up in the opposite order: first the constraint, then the index, then
            // the table.
            DropForeignKey("dbo.NotificationQueue", "BodyFile_Id", "dbo.File");
            DropIndex("dbo.NotificationQueue", new[] { "BodyFile_Id" });
            DropTable("dbo.NotificationQueue");
        }
    }
}
