/*
 * Deletes four entity types and the metadata rows that refer to them with raw SQL, then records
 * the change as a new ModelDefinition version.
 */
using System;
using System.Data.Entity.Migrations;

namespace Dalritor.Core.Migrations
{
    public partial class RemoveInternalEmailsAndEmailGroups : DbMigration
    {
        public override void Up()
        {
            // Rows in PropertyMetaPropertyDefinitions and EntityProperties that point at the types
            // are deleted before the EntityTypes rows. The new version is the current maximum plus
            // one. NeedPS is copied from the latest version, and ModifiedAt is set one second
            // after the current time.
            Sql(@"
delete from PropertyMetaPropertyDefinitions where EntityTypeId in (select Id from dbo.EntityTypes where Name in ('NotificationMessage','NotificationEntityLink','InternalEmail', 'EMailGroup'))
delete from dbo.EntityProperties where PropertyTypeId in (select Id from dbo.EntityTypes where Name in ('NotificationMessage','NotificationEntityLink','InternalEmail', 'EMailGroup'))
delete from dbo.EntityTypes where Name in ('NotificationMessage','NotificationEntityLink','InternalEmail', 'EMailGroup')

declare @modelVersion int;
declare @needPS bit;
declare @user nvarchar = N'q';
declare @date datetime2 = getdate();
select @modelVersion = MAX([Version]) + 1 from [dbo].[ModelDefinition];
set @needPS = (select top 1 NeedPS from [dbo].[ModelDefinition] order by Version Desc);
INSERT INTO [dbo].[ModelDefinition] 
([ModifiedAt], [ModifiedBy], [Description], [Project], [MajorVersion], [MinorVersion], [NeedPS], [Version]) 
VALUES (DATEADD(ss,1,@date), @user, N'Удаление типов NotificationMessage , NotificationEntityLink, InternalEmail, EMailGroup', N'Dalritor', 5, 5, @needPS, @modelVersion);
GO
", suppressTransaction:false);
        }
        
        /// <summary>
        /// Down makes no changes, so a rollback leaves the deleted types and the added
        /// ModelDefinition row as they are.
        /// </summary>
        public override void Down()
        {
        }
    }
}
