/*
 * Swaps the integer identity key of dbo.NotificationRules for a composite key of a Guid UID and
 * ModifiedAt, and Down restores the integer key.
 */
using System;
using System.Data.Entity.Migrations;

namespace Dalritor.Core.Migrations
{
    public partial class ModifyNotificationRuleKey : DbMigration
    {
        public override void Up()
        {
            // The old key has to go first, because the new key cannot be added and Id cannot be
            // dropped while Id is still the primary key.
            DropPrimaryKey("dbo.NotificationRules");
            AddColumn("dbo.NotificationRules", "UID", c => c.Guid(nullable: false));
            AlterColumn("dbo.NotificationRules", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            // ModifiedAt must be non-nullable before it can join the primary key below.
            AlterColumn("dbo.NotificationRules", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddPrimaryKey("dbo.NotificationRules", new[] { "UID", "ModifiedAt" });
            DropColumn("dbo.NotificationRules", "Id");
        }
        
        public override void Down()
        {
            // Id is added first so that it exists before the composite key and UID are removed and
            // the key moves back onto it.
            AddColumn("dbo.NotificationRules", "Id", c => c.Int(nullable: false, identity: true));
            DropPrimaryKey("dbo.NotificationRules");
            AlterColumn("dbo.NotificationRules", "ModifiedAt", c => c.DateTime(precision: 7, storeType: "datetime2"));
            AlterColumn("dbo.NotificationRules", "CreatedAt", c => c.DateTime(precision: 7, storeType: "datetime2"));
            DropColumn("dbo.NotificationRules", "UID");
            AddPrimaryKey("dbo.NotificationRules", "Id");
        }
    }
}
