/*
 * Database login mode enum: Password or WinAuth, with Password as default 0.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public enum DbConnectionType { Password, WinAuth };
}
