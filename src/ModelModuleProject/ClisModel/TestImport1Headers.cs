/*
 * Supplies a single header, the chip type, for the second test import.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class TestImport1Headers : HeaderService
    {
        protected override void InitializeHeaders()
        {
            this.headers = new string[1];

            this.headers[0] = Test.Headers.ChipType;
        }
    }
}
