/*
 * Process-wide single instance that keeps the current user's name and three role flags, and turns
 * those flags into one group name through UserGroup.
 */
namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    using System.DirectoryServices.AccountManagement;
    using System.DirectoryServices;
    
    public sealed class Permissions
    {
        private Permissions() {}

        public static Permissions Instance {get { return instance; } }
        /// <summary>
        /// Created eagerly by the static initializer; the private constructor prevents any other
        /// instance.
        /// </summary>
        private static readonly Permissions instance = new Permissions();

        public bool Controler = false;
        public bool User = false;
        public bool Author = false;
    
        public string UserName;
    
    
        public readonly string ControlerGroupName = "SI_Controller";
        public readonly string UserGroupName = "SI_User";
        public readonly string AuthorGroupName = "SI_Author";
        public readonly string UndefinedGroupName = "Undefined group!";

        public string UserGroup
        {
            get
            {
                // Checks in fixed precedence, so a user flagged both Author and User reports the
                // author group, and with no flag set the undefined text is returned.
                if (this.Controler == true)
                    return this.ControlerGroupName;
                else if (this.Author == true)
                    return this.AuthorGroupName;
                else if (this.User == true)
                        return this.UserGroupName;
                            else
                                return this.UndefinedGroupName;        
            }

        }
    }
}
