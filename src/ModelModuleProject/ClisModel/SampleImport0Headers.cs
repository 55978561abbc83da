/*
 * Supplies the twelve column headers for the first sample import: the animal id followed by eleven
 * sample fields. HeaderService builds them on the first read of Headers.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class SampleImport0Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[12];

            this.headers[0] = Animal.Headers.AnimalId;
            this.headers[1] = Sample.Headers.LaboratorySampleIdText;
            this.headers[2] = Sample.Headers.LaboratorySampleIdNr;
            this.headers[3] = Sample.Headers.BreederSampleNr;
            this.headers[4] = Sample.Headers.SampleType;
            this.headers[5] = Sample.Headers.CollectionDate;
            this.headers[6] = Sample.Headers.AdmissionDate;
            this.headers[7] = Sample.Headers.DeadlineDate;
            this.headers[8] = Sample.Headers.Quantity;
            this.headers[9] = Sample.Headers.DNAConcentration;
            this.headers[10] = Sample.Headers.IsolateQuantity;
            // Only the note header is upper-cased, so this column matches only the upper-case form
            // of that header text.
            this.headers[11] = Sample.Headers.Note.ToUpper();
        }
    }
}
