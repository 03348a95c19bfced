/*
 * Changes dbo.NotificationQueue.RuleId between int and Guid by dropping the column and adding it
 * again.
 */
using System;
using System.Data.Entity.Migrations;

namespace Dalritor.Core.Migrations
{
    public partial class UpdateRefFromNotificationQueueToReport : DbMigration
    {
        public override void Up()
        {
            // Dropping the column instead of altering it discards every stored RuleId value in
            // both directions.
            DropColumn("dbo.NotificationQueue", "RuleId");
            AddColumn("dbo.NotificationQueue", "RuleId", c => c.Guid(nullable: false));
        }
        
        public override void Down()
        {
            DropColumn("dbo.NotificationQueue", "RuleId");
            AddColumn("dbo.NotificationQueue", "RuleId", c => c.Int(nullable: false));
        }
    }
}
