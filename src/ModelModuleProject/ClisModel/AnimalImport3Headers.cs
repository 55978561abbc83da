/*
 * Fills the inherited headers array with three upper-cased columns only: animal id, race and sex,
 * in that order.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class AnimalImport3Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            headers = new string[3];
            headers[0] = Animal.Headers.AnimalId.ToUpper();
            headers[1] = Animal.Headers.Race.ToUpper();
            headers[2] = Animal.Headers.Sex.ToUpper();
        }

    }
}
