/*
 * Supplies a single header, the laboratory sample number, for the fourth sample import.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleImport3Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[1];

            this.headers[0] = Sample.Headers.LaboratorySampleIdNr;
        }
    }
}
