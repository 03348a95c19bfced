using System.CodeDom.Compiler;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;
using System.Data.Entity.Migrations.Model;
using System.Resources;

namespace Dalritor.Core.Migrations
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class UpdateIconsFiles : IMigrationMetadata
    {
        private readonly ResourceManager _resources = new ResourceManager(typeof(UpdateIconsFiles));
        
        string IMigrationMetadata.Id
        {
            get { return "201612151307101_UpdateIconsFiles"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return _resources.GetString("Target"); }
        }
    }
}
