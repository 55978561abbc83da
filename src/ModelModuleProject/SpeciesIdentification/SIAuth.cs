/*
 * Supplies the two group names that the shared authentication base checks for this module's users
 * and controllers.
 */
using VELRATOR.ServicesModuleProject;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class SIAuth : AuthenticationService3
    {
        public SIAuth()
        {
        }
        protected override void DefinePermissions()
        {
            UserGroupNameDef = "SI_User";
            ContributorGroupNameDef = "SI_Controller";
        }
    }
}
