namespace Dalritor.Core.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class RemoveImageItem : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(RemoveImageItem));

        string IMigrationMetadata.Id
        {
            get { return "201702161107371_RemoveImageItem"; }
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
            Sql(@"
delete from PropertyMetaPropertyDefinitions where EntityTypeId = 149
delete from dbo.EntityTypes where Name  = 'ImageItem'
delete from dbo.TypeMetaPropertyDefinitions where Name = 'Image'

declare @modelVersion int;
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'Удаление ImageItem и метасвойства Image', N'Dalritor', 5, 2, 1, @modelVersion);
GO
");
        }
        
        public override void Down()
        {
        }
    }
}
