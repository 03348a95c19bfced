namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddEntityIcons : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql(@"
declare @user nvarchar = N'q';

declare @date datetime2 = getdate();

declare @ObjectEntityTypeId int;
declare @IconTypeId int;

select @ObjectEntityTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Object';
select @IconTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Icon';

if not exists(select 1 from [dbo].[EntityProperties] where [Name]=N'EntityIcon' and [DeclaringTypeId]=@ObjectEntityTypeId)
begin

declare @propertyId int;
select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];
INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) VALUES (@propertyId, @date, NULL, N'EntityIcon', @user, 0, @IconTypeId, @ObjectEntityTypeId, NULL);

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'Browsable', @date, @ObjectEntityTypeId, @propertyId, N'False', @user, 0)
INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'Category', @date, @ObjectEntityTypeId, @propertyId, N'<def<Системное<en-US<System<', @user, 0)
INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'DisplayName', @date, @ObjectEntityTypeId, @propertyId, N'<def<Иконка энтити<en-US<Entity icon<', @user, 0)
INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'ReadOnly', @date, @ObjectEntityTypeId, @propertyId, N'True', @user, 0)

declare @modelVersion int;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] ([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) VALUES (DATEADD(ss,1,@date), @user, N'Добавление иконок', N'Dalritor', 5, 1, 1, @modelVersion);

end
go
");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201612151346508_AddEntityIcons"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddEntityIcons));
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
    }
}
