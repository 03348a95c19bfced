/*
 * Up and Down run no operations, so applying it only records its Id and Target model snapshot.
 */
namespace Dalritor.Core.Migrations
{
    using System.Data.Entity.Migrations;
    
    public partial class ModelSnapshotFix : DbMigration
    {
        public override void Up()
        {
        }
        
        public override void Down()
        {
        }
    }
}
