/*
 * Fills the inherited headers array with the thirteen upper-cased columns of a second animal
 * import layout. Unlike the first layout, it puts the mother's sire id and name right after the
 * mother's columns. It ends with Embriotransfer instead of the twin, blood type and paper origin
 * columns.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalImport1Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            headers = new string[13];
            headers[0] = Animal.Headers.AnimalId.ToUpper();
            headers[1] = Animal.Headers.Name.ToUpper();
            headers[2] = Animal.Headers.DadId.ToUpper();
            headers[3] = Animal.Headers.DadName.ToUpper();
            headers[4] = Animal.Headers.MomId.ToUpper();
            headers[5] = Animal.Headers.MomName.ToUpper();
            // These two entries shift birth date, race, sex and breeder two places later than in
            // the first layout.
            headers[6] = Animal.Headers.MomsDadId.ToUpper();
            headers[7] = Animal.Headers.MomsDadName.ToUpper();
            headers[8] = Animal.Headers.BirthDate.ToUpper();
            headers[9] = Animal.Headers.Race.ToUpper();
            headers[10] = Animal.Headers.Sex.ToUpper();
            headers[11] = Animal.Headers.Breeder.ToUpper();
            headers[12] = Animal.Headers.Embriotransfer.ToUpper();
        }
    }
}
