namespace Dalritor.Core.Migrations
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ModelSnapshotFix : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ModelSnapshotFix));
        
        string IMigrationMetadata.Id
        {
            get { return "201707190842378_ModelSnapshotFix"; }
        }
        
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
