/*
 * Three authentication contracts: checks at app start and on user switch, an ADProfile lookup with
 * a group check over AccountManagement Principal objects, and a bare RunAuth.
 */
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using VELRATOR.ServicesModuleProject.Authentication;

namespace VELRATOR.Interfaces.Service
{
    public interface IAuthenticationService
    {
        bool AuthenticateOnAppStart();
        void AuthenticateOnUserSwitch(string user, string password);
    }

    public interface IAuthenticationService2
    {
        ADProfile AuthenticationData();
        bool CheckGroup(IEnumerable<Principal> groups, string groupName);
    }

    public interface IAuthenticationService3
    {
        bool RunAuth();
    }
}
