/*
 * Replaces the Icon and File tables by dropping and recreating them rather than altering columns,
 * so rows in either table are not kept in either direction. Up switches both primary keys from
 * GUIDs to database-generated integer identities. Down restores the GUID layout. Entity Framework
 * runs Up when migrating forward past this step and Down when rolling back below it, using the id
 * and target model from the class's metadata half.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class UpdateIconsFiles : DbMigration
    {
        public override void Up()
        {
            // Both tables are dropped before either is created because the new definitions reuse
            // the same table names.
            DropTable("dbo.File");
            DropTable("dbo.Icon");
            // Contents has no maxLength, unlike the 128-byte Image column of the GUID layout, and
            // Format holds a separate string of up to 50 characters.
            CreateTable(
                "dbo.Icon",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Uri = c.String(maxLength: 1000),
                        Contents = c.Binary(nullable: false),
                        Format = c.String(maxLength: 50),
                        LastChanged = c.DateTime(precision: 7, storeType: "datetime2"),
                        CreatedBy = c.String(maxLength: 50),
                        CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.Id);
            
            // Checksum keeps the fixed 32-byte binary shape of the MD5Hash column in the GUID
            // layout, and both path columns keep the 260-character limit.
            CreateTable(
                "dbo.File",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Uri = c.String(maxLength: 260),
                        FullPath = c.String(maxLength: 260),
                        MimeType = c.String(maxLength: 255),
                        Checksum = c.Binary(nullable: false, fixedLength: true, maxLength: 32),
                        Length = c.Long(nullable: false),
                        CreatedBy = c.String(maxLength: 50),
                        CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.Id);
        }
        
        public override void Down()
        {
            // Down repeats Up's drop-then-create order and rebuilds the earlier schema with empty
            // tables.
            DropTable("dbo.File");
            DropTable("dbo.Icon");
            CreateTable(
                "dbo.Icon",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        Image = c.Binary(nullable: false, maxLength: 128),
                        Uri = c.String(maxLength: 1000),
                        CreatedBy = c.String(maxLength: 50),
                        CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
                        LastChangedBy = c.String(maxLength: 50),
                        LastChangedOn = c.DateTime(precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ID);
            
            // ID is a Guid without identity here, so every insert must supply the key value.
            CreateTable(
                "dbo.File",
                c => new
                    {
                        ID = c.Guid(nullable: false),
                        MD5Hash = c.Binary(nullable: false, fixedLength: true, maxLength: 32),
                        Length = c.Long(nullable: false),
                        FileName = c.String(maxLength: 260),
                        FilePath = c.String(maxLength: 260),
                        MimeType = c.String(maxLength: 255),
                        CreatedBy = c.String(maxLength: 50),
                        CreatedOn = c.DateTime(precision: 7, storeType: "datetime2"),
                    })
                .PrimaryKey(t => t.ID);
            
        }
    }
}
