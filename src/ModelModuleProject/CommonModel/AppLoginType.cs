/*
 * Login mode enum: WithLDAP or NoLDAP, with WithLDAP as default 0.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    public enum AppLoginType { WithLDAP, NoLDAP };
}
