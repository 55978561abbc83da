using System.Linq;
using VELRATOR.ModelModuleProject.ClisModel;

namespace VELRATOR.ModelModuleProject
{
    public abstract partial class AImportFormat
    {
        /// <summary>
        /// The column orders the import wizard saved under this name for this step (a MappingCsv
        /// row of ClisCtx); the mapping passed in when there is none.
        /// </summary>
        public static MappingCsv GetMapping(MappingCsv mapping, int step, string name)
        {
            using (var ctx = new ClisCtx())
            {
                return ctx.Mappings.FirstOrDefault(m => m.Step == step && m.Name == name) ?? mapping;
            }
        }
    }
}
