/*
 * Supplies six headers for the fourth test import. They are keyed by the laboratory sample number
 * and cover call rate, Sentrix, Sentrix position, sample plate and sample well.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestImport3Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[6];

            this.headers[0] = Sample.Headers.LaboratorySampleIdNr;
            this.headers[1] = Test.Headers.CallRate;
            this.headers[2] = Test.Headers.Sentrix;
            this.headers[3] = Test.Headers.SentrixPos;
            this.headers[4] = Test.Headers.SamplePlate;
            this.headers[5] = Test.Headers.SampleWell;
        }
    }
}
