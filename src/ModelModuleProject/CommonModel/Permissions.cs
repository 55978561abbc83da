/*
 * Keeps one process-wide record of the current user's name and role flags, created by a static
 * initializer and reached through Instance. Its fields are public and writable without locking, so
 * every reader sees whatever a caller last set.
 */
using System;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public sealed class Permissions
    {
        //Singleton - thread safe with no lock
        static readonly Permissions instance = new Permissions();
        
        public bool Contributor;
        public bool User;
        public String UserName;

        public readonly String ContibutorGroupName;
        public readonly String UserGroupName;
        public readonly String UndefinedGroupName;

        public static Permissions Instance { get { return instance; } }

        private Permissions()
        {
            this.Contributor = false;
            this.User = false;

            this.ContibutorGroupName = "CLIS_Contributors";
            this.UserGroupName = "CLIS_Users";
            this.UndefinedGroupName = "Undefined group!";
        }

        /// <summary>
        /// Contributor wins over User, so with both flags true this returns the contributor name.
        /// With both false, as after construction, it returns the undefined label.
        /// </summary>
        public String UserGroup
        {
            get
            {
                if (this.Contributor)
                    return this.ContibutorGroupName;
                else if (this.User)
                    return this.UserGroupName;
                else
                    return this.UndefinedGroupName;
            }
        }
    }
}
