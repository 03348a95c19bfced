/*
 * Strips FILESTREAM storage from the current database: drops two LOB tables, detaches every table,
 * removes the file and then its filegroup, and turns off non-transacted access; Down does nothing.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class RemoveFileStream : DbMigration
    {
        public override void Up()
        {
            // Passing true runs the batch outside a transaction, which ALTER DATABASE requires;
            // the NEWID directory name goes through EXECUTE because the option takes a literal,
            // the file must go before its filegroup can be removed, and the IF checks skip absent
            // objects.
            Sql(@"
declare @newGuid nvarchar(36) = CAST(NEWID() AS nvarchar(36));
EXECUTE('ALTER DATABASE CURRENT SET FILESTREAM( DIRECTORY_NAME = ''' + @newGuid + ''') WITH NO_WAIT;');
IF OBJECT_ID('[dbo].[LobInfo]', 'U') IS NOT NULL
    DROP TABLE [dbo].[LobInfo];
IF OBJECT_ID('[dbo].[Lobs]', 'U') IS NOT NULL
    DROP TABLE [dbo].[Lobs];
EXEC sp_msforeachtable ""Alter Table ? Set(FILESTREAM_ON = 'NULL')"";
IF EXISTS(SELECT * FROM sys.database_files WHERE name='FSLargeObjectsFile')
	ALTER DATABASE CURRENT REMOVE FILE [FSLargeObjectsFile];
IF EXISTS(SELECT * FROM sys.filegroups WHERE name='LargeObjectsFSGroup')
	ALTER DATABASE CURRENT REMOVE FILEGROUP [LargeObjectsFSGroup];
ALTER DATABASE CURRENT SET FILESTREAM(NON_TRANSACTED_ACCESS = OFF, DIRECTORY_NAME = NULL) WITH NO_WAIT;

GO
", true);
        }
        
        public override void Down()
        {
        }
    }
}
