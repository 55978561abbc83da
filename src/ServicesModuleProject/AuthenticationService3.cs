/*
 * Decides whether the current Windows user may use the application by reading their identity and
 * domain group memberships and matching them against two group names. A subclass supplies those
 * names through DefinePermissions, which both constructors call. RunAuth calls AuthenticationData
 * to fill the login state and group list, then sets the user and contributor flags that UserGroup
 * reads. A separate LDAP bind check validates a name and password against a domain.
 */
using VELRATOR.Interfaces.Service;
using VELRATOR.ServicesModuleProject.Authentication;
using Prism.Events;
using Prism.Logging;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.DirectoryServices.AccountManagement;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Windows;

namespace VELRATOR.ServicesModuleProject
{
    public abstract class AuthenticationService3 : IAuthenticationService3, IAuthenticationService2
    {
        /// <summary>
        /// Runs inside the base constructors, before any derived constructor body, so overrides
        /// should only set the group-name properties and not rely on derived fields.
        /// </summary>
        protected abstract void DefinePermissions();
        private ILoggerFacade logging;
        private IEventAggregator eventAggregator;
        /// <summary>
        /// Groups of the current user; becomes null when the lookup finds no user or fails.
        /// </summary>
        private List<Principal> group;
        bool contributor;
        bool user;
        bool isWinAuth;
        string userName;
        string contributorGroupNameDef;
        string userGroupNameDef;

        public AuthenticationService3()
        {
            this.logging = null;
            this.eventAggregator = null;
            group = new List<Principal>();
            contributor = false;
            user = false;
            DefinePermissions();
        }

        public AuthenticationService3(ILoggerFacade logging, IEventAggregator eventAggregator)
        {
            this.logging = logging;
            this.eventAggregator = eventAggregator;
            this.group = new List<Principal>();
            contributor = false;
            user = false;
            DefinePermissions();
        }

        public bool IsWinAuth
        {
            get { return isWinAuth; }
            protected set { isWinAuth = value; }
        }
        public string UserName
        {
            get { return userName; }
            protected set { userName = value; }
        }
        public string UserGroup
        {
            get
            {
                // Contributor takes priority, so a member of both groups reports the contributor
                // name; until RunAuth sets a flag, the placeholder text is returned.
                if (contributor) return ContributorGroupNameDef;
                else if (user) return UserGroupNameDef;
                else return ("Undefined group!");
            }
        }
        public string ContributorGroupNameDef
        {
            get { return contributorGroupNameDef; }
            protected set { contributorGroupNameDef = value; }
        }
        public string UserGroupNameDef
        {
            get { return userGroupNameDef; }
            protected set { userGroupNameDef = value; }
        }

        public bool RunAuth()
        {
            //Get identification data
            AuthenticationData();

            //Check authentification
            if (IsWinAuth)
            {
                // Flags are updated only for authenticated Windows sessions; otherwise they keep
                // their earlier values and the method returns false.
                var a = user = CheckGroup(group, UserGroupNameDef);
                var b = contributor = CheckGroup(group, ContributorGroupNameDef);
                if (a || b) return true;
            }
            return false;
        }

        /// <summary>
        /// Refreshes all three state values in this order, since the group lookup needs the login
        /// name computed just before it.
        /// </summary>
        public ADProfile AuthenticationData()
        {
            IsWinAuth = IsAuthenticatedInWindows();
            UserName = GetLoginNick();    
            group = GetUserGroups(UserName);
            return new ADProfile { IsWinAuth = IsWinAuth, UserName = UserName, Group = group };
        }

        private bool IsAuthenticatedInWindows()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            if (current != null)
            {
                if (current.IsAuthenticated) return true;
            }
            return false;
        }

        private string GetLoginNick()
        {
            WindowsIdentity current = WindowsIdentity.GetCurrent();
            if (current != null)
            {
                char c = '\\';
                string[] strArray = current.Name.Split(c);
                string str = strArray[1];
                return str;
            }
            else return "";
        }

        public bool CheckGroup(IEnumerable < Principal > groups, string groupName)
        {
            // A null list, as returned by a failed group lookup, counts as no membership; names
            // are compared exactly, including case.
            return groups != null && groups.Any(group => group.Name == groupName);
        }

        private bool AuthenticateWithAD(string userName, string password, string domain)
        {
            bool authenticated = false;

            try
            {
                DirectoryEntry entry = new DirectoryEntry((("LDAP://" + domain)), userName, password);
                // Reading NativeObject forces a bind with the given credentials, so wrong ones
                // throw here and end in the catch below.
                object nativeObject = entry.NativeObject;
                DirectorySearcher searcher1 = new DirectorySearcher(entry);
                // Escaping keeps special characters in the name from changing the filter's
                // structure.
                searcher1.Filter = (("(SAMAccountName=" + EscapeLdapFilterValue(userName)) + ")");
                searcher1.PropertiesToLoad.Add("cn");
                SearchResult ent = searcher1.FindOne();

                if (null == ent)
                {
                    return false;
                }

                // A successful bind alone is not enough; the account must also be found by its
                // logon name.
                authenticated = true;
            }
            catch (DirectoryServicesCOMException) { }

            return authenticated;
        }

        /// <summary>
        /// Replaces each LDAP filter metacharacter with a backslash and its two-digit hex code, so
        /// a*b becomes a\2ab; null yields an empty string.
        /// </summary>
        private static string EscapeLdapFilterValue(string value)
        {
            if (value == null) return "";
            StringBuilder sb = new StringBuilder();
            foreach (char ch in value)
            {
                switch (ch)
                {
                    case '\\': sb.Append("\\5c"); break;
                    case '*': sb.Append("\\2a"); break;
                    case '(': sb.Append("\\28"); break;
                    case ')': sb.Append("\\29"); break;
                    case '\0': sb.Append("\\00"); break;
                    default: sb.Append(ch); break;
                }
            }
            return sb.ToString();
        }

        private List<Principal> GetUserGroups(string userName)
        {
            try
            {
                // Any failure in the domain lookup is logged when a logger exists, shown in a
                // message box, and turned into null.
                PrincipalContext ctx = new PrincipalContext(ContextType.Domain);
                UserPrincipal user = UserPrincipal.FindByIdentity(ctx, userName);
                if (user != null)
                {
                    PrincipalSearchResult<Principal> ugroups = user.GetGroups();
                    return ugroups.ToList<Principal>();
                }
                return null;
            }
            catch (Exception ex)
            {
                if (logging != null)
                    logging.Log(ex.Message, Prism.Logging.Category.Exception, Prism.Logging.Priority.High);
                MessageBox.Show(ex.ToString());
                return null;
            }
        }
    }
}
