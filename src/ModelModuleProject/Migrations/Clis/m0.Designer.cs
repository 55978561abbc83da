namespace VELRATOR.ModelModuleProject.Migrations.Clis
{
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class m0 : IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(m0));
        
        string IMigrationMetadata.Id
        {
            get { return "201510081149522_m0"; }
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
