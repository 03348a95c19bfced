/*
 * Switches dbo.NotificationRules.AddressExpression between required and optional, and keeps its
 * 1000-character limit in both directions.
 */
using System;
using System.Data.Entity.Migrations;

namespace Dalritor.Core.Migrations
{
    public partial class RequiredAddressForNotificationRule : DbMigration
    {
        public override void Up()
        {
            // The upgrade fails if any existing row holds null in this column.
            AlterColumn("dbo.NotificationRules", "AddressExpression", c => c.String(nullable: false, maxLength: 1000));
        }
        
        public override void Down()
        {
            AlterColumn("dbo.NotificationRules", "AddressExpression", c => c.String(maxLength: 1000));
        }
    }
}
