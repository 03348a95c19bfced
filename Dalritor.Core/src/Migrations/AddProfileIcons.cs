namespace Dalritor.Core.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class AddProfileIcons : DbMigration, IMigrationMetadata
    {
        public override void Up()
        {
            Sql(@"
declare @user nvarchar = N'q';

declare @date datetime2 = getdate();

declare @UserProfileBranchTypeId int;
declare @IconTypeId int;

select @UserProfileBranchTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'UserProfileBranch';
select @IconTypeId = [Id] from [dbo].[EntityTypes] where [Name]=N'Icon';

if not exists(select 1 from [dbo].[EntityProperties] where [Name]=N'Icon2' and [DeclaringTypeId]=@UserProfileBranchTypeId)
begin

declare @propertyId int;
select @propertyId = MAX([Id]) + 1 from [dbo].[EntityProperties];

INSERT INTO [dbo].[EntityProperties] ([Id], [ModifiedAt], [DeletedAt], [Name], [ModifiedBy], [IsArray], [PropertyTypeId], [DeclaringTypeId], [DeletedBy]) VALUES (@propertyId, @date, NULL, N'Icon2', @user, 0, @IconTypeId, @UserProfileBranchTypeId, NULL);

INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'Category', @date, @UserProfileBranchTypeId, @propertyId, N'Основное', @user, 0)
INSERT INTO [dbo].[PropertyMetaPropertyDefinitions] ([Name], [ModifiedAt], [EntityTypeId], [EntityPropertyId], [Value], [ModifiedBy], [IsDeleted]) VALUES (N'DisplayName', @date, @UserProfileBranchTypeId, @propertyId, N'<def<Иконка<en-US<Icon<', @user, 0)

declare @modelVersion int;
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
INSERT INTO [dbo].[ModelDefinition] ([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) VALUES (DATEADD(ss,1,@date), @user, N'Добавление иконок для профилей', N'Dalritor', 5, 2, 1, @modelVersion);

end
go
");
        }
        
        public override void Down()
        {
        }
        
        string IMigrationMetadata.Id
        {
            get { return "201612280856349_AddProfileIcons"; }
        }
        
        private readonly System.Resources.ResourceManager Resources = new global::System.Resources.ResourceManager(typeof(AddProfileIcons));
        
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
