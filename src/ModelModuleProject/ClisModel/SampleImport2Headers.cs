/*
 * Supplies five headers for the third sample import. They are keyed by the laboratory sample
 * number and cover DNA isolation date, concentration, the 260/280 parameter and the sample type.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleImport2Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[5];

            this.headers[0] = Sample.Headers.LaboratorySampleIdNr;
            this.headers[1] = Sample.Headers.DNAIsolationDate;
            this.headers[2] = Sample.Headers.DNAConcentration;
            this.headers[3] = Sample.Headers.Parameter260280;
            this.headers[4] = Sample.Headers.SampleType;
        }
    }
}
