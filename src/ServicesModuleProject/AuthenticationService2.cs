using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// The CLIS login: the current Windows account and its groups, checked against the CLIS
    /// user and contributor groups.
    /// </summary>
    public class AuthenticationService2 : AuthenticationService3
    {
        protected override void DefinePermissions()
        {
            UserGroupNameDef = Permissions.Instance.UserGroupName;
            ContributorGroupNameDef = Permissions.Instance.ContibutorGroupName;
        }
    }
}
