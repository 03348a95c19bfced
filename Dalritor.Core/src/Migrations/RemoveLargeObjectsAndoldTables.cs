namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveLargeObjectsAndoldTables : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveLargeObjectsAndoldTables));

        string IMigrationMetadata.Id
        {
            get { return "201702151209141_RemoveLargeObjectsAndoldTables"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {
            DropColumn("model.SecurityRole", "Izobrazhenie_elementov_Persistent");
            DropColumn("model.SysUser", "Izobrazhenie_elementov_Persistent");
            DropTable("dbo.LargeObjects");
            Sql(@"DROP TABLE [dbo].[Activity]
DROP TABLE [dbo].[ApplicationUpdates]
DROP TABLE [dbo].[EntityPropertyModifications]
DROP TABLE [dbo].[EntityType]
DROP TABLE [dbo].[LargeObjectsText]
DROP TABLE [dbo].[Licenses]
DROP TABLE [dbo].[LobInfo]
DROP TABLE [dbo].[ModelDef]
DROP TABLE [dbo].[ModelDefAction]
DROP TABLE [dbo].[ModelDefLargeObject]
DROP TABLE [dbo].[ModelEditorForm]
IF OBJECT_ID('[dbo].[ModelListViewForm]', 'U') IS NOT NULL DROP TABLE [dbo].[ModelListViewForm]
DROP TABLE [dbo].[ModelSequence]
DROP TABLE [dbo].[ModelViewDef]
DROP TABLE [dbo].[ReplicationNode]
DROP TABLE [dbo].[ServerNode]

if exists(SELECT * 
FROM sys.indexes 
WHERE name='IX_Document_missing_42891' AND object_id = OBJECT_ID('[model].Document'))
begin
DROP INDEX [IX_Document_missing_42891] ON [model].[Document]
end

if exists(SELECT * 
FROM sys.indexes 
WHERE name='IX_Document_missing_42893' AND object_id = OBJECT_ID('[model].Document'))
begin
DROP INDEX [IX_Document_missing_42893] ON [model].[Document]
end

delete from dbo.PropertyMetaPropertyDefinitions where EntityPropertyId in (select Id from dbo.EntityProperties where Name = 'Izobrazhenie_elementov'  )
delete from dbo.PropertyMetaPropertyDefinitions where EntityPropertyId in (select Id from dbo.EntityProperties  
 where Name in ('AddAt', 'AddBy_ID', 'Content', 'DocNumber', 'DocType', 'DocVersion', 'FileName' ) and DeclaringTypeId = (select Top 1 Id from dbo.EntityTypes where Name = 'Document') )


delete from dbo.EntityProperties where Name = 'Izobrazhenie_elementov'  
delete from dbo.EntityProperties  
 where Name in ('AddAt', 'AddBy_ID', 'Content', 'DocNumber', 'DocType', 'DocVersion', 'FileName' ) and DeclaringTypeId = (select Top 1 Id from dbo.EntityTypes where Name = 'Document')

declare @modelVersion int;
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'Удаление LargеObject и всех неиспользуемых таблиц', N'Dalritor', 5, 2, 1, @modelVersion);
GO
");
        }
        
        public override void Down()
        {
            CreateTable(
                "dbo.LargeObjects",
                c => new
                    {
                        Guid = c.Guid(nullable: false),
                        DBVersion = c.Int(nullable: false),
                        ModifiedAt = c.Binary(nullable: false, fixedLength: true, timestamp: true, storeType: "rowversion"),
                        ModifiedBy = c.String(maxLength: 255, unicode: false),
                        Content = c.Binary(),
                        ContentText = c.String(),
                        ContentCache = c.Binary(),
                    })
                .PrimaryKey(t => t.Guid);
            
            AddColumn("model.SysUser", "Izobrazhenie_elementov_Persistent", c => c.Guid(nullable: false));
            AddColumn("model.SecurityRole", "Izobrazhenie_elementov_Persistent", c => c.Guid(nullable: false));
        }
    }
}
