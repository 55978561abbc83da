/*
 * Enum with two members, Server and Db, for database connection settings.
 */
namespace VELRATOR
{
    public enum DbConn
    {
        Server,
        Db
    }
}
