/*
 * Seeds one user group row with a fixed UID in model.UserGroup; Down changes nothing.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class AddWindowGroup : DbMigration
    {
        public override void Up()
        {
            // The existence check on the fixed UID lets the insert run at most once; both
            // timestamps take the server's getdate(), and CreatedBy and ModifiedBy are the literal
            // 'System'.
            Sql(@"IF(NOT EXISTS(SELECT TOP 1 [UID] FROM model.UserGroup WHERE [UID] = '10000000-0000-0000-0000-000000000001'))
    INSERT INTO[model].[UserGroup]
           ([UID]
           ,[EntityTypeName]
           ,[CreatedBy]
           ,[ModifiedBy]
           ,[ModifiedAt]
           ,[Name]
           ,[Description]
           ,[EntityTypeId]
           ,[CreatedAt])
     VALUES
           ('10000000-0000-0000-0000-000000000001'
           , 'UserGroup'
           , 'System'
           , 'System'
           , getdate()
           , N'Windows пользователи'
           , N'Windows пользователи'
           , 74
           , getdate())  ");
        }
        
        public override void Down()
        {
        }
    }
}
