/*
 * Enum with members Tst, Dev and Pro for choosing a database.
 */
namespace VELRATOR.IOModuleProject.Db
{
    public enum DBType
    {
        Tst,
        Dev,
        Pro
    }
}
