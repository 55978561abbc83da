/*
 * Supplies the thirteen upper-cased column headers of one animal import layout by filling the
 * inherited headers array. The array index is the column position, so reordering the entries
 * changes which header each column expects. This layout ends with the twin flag, the blood type
 * test number and the paper origin.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalImport0Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            // The size must match the assignments below. An index past the end throws
            // IndexOutOfRangeException.
            headers = new string[13];
            headers[0] = Animal.Headers.AnimalId.ToUpper() ;
            headers[1] = Animal.Headers.Name.ToUpper();
            headers[2] = Animal.Headers.DadId.ToUpper();
            headers[3] = Animal.Headers.DadName.ToUpper();
            headers[4] = Animal.Headers.MomId.ToUpper();
            headers[5] = Animal.Headers.MomName.ToUpper();
            headers[6] = Animal.Headers.BirthDate.ToUpper();
            headers[7] = Animal.Headers.Race.ToUpper();
            headers[8] = Animal.Headers.Sex.ToUpper();
            headers[9] = Animal.Headers.Breeder.ToUpper();
            headers[10] = Animal.Headers.IsTwin.ToUpper();
            headers[11] = Animal.Headers.BloodTypeTestNr.ToUpper();
            headers[12] = Animal.Headers.OriginOnPaper.ToUpper();
        }
    }
}
