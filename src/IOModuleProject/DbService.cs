
/*
 * Declares DbService, whose empty body adds nothing to what ADbService provides.
 */
namespace VELRATOR.IOModuleProject
{
    public class DbService : ADbService
    {
    }
}
