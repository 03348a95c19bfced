/*
 * Turns EditorForms, ListViewSettings and Report into versioned tables keyed by UID plus
 * ModifiedAt, adds soft-delete and Tag columns, and drops the NotificationRules link to Report. Up
 * first removes the foreign key and index, then uses raw SQL to drop the old primary-key and
 * default constraints, and only then adds columns and builds the composite keys. Down undoes the
 * schema steps in roughly reverse order and restores the single-column keys before it re-creates
 * the index and foreign key.
 */
namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class VersionControlForReportsAndListViewSettingsAndEditorForms : DbMigration
    {
        public override void Up()
        {
            // The foreign key has to go before the SQL below drops Report's primary key, because
            // SQL Server will not drop a key that a foreign key still references.
            DropForeignKey("dbo.NotificationRules", "BodyReport_UID", "dbo.Report");
            DropIndex("dbo.NotificationRules", new[] { "BodyReport_UID" });
            // Each drop is guarded by OBJECT_ID, so the script runs whether or not a constraint
            // exists. The ListViewSettings UID default may carry a generated name, so the first
            // constraint matching DF__ListViewSet__UID__ is looked up in sys.objects and dropped
            // through dynamic SQL. The final update sets IsDefault on rows with one specific
            // caption.
            Sql(@"
IF OBJECT_ID('dbo.[PK_EditorForms]') IS NOT NULL 
    ALTER TABLE [dbo].[EditorForms] DROP CONSTRAINT [PK_EditorForms]
GO
IF OBJECT_ID('dbo.[DF_EditorForms_UID]') IS NOT NULL 
    ALTER TABLE [dbo].[EditorForms] DROP CONSTRAINT [DF_EditorForms_UID]
GO
IF OBJECT_ID('dbo.[PK_ListViewSettings]') IS NOT NULL 
    ALTER TABLE [dbo].[ListViewSettings] DROP CONSTRAINT [PK_ListViewSettings]
GO
IF OBJECT_ID('dbo.[DF__ListViewSet__UID__68408413]') IS NOT NULL 
    ALTER TABLE [dbo].[ListViewSettings] DROP CONSTRAINT [DF__ListViewSet__UID__68408413]
GO

declare @listviewsettingsconstraintname nvarchar(800);
set @listviewsettingsconstraintname = ( SELECT  top 1
    OBJECT_NAME(OBJECT_ID) AS NameofConstraint
        
    FROM sys.objects
    WHERE type_desc LIKE '%CONSTRAINT'
        AND OBJECT_NAME(OBJECT_ID) like 'DF__ListViewSet__UID__%');
IF @listviewsettingsconstraintname <> '' and @listviewsettingsconstraintname is not null
    exec('ALTER TABLE [dbo].[ListViewSettings] DROP CONSTRAINT ' + @listviewsettingsconstraintname)

IF OBJECT_ID('dbo.[PK_Report]') IS NOT NULL 
    ALTER TABLE [dbo].[Report] DROP CONSTRAINT [PK_Report]
GO
IF OBJECT_ID('dbo.[DF_Report_UID]') IS NOT NULL 
    ALTER TABLE [dbo].[Report] DROP CONSTRAINT [DF_Report_UID]
GO
Update dbo.ListViewSettings set [IsDefault] = 1 where [Caption] = N'Стандартный просмотр'
GO

");
            AddColumn("dbo.EditorForms", "IsDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.EditorForms", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.EntityProperties", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.EntityTypes", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.ListViewSettings", "IsDeleted", c => c.Boolean(nullable: false));
            AddColumn("dbo.ListViewSettings", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.ListViewSettings", "UsedForAllChildTypes", c => c.Boolean(nullable: false));
            AddColumn("dbo.ListViewSettings", "ChildTypes", c => c.String());
            AddColumn("dbo.NotificationRules", "Tag", c => c.String(maxLength: 400));
            AddColumn("dbo.Report", "ModifiedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Report", "ModifiedBy", c => c.String(nullable: false, maxLength: 50));
            AddColumn("dbo.Report", "DeletedAt", c => c.DateTime(precision: 7, storeType: "datetime2"));
            AddColumn("dbo.Report", "DeletedBy", c => c.String(maxLength: 50));
            AddColumn("dbo.Report", "Tag", c => c.String(maxLength: 400));
            // The column loses its 100-character limit, which Down puts back.
            AlterColumn("dbo.Triggers", "EntityTypeName", c => c.String(nullable: false));
            // A composite key lets several rows share a UID, one per ModifiedAt. For example, a
            // form with UID X saved twice can be stored as (X, t1) and (X, t2).
            AddPrimaryKey("dbo.EditorForms", new[] { "UID", "ModifiedAt" });
            AddPrimaryKey("dbo.ListViewSettings", new[] { "UID", "ModifiedAt" });
            AddPrimaryKey("dbo.Report", new[] { "UID", "ModifiedAt" });
            // The creation columns are dropped after the new keys exist, and their values are not
            // copied into any other column here.
            DropColumn("dbo.EditorForms", "CreatedBy");
            DropColumn("dbo.EditorForms", "CreatedAt");
            DropColumn("dbo.ListViewSettings", "CreatedBy");
            DropColumn("dbo.ListViewSettings", "CreatedAt");
        }
        
        public override void Down()
        {
            // CreatedAt and CreatedBy come back as non-nullable columns; none of the values they
            // held before Up are restored.
            AddColumn("dbo.ListViewSettings", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.ListViewSettings", "CreatedBy", c => c.String(nullable: false, maxLength: 50));
            AddColumn("dbo.EditorForms", "CreatedAt", c => c.DateTime(nullable: false, precision: 7, storeType: "datetime2"));
            AddColumn("dbo.EditorForms", "CreatedBy", c => c.String(nullable: false, maxLength: 50));
            DropPrimaryKey("dbo.Report");
            DropPrimaryKey("dbo.ListViewSettings");
            DropPrimaryKey("dbo.EditorForms");
            AlterColumn("dbo.Triggers", "EntityTypeName", c => c.String(nullable: false, maxLength: 100));
            DropColumn("dbo.Report", "Tag");
            DropColumn("dbo.Report", "DeletedBy");
            DropColumn("dbo.Report", "DeletedAt");
            DropColumn("dbo.Report", "ModifiedBy");
            DropColumn("dbo.Report", "ModifiedAt");
            DropColumn("dbo.NotificationRules", "Tag");
            DropColumn("dbo.ListViewSettings", "ChildTypes");
            DropColumn("dbo.ListViewSettings", "UsedForAllChildTypes");
            DropColumn("dbo.ListViewSettings", "Tag");
            DropColumn("dbo.ListViewSettings", "IsDeleted");
            DropColumn("dbo.EntityTypes", "Tag");
            DropColumn("dbo.EntityProperties", "Tag");
            DropColumn("dbo.EditorForms", "Tag");
            DropColumn("dbo.EditorForms", "IsDeleted");
            // Single-column UID keys return only after the composite keys are gone. Adding them
            // fails if several versions of a row share one UID.
            AddPrimaryKey("dbo.Report", "UID");
            AddPrimaryKey("dbo.ListViewSettings", "UID");
            AddPrimaryKey("dbo.EditorForms", "UID");
            CreateIndex("dbo.NotificationRules", "BodyReport_UID");
            AddForeignKey("dbo.NotificationRules", "BodyReport_UID", "dbo.Report", "UID");
        }
    }
}
