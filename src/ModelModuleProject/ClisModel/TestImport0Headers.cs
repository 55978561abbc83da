/*
 * Supplies ten headers for the first test import: the animal id, the text and numeric laboratory
 * sample ids, and then seven test fields from the test date to the sent flag.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestImport0Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[10];

            this.headers[0] = Animal.Headers.AnimalId;
            this.headers[1] = Sample.Headers.LaboratorySampleIdText;
            this.headers[2] = Sample.Headers.LaboratorySampleIdNr;
            this.headers[3] = Test.Headers.TestDate;
            this.headers[4] = Test.Headers.CallRate;
            this.headers[5] = Test.Headers.SamplePlate;
            this.headers[6] = Test.Headers.SampleWell;
            this.headers[7] = Test.Headers.Sentrix;
            this.headers[8] = Test.Headers.SentrixPos;
            this.headers[9] = Test.Headers.IsSend;
        }
    }
}
