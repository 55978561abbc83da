/*
 * Supplies four headers for the second sample import: the animal id, the breeder sample number,
 * the sample type and the collection date.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleImport1Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[4];

            this.headers[0] = Animal.Headers.AnimalId;
            this.headers[1] = Sample.Headers.BreederSampleNr;
            this.headers[2] = Sample.Headers.SampleType;
            this.headers[3] = Sample.Headers.CollectionDate;
        }
    }
}
